<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.contract.htUpload" %>
