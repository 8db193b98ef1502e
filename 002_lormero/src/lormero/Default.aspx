<%@ Page Language="C#" Inherits="lormero.Paginas.Login" AutoEventWireup="true" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Administração</title>
    <script type="text/javascript">
        function VerificaEmail() {
            var o = document.getElementById('<%= txtUsuario.ClientID %>');
            if (o.value == '') {
                alert('Informe o e-mail do usuário para receber uma nova senha.');
                o.focus();
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="frmLOGIN" runat="server">
        <h2><asp:Label ID="Label3" runat="server" Text="Administração lormero" /></h2>
        <table>
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="E-mail:" /></td>
                <td><asp:TextBox ID="txtUsuario" runat="server" Width="250px" />
                    <asp:RequiredFieldValidator ID="rfvLOGIN" runat="server" ControlToValidate="txtUsuario" ErrorMessage="Informe o e-mail." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label2" runat="server" Text="Senha:" /></td>
                <td><asp:TextBox ID="txtSenha" runat="server" TextMode="Password" Width="250px" />
                    <asp:RequiredFieldValidator ID="rfvSENHA" runat="server" ControlToValidate="txtSenha" ErrorMessage="Informe a senha." Text="*" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_entrar.gif" AlternateText="Entrar" />
                    <asp:ImageButton ID="btnEsqueciSenha" runat="server" ImageUrl="~/images/btn_esqueci_senha.gif" AlternateText="Esqueci minha senha" CausesValidation="false" /></td>
            </tr>
        </table>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
        <asp:Label ID="litLogin" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
