<%@ Page Language="C#" Inherits="lormero.Paginas.padraoGeracaoPlanejamento" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Geração Planejamento</title>
    <script type="text/javascript" src="Include/FuncoesValidacoes.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Geração Planejamento</h3>
        <input type="hidden" id="hdnValue" runat="server" />
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label19" runat="server" Text="Tipo:" /></td>
                <td><asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged">
                        <asp:ListItem Value="1" Text="CLT" Selected="True" />
                        <asp:ListItem Value="2" Text="Estágio" />
                        <asp:ListItem Value="3" Text="Terceiros" />
                        <asp:ListItem Value="4" Text="Exclusão" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="dtpInicio" runat="server" Text="Data inicial:" /></td>
                <td><lormero:DatePicker ID="dtpEmissaoDePesq" runat="server" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator5" runat="server" ControlToValidate="dtpEmissaoDePesq" ErrorMessage="Informe a data inicial." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="DtpTermino" runat="server" Text="Data final:" /></td>
                <td><lormero:DatePicker ID="dtpEmissaoAtePesq" runat="server" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator4" runat="server" ControlToValidate="dtpEmissaoAtePesq" ErrorMessage="Informe a data final." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblFornecedor" runat="server" Text="Fornecedor:" /></td>
                <td><lormero:ComboBox ID="cboFornecedor" runat="server" DataTextField="ds_razao_social" DataValueField="cd_fornecedor" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator3" runat="server" ControlToValidate="cboFornecedor" InitialValue="-2147483648" ErrorMessage="Informe o fornecedor." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblCentroCusto" runat="server" Text="Centro de custo:" /></td>
                <td><lormero:ComboBox ID="cboCentroCusto" runat="server" DataTextField="ds_centro_custo" DataValueField="cd_centro_custo" />
                    <asp:RequiredFieldValidator ID="reqCentroCusto" runat="server" ControlToValidate="cboCentroCusto" InitialValue="-2147483648" ErrorMessage="Informe o centro de custo." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblTipoDocumento" runat="server" Text="Tipo de documento:" /></td>
                <td><lormero:ComboBox ID="cboTipoDocumentoPesq" runat="server" DataTextField="ds_tipo_documento" DataValueField="cd_tipo_documento" />
                    <asp:RequiredFieldValidator ID="reqTipoDocumento" runat="server" ControlToValidate="cboTipoDocumentoPesq" InitialValue="-2147483648" ErrorMessage="Informe o tipo de documento." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblValorBase" runat="server" Text="Salário / valor base:" /></td>
                <td><lormero:EditBox ID="txtValorBase" runat="server" Format="Currency" Decimals="2" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblValorAjudaCusto" runat="server" Text="Vale transporte / ajuda de custo:" /></td>
                <td><lormero:EditBox ID="txtValorAjudaCusto" runat="server" Format="Currency" Decimals="2" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblValorVR" runat="server" Text="Vale refeição:" /></td>
                <td><lormero:EditBox ID="txtValorVR" runat="server" Format="Currency" Decimals="2" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="lblContaContabil" runat="server" Text="Conta contábil:" /></td>
                <td><lormero:ComboBox ID="cboContaContabil" runat="server" DataTextField="ds_conta_contabil" DataValueField="cd_conta_contabil" /></td>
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
