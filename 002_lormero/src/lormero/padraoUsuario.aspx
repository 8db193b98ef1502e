<%@ Page Language="C#" Inherits="padraoUsuario" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Usuários</title>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Usuários</h3>
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="E-mail:" /></td>
                <td><asp:TextBox ID="txtemailPesq" runat="server" /></td>
                <td><asp:Label ID="Label2" runat="server" Text="Empresa:" /></td>
                <td><lormero:ComboBox ID="cbdEmpresaPesq" runat="server" DataTextField="ds_empresa" DataValueField="cd_empresa_admin" /></td>
                <td><asp:ImageButton ID="btnPesquisar" runat="server" ImageUrl="~/images/btn_pesquisar.gif" AlternateText="Pesquisar" CausesValidation="false" OnClick="btnPesquisar_Click" />
                    <asp:ImageButton ID="btnIncluir" runat="server" ImageUrl="~/images/btn_incluir.gif" AlternateText="Incluir" CausesValidation="false" OnClick="btnIncluir_Click" /></td>
            </tr>
            <tr><td colspan="5"><asp:Label ID="litPesquisa" runat="server" ForeColor="Red" /></td></tr>
        </table>
        <table id="pnlGrid" runat="server">
            <tr><td>
                <lormero:BaseGrid ID="dtgDados" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true"
                    AllowSorting="true" PageSize="10" OnItemCommand="dtgDados_ItemCommand" OnItemDataBound="dtgDados_ItemDataBound"
                    OnPageIndexChanged="dtgDados_PageIndexChanged" OnSortCommand="dtgDados_SortCommand">
                    <Columns>
                        <asp:BoundColumn DataField="cd_usuario_admin" HeaderText="Código" />
                        <asp:BoundColumn DataField="ds_empresa" HeaderText="Empresa padrão" SortExpression="ds_empresa" />
                        <asp:BoundColumn DataField="ds_email" HeaderText="E-mail" SortExpression="ds_email" />
                        <asp:BoundColumn DataField="fg_habilitado" HeaderText="Habilitado" />
                        <asp:BoundColumn DataField="fg_bloqueado" HeaderText="Bloqueado" />
                        <asp:TemplateColumn>
                            <ItemTemplate>
                                <asp:ImageButton ID="btnEditar" runat="server" CommandName="Editar" ImageUrl="~/images/btn_editar.gif" AlternateText="Editar" CausesValidation="false" />
                                <asp:ImageButton ID="btnExcluir" runat="server" CommandName="Excluir" ImageUrl="~/images/btn_excluir.gif" AlternateText="Excluir" CausesValidation="false" />
                                <asp:ImageButton ID="btnResetar" runat="server" CommandName="Resetar" ImageUrl="~/images/btn_resetar_senha.gif" AlternateText="Resetar senha" CausesValidation="false" />
                                <asp:ImageButton ID="btnAbilitar" runat="server" CommandName="Abilitar" ImageUrl="~/images/btn_habilitar.gif" AlternateText="Habilitar/Desabilitar" CausesValidation="false" />
                            </ItemTemplate>
                        </asp:TemplateColumn>
                    </Columns>
                </lormero:BaseGrid>
            </td></tr>
        </table>
        <table id="pnlCadastro" runat="server">
            <tr>
                <td><asp:Label ID="Label3" runat="server" Text="E-mail:" /></td>
                <td><asp:TextBox ID="txtemail" runat="server" Width="250px" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtemail" ErrorMessage="Informe o e-mail." Text="*" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label9" runat="server" Text="Empresas:" /></td>
                <td>
                    <lormero:BaseGrid ID="dtgEmpresa" runat="server" AutoGenerateColumns="false" OnItemDataBound="dtgEmpresa_ItemDataBound">
                        <Columns>
                            <asp:BoundColumn DataField="cd_empresa_admin" HeaderText="Código" />
                            <asp:BoundColumn DataField="ds_empresa" HeaderText="Empresa" />
                            <asp:TemplateColumn HeaderText="Acesso">
                                <ItemTemplate><asp:CheckBox ID="chkSelecionado" runat="server" /></ItemTemplate>
                            </asp:TemplateColumn>
                            <asp:TemplateColumn HeaderText="Perfil">
                                <ItemTemplate><asp:DropDownList ID="ddlPerfil" runat="server" DataTextField="ds_perfil" DataValueField="cd_perfil" /></ItemTemplate>
                            </asp:TemplateColumn>
                            <asp:TemplateColumn HeaderText="Padrão">
                                <ItemTemplate><asp:RadioButton ID="rdbEmpresaPadrao" runat="server" AutoPostBack="true" OnCheckedChanged="rdbEmpresaPadrao_CheckedChanged" /></ItemTemplate>
                            </asp:TemplateColumn>
                        </Columns>
                    </lormero:BaseGrid>
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="Label4" runat="server" Text="Filtro de IP:" /></td>
                <td><asp:TextBox ID="txtFiltroIp" runat="server" />
                    <asp:LinkButton ID="lnkFiltroIps" runat="server" Text="Adicionar" CausesValidation="false" OnClick="lnkFiltroIps_Click" />
                    <lormero:BaseGrid ID="dtgFiltroIps" runat="server" AutoGenerateColumns="false" OnItemCommand="dtgFiltroIps_ItemCommand"
                        OnPageIndexChanged="dtgFiltroIps_PageIndexChanged" OnSortCommand="dtgFiltroIps_SortCommand">
                        <Columns>
                            <asp:BoundColumn DataField="nr_filtro_ip" HeaderText="IP" />
                            <asp:TemplateColumn>
                                <ItemTemplate>
                                    <asp:ImageButton ID="btnExcluirIp" runat="server" CommandName="Excluir" ImageUrl="~/images/btn_excluir.gif" AlternateText="Excluir" CausesValidation="false" />
                                </ItemTemplate>
                            </asp:TemplateColumn>
                        </Columns>
                    </lormero:BaseGrid>
                </td>
            </tr>
            <tr>
                <td colspan="2">
                    <input type="hidden" id="hdnValue" runat="server" />
                    <asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_confirmar.gif" AlternateText="Confirmar" OnClick="btnConfirmar_Click" />
                    <asp:ImageButton ID="btnCancelar" runat="server" ImageUrl="~/images/btn_cancelar.gif" AlternateText="Cancelar" CausesValidation="false" OnClick="btnCancelar_Click" />
                    <asp:Label ID="litEdita" runat="server" ForeColor="Red" />
                </td>
            </tr>
        </table>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    </form>
</body>
</html>
