<%@ Page Language="C#" Inherits="lormero.Paginas.padraoDownloadArquivo" AutoEventWireup="true" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Download</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
