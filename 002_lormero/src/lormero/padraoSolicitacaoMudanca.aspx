<%@ Page Language="C#" Inherits="lormero.Paginas.padraoSolicitacaoMudanca" AutoEventWireup="true" %>
<%@ Register TagPrefix="uc1" TagName="padraoMenu" Src="~/Paginas/padraoMenu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>lormero - Solicitação de Mudança</title>
    <script type="text/javascript" src="Include/FuncoesValidacoes.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <%-- o download do anexo registra o seu script pelo ScriptManager --%>
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <uc1:padraoMenu ID="PadraoMenu1" runat="server" />
        <h3>Solicitação de Mudança</h3>
        <input type="hidden" id="hdnValue" runat="server" />
        <table id="pnlPesquisa" runat="server">
            <tr>
                <td><asp:Label ID="Label31" runat="server" Text="Código da mudança:" /></td>
                <td><lormero:EditBox ID="txtCodigoMudancaPesq" runat="server" Format="Texto" /></td>
                <td><asp:Label ID="Label32" runat="server" Text="Chamado:" /></td>
                <td><lormero:EditBox ID="txtCodigoSolicitacaoPesq" runat="server" Format="Texto" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label33" runat="server" Text="Empresa:" /></td>
                <td><lormero:EditBox ID="txtEmpresaPesq" runat="server" Format="Texto" /></td>
                <td><asp:Label ID="Label34" runat="server" Text="Segmento:" /></td>
                <td><lormero:ComboBox ID="cboSegmentoPesq" runat="server" DataTextField="ds_segmento_empresa" DataValueField="cd_admin_segmento_empresa" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label36" runat="server" Text="Situação:" /></td>
                <td><lormero:ComboBox ID="cboStatusPesq0" runat="server">
                        <asp:ListItem Value="-2147483648" Text="" />
                        <asp:ListItem Value="1" Text="Aberta" />
                        <asp:ListItem Value="2" Text="Aprovada" />
                        <asp:ListItem Value="3" Text="Em desenvolvimento" />
                        <asp:ListItem Value="4" Text="Concluída" />
                    </lormero:ComboBox></td>
                <td><asp:Label ID="Label37" runat="server" Text="Responsável:" /></td>
                <td><lormero:ComboBox ID="cboResponsavelPesq" runat="server" DataTextField="ds_email" DataValueField="cd_usuario_admin" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label38" runat="server" Text="Aprovador:" /></td>
                <td><lormero:ComboBox ID="cboAprovadorPesq" runat="server" DataTextField="ds_email" DataValueField="cd_usuario_admin" /></td>
                <td colspan="2">
                    <asp:ImageButton ID="btnPesquisar" runat="server" ImageUrl="~/images/btn_pesquisar.gif" AlternateText="Pesquisar" CausesValidation="false" OnClick="btnPesquisar_Click" />
                    <asp:ImageButton ID="btnIncluir" runat="server" ImageUrl="~/images/btn_incluir.gif" AlternateText="Incluir" CausesValidation="false" OnClick="btnIncluir_Click" />
                </td>
            </tr>
            <tr><td colspan="4"><asp:Label ID="litPesquisa" runat="server" ForeColor="Red" /></td></tr>
        </table>
        <table id="pnlGrid" runat="server">
            <tr><td>
                <lormero:BaseGrid ID="dtgDadosPadrao" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true"
                    AllowSorting="true" PageSize="10" OnItemCommand="dtgDadosPadrao_ItemCommand"
                    OnPageIndexChanged="dtgDados_PageIndexChanged" OnSortCommand="dtgDados_SortCommand">
                    <Columns>
                        <asp:BoundColumn DataField="cd_solicitacao_mudanca" HeaderText="Código" SortExpression="cd_solicitacao_mudanca" />
                        <asp:BoundColumn DataField="ds_titulo_email" HeaderText="Título" SortExpression="ds_titulo_email" />
                        <asp:BoundColumn DataField="cd_bug_id" HeaderText="Solicitação principal" />
                        <asp:BoundColumn DataField="ds_responsavel" HeaderText="Responsável" SortExpression="ds_responsavel" />
                        <asp:BoundColumn DataField="ds_aprovador" HeaderText="Aprovador" SortExpression="ds_aprovador" />
                        <asp:TemplateColumn>
                            <ItemTemplate>
                                <asp:ImageButton ID="btnEditar" runat="server" CommandName="Editar" ImageUrl="~/images/btn_editar.gif" AlternateText="Editar" CausesValidation="false" />
                            </ItemTemplate>
                        </asp:TemplateColumn>
                    </Columns>
                </lormero:BaseGrid>
            </td></tr>
        </table>
        <table id="pnlCadastro" runat="server" visible="false">
            <tr>
                <td><asp:Label ID="Label20" runat="server" Text="Código da mudança:" /></td>
                <td><lormero:EditBox ID="txtIdMudanca" runat="server" Format="Number" Required="true" RequiredErrorMessage="Informe o código da mudança." /></td>
                <td><asp:Label ID="Label35" runat="server" Text="Situação:" /></td>
                <td><lormero:ComboBox ID="cboStatusSolicitacao" runat="server">
                        <asp:ListItem Value="1" Text="Aberta" />
                        <asp:ListItem Value="2" Text="Aprovada" />
                        <asp:ListItem Value="3" Text="Em desenvolvimento" />
                        <asp:ListItem Value="4" Text="Concluída" />
                    </lormero:ComboBox></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label39" runat="server" Text="Título do e-mail aos clientes:" /></td>
                <td colspan="3"><lormero:EditBox ID="txtTituloEmailClientes" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label24" runat="server" Text="Descrição:" /></td>
                <td colspan="3"><lormero:EditBox ID="txtdescricaomudanca" runat="server" Format="Texto" Width="400px" />
                    <asp:CheckBox ID="chkAvisaCliente" runat="server" Text="Avisa o cliente" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Tipo" runat="server" Text="Tipo:" /></td>
                <td colspan="3"><asp:RadioButtonList ID="rblTipoMudancao" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="1" Text="Correção" Selected="True" />
                        <asp:ListItem Value="2" Text="Melhoria" />
                        <asp:ListItem Value="3" Text="Nova funcionalidade" />
                    </asp:RadioButtonList></td>
            </tr>
            <tr>
                <td><asp:Label ID="Tipo0" runat="server" Text="Objetos incluídos:" /></td>
                <td colspan="3">
                    <asp:CheckBox ID="chkInclusaoClasse" runat="server" Text="Classe" />
                    <asp:CheckBox ID="chkInclusaoPagina" runat="server" Text="Página" />
                    <asp:CheckBox ID="chkInclusaoColuna" runat="server" Text="Coluna" />
                    <asp:CheckBox ID="chkinclusaoTabela" runat="server" Text="Tabela" />
                    <asp:CheckBox ID="chkinclusaoProcedure" runat="server" Text="Procedure" />
                </td>
            </tr>
            <tr>
                <td><asp:Label ID="Label30" runat="server" Text="Informação interna:" /></td>
                <td colspan="3"><lormero:EditBox ID="txtInformacaoInterna" runat="server" Format="Texto" Width="400px" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label21" runat="server" Text="Solicitação principal:" /></td>
                <td colspan="3"><lormero:EditBox ID="txtIdSolicitacaoPrincipal" runat="server" Format="Number" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label22" runat="server" Text="Situação do chamado:" /></td>
                <td><lormero:ComboBox ID="cboStatus" runat="server" DataTextField="ds_status" DataValueField="cd_status" /></td>
                <td><asp:Label ID="Label23" runat="server" Text="Empresa:" /></td>
                <td><lormero:ComboBox ID="cboEmpresa" runat="server" DataTextField="ds_empresa" DataValueField="cd_empresa_admin" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label40" runat="server" Text="Chamado:" /></td>
                <td colspan="3"><lormero:EditBox ID="txtCodigoChamado" runat="server" Format="Number" />
                    <asp:Button ID="btnSeleciona" runat="server" Text="Seleciona" CausesValidation="false" OnClick="btnSeleciona_Click" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label1" runat="server" Text="Chamados:" /></td>
                <td colspan="3"><asp:Label ID="Label2" runat="server" Text="disponíveis / da mudança" /><br />
                    <lormero:DualListBox ID="dlbChamados" runat="server" Width="600px" Height="120px"
                        DataLeftBoxText="ds_chamado" DataLeftBoxValue="bg_id" DataRightBoxText="ds_chamado" DataRightBoxValue="bg_id" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label27" runat="server" Text="Arquivo de script:" /></td>
                <td colspan="3"><asp:LinkButton ID="lbtnArquivo" runat="server" CausesValidation="false" OnClick="lbtnArquivo_Click" />
                    <asp:FileUpload ID="FileArquivo" runat="server" />
                    <asp:ImageButton ID="btnEditarArquivo" runat="server" ImageUrl="~/images/btn_anexar.gif" AlternateText="Anexar" CausesValidation="false" OnClick="btnEditarArquivo_Click" />
                    <asp:ImageButton ID="btnExcluirArquivo" runat="server" ImageUrl="~/images/btn_remover_anexo.gif" AlternateText="Remover anexo" CausesValidation="false" OnClick="btnExcluirArquivo_Click" />
                    <asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" AlternateText="Anexo" Visible="false" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label28" runat="server" Text="Responsável:" /></td>
                <td><lormero:ComboBox ID="cboResponsavel" runat="server" DataTextField="ds_email" DataValueField="cd_usuario_admin" />
                    <asp:RequiredFieldValidator ID="Requiredfieldvalidator4" runat="server" ControlToValidate="cboResponsavel" InitialValue="-2147483648" ErrorMessage="Informe o responsável." Text="*" /></td>
                <td><asp:Label ID="Label29" runat="server" Text="Aprovador:" /></td>
                <td><lormero:ComboBox ID="cboAprovador" runat="server" DataTextField="ds_email" DataValueField="cd_usuario_admin" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label26" runat="server" Text="Segmento:" /></td>
                <td colspan="3"><lormero:ComboBox ID="cboSegmento" runat="server" DataTextField="ds_segmento_empresa" DataValueField="cd_admin_segmento_empresa"
                        AutoPostBack="true" OnSelectedIndexChanged="cboSegmento_SelectedIndexChanged" />
                    <asp:Button ID="btnSelecionatodos" runat="server" Text="Selecionar todos" CausesValidation="false" OnClick="btnSelecionatodos_Click" />
                    <asp:Button ID="btnDesmarcarTodos" runat="server" Text="Desmarcar todos" CausesValidation="false" OnClick="btnDesmarcarTodos_Click" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="Label25" runat="server" Text="Empresas para atualização:" /></td>
                <td colspan="3"><asp:CheckBoxList ID="chkEmpresaAtualizacao" runat="server" DataTextField="ds_empresa" DataValueField="cd_empresa_admin" RepeatColumns="3" /></td>
            </tr>
            <tr>
                <td colspan="4">
                    <asp:Label ID="litEdita" runat="server" ForeColor="Red" />
                    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
                    <asp:CustomValidator ID="csvGeral" runat="server" Display="None" />
                    <asp:ImageButton ID="btnConfirmar" runat="server" ImageUrl="~/images/btn_confirmar.gif" AlternateText="Confirmar" OnClick="btnConfirmar_Click1" />
                    <asp:ImageButton ID="btnCancelar" runat="server" ImageUrl="~/images/btn_cancelar.gif" AlternateText="Cancelar" CausesValidation="false" OnClick="btnCancelar_Click" />
                </td>
            </tr>
        </table>
    </form>
</body>
</html>
