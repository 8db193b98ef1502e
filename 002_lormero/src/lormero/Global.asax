<%@ Application Inherits="lormero.Global" Language="C#" %>
