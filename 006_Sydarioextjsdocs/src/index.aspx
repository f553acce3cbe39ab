<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.index" %>
<!DOCTYPE html>
<html><head><title>index</title></head>
<body><form runat="server">
<div id="detail"><%= retStr %></div>
<input type="text" id="OnlineUserName" runat="server" />
<input type="text" id="contract_search_begin" runat="server" /><input type="text" id="contract_search_end" runat="server" /><input type="text" id="contract_search_lb" runat="server" />
<input type="text" id="project_search_begin" runat="server" /><input type="text" id="project_search_end" runat="server" />
<input type="text" id="skd_search_begin" runat="server" /><input type="text" id="skd_search_end" runat="server" />
<input type="text" id="jkd_search_begin" runat="server" /><input type="text" id="jkd_search_end" runat="server" />
</form></body></html>
