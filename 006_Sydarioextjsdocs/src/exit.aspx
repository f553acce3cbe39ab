<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.exit" %>
