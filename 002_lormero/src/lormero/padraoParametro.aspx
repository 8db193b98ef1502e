<%@ Page Language="C#" Inherits="lormero.Paginas.padraoParametro" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Parâmetros de Configuração</title>
    <script type="text/javascript" src="Include/FuncoesValidacoes.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Parâmetros de Configuração</h3>
        <input type="hidden" id="hdnValue" runat="server" />
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="Caminho FTP produção:" /></td>
                <td><asp:TextBox ID="txtCaminhaFtpProducao" runat="server" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label2" runat="server" Text="Usuário FTP produção:" /></td>
                <td><lormero:EditBox ID="txtUsuarioFtpProducao" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label3" runat="server" Text="Senha FTP produção:" /></td>
                <td><lormero:EditBox ID="txtSenhaUsuarioFtpProducao" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label4" runat="server" Text="Caminho FTP teste:" /></td>
                <td><lormero:EditBox ID="txtCaminhoFtpTeste" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label5" runat="server" Text="Usuário FTP teste:" /></td>
                <td><lormero:EditBox ID="txtUsuarioFtpTeste" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label6" runat="server" Text="Senha FTP teste:" /></td>
                <td><lormero:EditBox ID="txtSenhaUsuarioFtpTeste" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label7" runat="server" Text="Caminho FTP contingência:" /></td>
                <td><lormero:EditBox ID="txtCaminhoFtpContingencia" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label8" runat="server" Text="Usuário FTP contingência:" /></td>
                <td><lormero:EditBox ID="txtUsuarioFtpContingencia" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label9" runat="server" Text="Senha FTP contingência:" /></td>
                <td><lormero:EditBox ID="txtSenhaUsuarioFtpContingencia" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label10" runat="server" Text="Pasta VSS desenvolvimento:" /></td>
                <td><lormero:EditBox ID="txtCaminhoVssDesenvolvimento" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label11" runat="server" Text="Usuário VSS desenvolvimento:" /></td>
                <td><lormero:EditBox ID="txtUsuarioVssDesenvolvimento" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label12" runat="server" Text="Senha VSS desenvolvimento:" /></td>
                <td><lormero:EditBox ID="txtSenhaUsuarioVssDesenvolvimento" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label13" runat="server" Text="Pasta VSS teste:" /></td>
                <td><lormero:EditBox ID="txtCaminhoVSSTeste" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label14" runat="server" Text="Usuário VSS teste:" /></td>
                <td><lormero:EditBox ID="txtUsuarioVSSTeste" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label15" runat="server" Text="Senha VSS teste:" /></td>
                <td><lormero:EditBox ID="txtSenhaUsuarioVSSTeste" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label16" runat="server" Text="Pasta VSS produção:" /></td>
                <td><lormero:EditBox ID="txtCaminhoVssProducao" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label17" runat="server" Text="Usuário VSS produção:" /></td>
                <td><lormero:EditBox ID="txtUsuarioVssProducao" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label18" runat="server" Text="Senha VSS produção:" /></td>
                <td><lormero:EditBox ID="txtSenhaUsuarioVssProducao" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td colspan="2">
                    <asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_confirmar.gif" AlternateText="Confirmar" />
                    <asp:ImageButton ID="btnCancelar" runat="server" ImageUrl="~/images/btn_cancelar.gif" AlternateText="Cancelar" CausesValidation="false" />
                    <asp:Label ID="litEdita" runat="server" ForeColor="Red" />
                    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
                </td>
            </tr>
        </table>
        <table id="pnlGrid" runat="server"><tr><td></td></tr></table>
    </form>
</body>
</html>
