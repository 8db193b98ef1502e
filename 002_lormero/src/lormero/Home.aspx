<%@ Page Language="C#" Inherits="lormero.Paginas.Home" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Principal</title>
</head>
<body>
    <form id="Form1" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <p>Bem-vindo à administração lormero. Escolha uma opção no menu.</p>
    </form>
</body>
</html>
