<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.kh.khprint" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>khprint</title></head>
<body><form id="form1" runat="server">
<asp:Panel ID="p5" runat="server"><asp:Label ID="lb_mc" runat="server" /><asp:Label ID="lb_bh" runat="server" /><asp:Label ID="lb_lb" runat="server" /><asp:Label ID="lb_dz" runat="server" /><asp:Label ID="lb_gyszt" runat="server" /><asp:Label ID="lb_yb" runat="server" /><asp:Label ID="lb_dq" runat="server" /><asp:Label ID="lb_gj" runat="server" /><asp:Label ID="lb_wz" runat="server" /><asp:Label ID="lb_fr" runat="server" /><asp:Label ID="lb_zczj" runat="server" /><asp:Label ID="lb_khyh" runat="server" /><asp:Label ID="lb_zh" runat="server" /><asp:Label ID="lb_lxr" runat="server" /><asp:Label ID="lb_yddh" runat="server" /><asp:Label ID="lb_lxrdh" runat="server" /><asp:Label ID="lb_cz" runat="server" /></asp:Panel>
<asp:Panel ID="p0" runat="server"><table id="T0" runat="server"></table></asp:Panel>
<asp:Panel ID="p1" runat="server"><table id="T1" runat="server"></table></asp:Panel>
<asp:Panel ID="p2" runat="server"><table id="T2" runat="server"></table></asp:Panel>
<asp:Panel ID="p3" runat="server"><table id="T3" runat="server"></table></asp:Panel>
</form></body></html>
