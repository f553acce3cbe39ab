<%@ Application Language="C#" Inherits="Sydario.extjs.docs.Global" %>
