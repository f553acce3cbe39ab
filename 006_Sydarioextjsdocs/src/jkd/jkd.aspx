<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.jkd.jkd" %>
<!DOCTYPE html>
<html><head><title>jkd</title></head>
<body><form id="form_jkd" runat="server"></form></body></html>
