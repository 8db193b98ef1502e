<%@ Page Language="C#" Inherits="lormero.Paginas.padraoGeracaoMailling" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Geração de mailling</title>
    <script type="text/javascript" src="Include/FuncoesValidacoes.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Geração de mailling</h3>
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label19" runat="server" Text="Usuários:" /></td>
                <td><asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Text="Todos" Selected="True" />
                        <asp:ListItem Value="2" Text="Habilitados" />
                        <asp:ListItem Value="3" Text="Incluídos no período" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="dtpInicio0" runat="server" Text="Período de inclusão" /></td>
                <td><asp:Label ID="dtpInicio" runat="server" Text="de" />
                    <lormero:DatePicker ID="dtpEmissaoDePesq" runat="server" />
                    <asp:Label ID="DtpTermino" runat="server" Text="até" />
                    <lormero:DatePicker ID="dtpEmissaoAtePesq" runat="server" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblFornecedor" runat="server" Text="Segmento:" /></td>
                <td><lormero:ComboBox ID="cboSegmentoEmpresa" runat="server" DataTextField="ds_segmento_empresa" DataValueField="cd_admin_segmento_empresa" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblCentroCusto" runat="server" Text="Empresa:" /></td>
                <td><lormero:ComboBox ID="cboEmpresa" runat="server" DataTextField="ds_empresa" DataValueField="cd_empresa_admin" /></td>
            </tr>
            <tr>
                <td colspan="2">
                    <asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_confirmar.gif" AlternateText="Confirmar" OnClick="btnConfirmar_Click1" />
                    <asp:ImageButton ID="btnCancelar" runat="server" ImageUrl="~/images/btn_cancelar.gif" AlternateText="Cancelar" CausesValidation="false" />
                    <asp:LinkButton ID="lBtnEntrada" runat="server" Text="mailling.csv" Visible="false" CausesValidation="false" OnClick="lBtnEntrada_Click" />
                    <asp:Label ID="litEdita" runat="server" ForeColor="Red" />
                    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
                </td>
            </tr>
        </table>
        <table id="pnlGrid" runat="server"><tr><td></td></tr></table>
    </form>
</body>
</html>
