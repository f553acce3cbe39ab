<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.Default" %>
<!DOCTYPE html>
<html><head><title>Sign in</title></head>
<body><form method="post" action="default.aspx">
<input type="text" name="user" /> <input type="password" name="password" /> <input type="submit" value="OK" />
<div><%= Message %></div>
</form></body></html>
