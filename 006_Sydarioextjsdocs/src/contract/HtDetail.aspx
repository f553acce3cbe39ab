<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.contract.HtDetail" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>HtDetail</title></head>
<body><form id="form1" runat="server"><div id="htdetail" runat="server"><asp:TextBox ID="htdetailidlabel" runat="server" /></div></form></body></html>
