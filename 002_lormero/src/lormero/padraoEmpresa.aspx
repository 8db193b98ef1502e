<%@ Page Language="C#" Inherits="padraoEmpresa" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Empresas</title>
    <script type="text/javascript" src="Include/FuncoesValidacoes.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Empresas</h3>
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label19" runat="server" Text="Nome:" /></td>
                <td><lormero:EditBox ID="txtNomePesq" runat="server" Format="Texto" /></td>
                <td><asp:ImageButton ID="btnPesquisar" runat="server" ImageUrl="~/images/btn_pesquisar.gif" AlternateText="Pesquisar" CausesValidation="false" OnClick="btnPesquisar_Click" />
                    <asp:ImageButton ID="btnIncluir" runat="server" ImageUrl="~/images/btn_incluir.gif" AlternateText="Incluir" CausesValidation="false" OnClick="btnIncluir_Click" />
                    <asp:Button ID="Button1" runat="server" Text="Contratos" CausesValidation="false" OnClick="Button1_Click" /></td>
            </tr>
            <tr><td colspan="3"><asp:Label ID="litPesquisa" runat="server" ForeColor="Red" /></td></tr>
        </table>
        <table id="pnlGrid" runat="server">
            <tr><td>
                <lormero:BaseGrid ID="dtgDados" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true"
                    AllowSorting="true" PageSize="10" OnItemCommand="dtgDados_ItemCommand"
                    OnPageIndexChanged="dtgDados_PageIndexChanged" OnSortCommand="dtgDados_SortCommand">
                    <Columns>
                        <asp:BoundColumn DataField="cd_empresa_admin" HeaderText="Código" />
                        <asp:BoundColumn DataField="ds_empresa" HeaderText="Empresa" SortExpression="ds_empresa" />
                        <asp:BoundColumn DataField="ds_pasta" HeaderText="Pasta" SortExpression="ds_pasta" />
                        <asp:BoundColumn DataField="ds_segmento_empresa" HeaderText="Segmento" SortExpression="ds_segmento_empresa" />
                        <asp:BoundColumn DataField="nr_maximo_usuario" HeaderText="Usuários" />
                        <asp:TemplateColumn>
                            <ItemTemplate>
                                <asp:ImageButton ID="btnEditar" runat="server" CommandName="Editar" ImageUrl="~/images/btn_editar.gif" AlternateText="Editar" CausesValidation="false" />
                                <asp:ImageButton ID="btnExcluir" runat="server" CommandName="Excluir" ImageUrl="~/images/btn_excluir.gif" AlternateText="Excluir" CausesValidation="false" />
                            </ItemTemplate>
                        </asp:TemplateColumn>
                    </Columns>
                </lormero:BaseGrid>
            </td></tr>
        </table>
        <table id="pnlCadastro" runat="server">
            <tr>
                <td><asp:Label ID="Label17" runat="server" Text="Nome:" /></td>
                <td><lormero:EditBox ID="txtNome" runat="server" Format="Texto" Required="true" RequiredErrorMessage="Informe o nome da empresa." Width="300px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label16" runat="server" Text="Pasta / banco:" /></td>
                <td><lormero:EditBox ID="txtPasta" runat="server" Format="Texto" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label7" runat="server" Text="Segmento:" /></td>
                <td><lormero:ComboBox ID="cboSegmentoEmpresa" runat="server" DataTextField="ds_segmento_empresa" DataValueField="cd_admin_segmento_empresa" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator3" runat="server" ControlToValidate="cboSegmentoEmpresa" InitialValue="-2147483648" ErrorMessage="Informe o segmento." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label5" runat="server" Text="Máximo de usuários:" /></td>
                <td><lormero:EditBox ID="txtNumeroMaximoUsuario" runat="server" Format="Number" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label9" runat="server" Text="Matriz:" /></td>
                <td><lormero:ComboBox ID="cboEmpresa" runat="server" DataTextField="ds_empresa" DataValueField="cd_empresa_admin" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label10" runat="server" Text="Indexação cambial:" /></td>
                <td><asp:RadioButtonList ID="rlstMoeda" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="0" Text="Não" Selected="True" />
                        <asp:ListItem Value="1" Text="Sim" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label34" runat="server" Text="Controla sessão:" /></td>
                <td><asp:RadioButtonList ID="rLstControlaSessao" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="0" Text="Não" />
                        <asp:ListItem Value="1" Text="Sim" Selected="True" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label11" runat="server" Text="Atividade:" /></td>
                <td><asp:RadioButtonList ID="rblAtividade" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Text="Indústria" Selected="True" />
                        <asp:ListItem Value="2" Text="Comércio" />
                        <asp:ListItem Value="3" Text="Serviços" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label35" runat="server" Text="Beneficiamento:" /></td>
                <td><asp:CheckBox ID="chkBeneficiadora" runat="server" Text="Beneficiadora" />
                    <asp:CheckBox ID="chkBeneficiada" runat="server" Text="Beneficiada" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label36" runat="server" Text="Empresa modelo:" /></td>
                <td><lormero:ComboBox ID="cboSegmentoEmpresaModelo" runat="server" DataTextField="ds_empresa" DataValueField="cd_empresa_admin" />
                    <asp:RequiredFieldValidator ID="reqEmpresaModelo" runat="server" ControlToValidate="cboSegmentoEmpresaModelo" InitialValue="-2147483648" ErrorMessage="Informe a empresa modelo." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label37" runat="server" Text="E-mail do implantador:" /></td>
                <td><lormero:EditBox ID="txtImplantador" runat="server" Format="Texto" RequiredErrorMessage="Informe o e-mail do implantador." Width="300px" /></td>
            </tr>
            <tr>
                <td colspan="2">
                    <input type="hidden" id="hdnValue" runat="server" />
                    <asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_confirmar.gif" AlternateText="Confirmar" OnClick="btnConfirmar_Click" />
                    <asp:ImageButton ID="btnCancelar" runat="server" ImageUrl="~/images/btn_cancelar.gif" AlternateText="Cancelar" CausesValidation="false" OnClick="btnCancelar_Click" />
                    <asp:Label ID="litEdita" runat="server" ForeColor="Red" />
                    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
                </td>
            </tr>
        </table>
    </form>
</body>
</html>
