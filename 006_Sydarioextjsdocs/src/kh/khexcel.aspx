<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.kh.khexcel" EnableEventValidation="false" %>
<form id="form1" runat="server"><asp:GridView ID="GridView1" runat="server" /><asp:Literal ID="HiddenOut" runat="server" /></form>
