<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.contract.HtList" %>
<!DOCTYPE html>
<html><head><title>htlist</title></head>
<body><form id="form1" runat="server"></form></body></html>
