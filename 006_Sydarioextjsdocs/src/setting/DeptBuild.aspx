<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.setting.DeptBuild" %>
<!DOCTYPE html>
<html><head><title>DeptBuild</title></head>
<body><form id="form1" runat="server"><div id="deptbuild" runat="server"></div></form></body></html>
