<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.jkd.jkddeal" %>
