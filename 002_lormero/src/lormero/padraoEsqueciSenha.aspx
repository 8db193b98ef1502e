<%@ Page Language="C#" Inherits="lormero.Paginas.padraoEsqueciSenha" AutoEventWireup="true" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Esqueci minha senha</title>
</head>
<body>
    <form id="frmEsqueciSenha" runat="server">
        <h3>Esqueci minha senha</h3>
        <p><asp:Label ID="litMensagem" runat="server" /></p>
        <asp:HyperLink ID="lnkLogin" runat="server" NavigateUrl="~/Default.aspx" Text="Voltar ao login" />
    </form>
</body>
</html>
