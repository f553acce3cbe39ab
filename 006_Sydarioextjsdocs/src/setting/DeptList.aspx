<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.setting.DeptList" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>DeptList</title></head>
<body><form id="form1" runat="server"><div id="message" runat="server"></div></form></body></html>
