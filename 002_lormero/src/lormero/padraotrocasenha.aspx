<%@ Page Language="C#" Inherits="lormero.Paginas.padraoTrocaSenha" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Troca de Senha</title>
</head>
<body>
    <form id="frmUsuario" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Troca de Senha</h3>
        <table>
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="Senha atual:" /></td>
                <td><asp:TextBox ID="txtSenhaAtual" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSenhaAtual" ErrorMessage="Informe a senha atual." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label2" runat="server" Text="Nova senha:" /></td>
                <td><asp:TextBox ID="txtNovaSenha" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtNovaSenha" ErrorMessage="Informe a nova senha." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label3" runat="server" Text="Confirmação:" /></td>
                <td><asp:TextBox ID="txtConfirma" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtConfirma" ErrorMessage="Confirme a nova senha." Text="*" />
                    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtConfirma" ControlToCompare="txtNovaSenha" ErrorMessage="A confirmação não confere com a nova senha." Text="*" /></td>
            </tr>
        </table>
        <asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_confirmar.gif" AlternateText="Confirmar" />
        <asp:ImageButton ID="btnCancelar" runat="server" ImageUrl="~/images/btn_cancelar.gif" AlternateText="Cancelar" CausesValidation="false" />
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
        <asp:Label ID="litTroca" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
