<%@ Page Language="C#" AutoEventWireup="true" Inherits="Sydario.extjs.docs.kh.KhList" %>
<!DOCTYPE html>
<html><head><title>KhList</title></head>
<body></body></html>
