/*
 * Code-behind for the user administration screen: it searches users by e-mail and company, and
 * edits a user's e-mail, company and profile assignments and list of IP filters. Searches fill
 * dsConsulta through clsUsuario and then bind through the base Pesquisar. The buttons in each grid
 * row load a user for editing, delete it, reset its password or change its enabled flag. Company
 * assignments and IPs live in Session-backed DataTables that are rebuilt empty whenever set to
 * null. Binding dtgEmpresa reads dtEmpresaAdmin to pre-check rows, and confirm rebuilds that table
 * from the grid before it inserts or updates according to tipoOperacao.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using lormero.Negocio;
using lormero.Web.Controls;
using lormero.Web.Controls.UI;

public partial class padraoUsuario : IPadraoPaginaCadastroAdmin
{
    /// <summary>
    /// Company assignments being edited, kept in Session across postbacks. When none exists, the
    /// getter creates an empty table with int company, int profile and bool default columns, so
    /// assigning null acts as a reset rather than leaving it null.
    /// </summary>
    private DataTable dtEmpresaAdmin
    {
        get
        {
            if (Session["dtEmpresaAdmin"] == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("cd_empresa_admin", typeof(int));
                dt.Columns.Add("cd_perfil", typeof(int));
                dt.Columns.Add("fg_padrao", typeof(bool));

                Session["dtEmpresaAdmin"] = dt;
            }

            return (DataTable)Session["dtEmpresaAdmin"];
        }
        set
        {
            Session["dtEmpresaAdmin"] = value;
        }
    }

    /// <summary>
    /// Snapshot of the user's assignments taken when an edit starts, handed to clsUsuario together
    /// with the new set on confirm; LimparControles leaves it untouched.
    /// </summary>
    private DataTable dtEmpresaAdminAnterior
    {
        get
        {
            if (Session["dtEmpresaAdminAnterior"] == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("cd_empresa_admin", typeof(int));
                dt.Columns.Add("cd_perfil", typeof(int));
                dt.Columns.Add("fg_padrao", typeof(bool));

                Session["dtEmpresaAdminAnterior"] = dt;
            }

            return (DataTable)Session["dtEmpresaAdminAnterior"];
        }
        set
        {
            Session["dtEmpresaAdminAnterior"] = value;
        }
    }

    /// <summary>
    /// IPs added in the form, held in a single string column; as with the tables above, assigning
    /// null resets it to empty.
    /// </summary>
    private DataTable dtFiltroIps
    {
        get
        {
            if (Session["dtFiltroIps"] == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("nr_filtro_ip");

                Session["dtFiltroIps"] = dt;
            }

            return (DataTable)Session["dtFiltroIps"];
        }
        set
        {
            Session["dtFiltroIps"] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, before the postback event handlers, so the base class's control
        // fields point at this page's controls whenever its handlers use them.
        dtgDadosPadrao = dtgDados;
        pnlGridPadrao = pnlGrid;
        pnlPesquisaPadrao = pnlPesquisa;
        pnlCadastroPadrao = pnlCadastro;

        if (!IsPostBack)
        {
            // First load only: there is no search result yet, the form is hidden, and the company
            // list and grid are bound once; later requests rely on ViewState for them.
            dsConsulta = null;
            pnlCadastro.Visible = false;
            ControlToFocus = txtemail;

            this.PreencherCombo();
        }
    }

    protected void lnkFiltroIps_Click(object sender, EventArgs e)
    {
        litEdita.Text = "";
        litPesquisa.Text = "";

        // Empty input only shows a message; any other text is appended as it is, duplicates
        // included.
        if (txtFiltroIp.Text == "")
        {
            litEdita.Text = "Favor preencher o campo IP!";
        }
        else
        {
            DataRow dr = dtFiltroIps.NewRow();
            dr["nr_filtro_ip"] = txtFiltroIp.Text;

            dtFiltroIps.Rows.Add(dr);

            dtgFiltroIps.DataSource = dtFiltroIps;
            dtgFiltroIps.DataBind();
        }
    }

    //*** Métodos ***
    #region Método : Pesquisar
    protected override void Pesquisar(int pageSize, int pageNumber, string strSortExpression)
    {
        litEdita.Text = "";
        litPesquisa.Text = "";

        try
        {
            clsUsuario obj = new clsUsuario();
            // SelectedValue must parse as an integer. A parse or query failure goes to the catch,
            // which shows its message in the search label instead of binding the grid.
            dsConsulta = obj.Pesquisar(txtemailPesq.Text, Convert.ToInt32(cbdEmpresaPesq.SelectedValue), pageSize, pageNumber, strSortExpression);

            // The base binds table 0 and reads the total count from table 1 of this new result.
            base.Pesquisar(pageSize, pageNumber, strSortExpression);
            ControlToFocus = txtemail;
        }
        catch (Exception e)
        {
            litPesquisa.Text = e.Message;
        }
    }
    #endregion
    #region Método : LimparControles
    protected override void LimparControles()
    {
        txtemail.Text = "";
        txtemailPesq.Text = "";
        txtFiltroIp.Text = "";

        // Nulling the session tables makes the next get return fresh empty ones, so both grids
        // bind with no rows.
        dtFiltroIps = null;
        dtgFiltroIps.DataSource = dtFiltroIps;
        dtgFiltroIps.DataBind();

        dtEmpresaAdmin = null;
        dtgEmpresa.DataSource = dtEmpresaAdmin;
        dtgEmpresa.DataBind();

        // Rebinding the company grid runs dtgEmpresa_ItemDataBound against the now empty
        // dtEmpresaAdmin, so no company stays checked.
        PreencherCombo();
    }
    #endregion
    #region Método : PreencherCombo
    private void PreencherCombo()
    {
        litEdita.Text = "";
        litPesquisa.Text = "";

        try
        {
            clsEmpresa clsEmpresa = new clsEmpresa();
            // One company list feeds both the search combo and the assignment grid.
            cbdEmpresaPesq.DataSource =
            dtgEmpresa.DataSource = clsEmpresa.Pesquisar();

            cbdEmpresaPesq.DataBind();
            dtgEmpresa.DataBind();
        }
        catch (Exception e)
        {
            litPesquisa.Text = e.Message;
        }
    }
    #endregion
    //*** Métodos ***

    protected void dtgDados_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        litEdita.Text = "";
        litPesquisa.Text = "";
        // Only image buttons in the row trigger actions; Cells[0] holds the row key, which later
        // steps read back from hdnValue.
        if (e.CommandSource.ToString() == "System.Web.UI.WebControls.ImageButton")
        {
            clsUsuario clsUsuario = new clsUsuario();

            // captura o valor do campo chave
            hdnValue.Value = e.Item.Cells[0].Text;

            // dispara os comportamentos dos botões dentro do grid
            if (((ImageButton)e.CommandSource).CommandName.ToUpper() == "EDITAR")
            {// botao editar
                #region Edição
                //altera o estado dos paineis envolvidos
                pnlCadastro.Visible = true;
                pnlPesquisa.Visible = false;
                pnlGrid.Visible = false;
                txtemail.Enabled = false;

                //altera o valor da operação para operaçao de edição
                tipoOperacao = (int)TipoAcao.Alterar;

                try
                {
                    // The user's dataset replaces the search result: table 0 has the e-mail, table
                    // 1 the company assignments and table 2 the IP filters.
                    dsConsulta =
                        clsUsuario.Pesquisar(Convert.ToInt32(hdnValue.Value));

                    txtemail.Text = dsConsulta.Tables[0].Rows[0]["ds_email"].ToString();

                    // Order matters here. dtEmpresaAdmin is set and snapshotted before
                    // PreencherCombo rebinds dtgEmpresa, whose ItemDataBound checks the user's
                    // companies from it. It is cleared right afterwards, so confirm rebuilds it
                    // from the grid.
                    dtEmpresaAdmin = dsConsulta.Tables[1];
                    dtEmpresaAdminAnterior = dtEmpresaAdmin.Copy();

                    PreencherCombo();
                    dtEmpresaAdmin = null;

                    dtFiltroIps = dsConsulta.Tables[2];
                    dtgFiltroIps.DataSource = dtFiltroIps;
                    dtgFiltroIps.DataBind();
                }
                catch (Exception erro)
                {
                    litEdita.Text = erro.Message;
                }

                #endregion
            }
            else if (((ImageButton)e.CommandSource).CommandName.ToUpper() == "EXCLUIR")
            { // botao excluir
                #region Exclusão
                // execulta o metodo de excluir registro do banco
                try
                {
                    // The logged-in user's code from Session is passed along with the code of the
                    // user being deleted.
                    clsUsuario.CodigoUsuario = Convert.ToInt32(Session[C_USUARIO_LOGADO]);

                    clsUsuario.Codigo = Convert.ToInt32(hdnValue.Value);
                    clsUsuario.Excluir();
                }
                catch (Exception erro)
                {
                    litPesquisa.Text = erro.Message;
                    return;
                }

                // retorna uma mensagem de excluido com sucesso 
                ClientMessage(this.Page, "Usuário Excluído com sucesso.");
                // atualiza a grid de dados 
                this.Pesquisar(dtgDados.PageSize, 1, v_strSortExpression);
                #endregion
            }
            // This is a separate if rather than an else-if, but since a command name equals only
            // one value, at most one branch runs.
            if (((ImageButton)e.CommandSource).CommandName.ToUpper() == "RESETAR")
            {
                //ao clicar neste botão, o processo de logon é alterado para que no próximo acesso o usuário seja obrigado a trocar a senha.
                //utilizado quando o usuario já trocou a senha e esqueceu			
                try
                {
                    // Cells[2] holds the user's e-mail. A false result from TrocaSenha is turned
                    // into an exception so that the same catch shows the error.
                    clsUsuario.Email = e.Item.Cells[2].Text;

                    string Senha = clsUsuario.GeraSenha();

                    clsUsuario.Senha = Senha;

                    bool c = clsUsuario.TrocaSenha(true);
                    if (c == false)
                        throw new Exception("Erro gerando nova senha!");

                    ClientMessage(this.Page, "Senha do usuário reinicializada com sucesso. Nova senha é: " + Senha);
                    ControlToFocus = txtemail;
                }
                catch (Exception erro)
                {
                    litPesquisa.Text = erro.Message;
                }
            }
            if (((ImageButton)e.CommandSource).CommandName.ToUpper() == "ABILITAR")
            {
                try
                {
                    clsUsuario.Codigo = Convert.ToInt32(hdnValue.Value);
                    clsUsuario.Email = e.Item.Cells[2].Text;
                    // Cells[3] must read "True" or "False" for Convert.ToBoolean; the row's
                    // current flag is passed to Abilitar as read from the grid.
                    clsUsuario.Habilitado = Convert.ToBoolean(e.Item.Cells[3].Text);
                    clsUsuario.Abilitar();

                    // Reruns the search from page 1 with the sort cleared, so the grid shows the
                    // changed flag.
                    btnPesquisar_Click(null, null);
                }
                catch (Exception erro)
                {
                    litPesquisa.Text = erro.Message;
                }
            }
        }
    }
    protected void dtgDados_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            #region Habilitado/Desabilitado Não/Sim
            // Only item and alternating rows are rewritten: column 4 text "False" becomes Não, and
            // any other text, empty included, becomes Sim.
            if (e.Item.Cells[4].Text == "False")
            {
                e.Item.Cells[4].Text = "Não";
            }
            else
            {
                e.Item.Cells[4].Text = "Sim";
            }
            #endregion
        }
    }
    protected void dtgFiltroIps_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
    {
        // This grid pages its in-memory session table, so the 0-based index is used directly,
        // unlike the main grid, which goes through the 1-based Pesquisar.
        dtgFiltroIps.CurrentPageIndex = e.NewPageIndex;

        dtgFiltroIps.DataSource = dtFiltroIps;
        dtgFiltroIps.DataBind();
    }
    protected void dtgFiltroIps_SortCommand(object source, DataGridSortCommandEventArgs e)
    {
        // Sorting also works on the session table rather than on a new query.
        SorteiaGrid(e.SortExpression, dtgFiltroIps, dtFiltroIps);
    }
    protected void dtgFiltroIps_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandSource.ToString() == "System.Web.UI.WebControls.ImageButton")
        {
            litEdita.Text = "";
            litPesquisa.Text = "";

            // dispara os comportamentos dos botões dentro do grid
            if (((ImageButton)e.CommandSource).CommandName.ToUpper() == "EXCLUIR")
            {
                // botao excluir
                #region Exclusão
                // execulta o metodo de excluir registro do banco
                try
                {
                    // Removes only the first row whose IP equals the clicked cell's text, and the
                    // break stops the loop right after the removal. A duplicate IP therefore needs
                    // one click per copy.
                    for (int i = 0; i < dtFiltroIps.Rows.Count; i++)
                    {
                        if (dtFiltroIps.Rows[i]["nr_filtro_ip"].ToString() == e.Item.Cells[0].Text)
                        {
                            dtFiltroIps.Rows.Remove(dtFiltroIps.Rows[i]);
                            break;
                        }
                    }
                }
                catch (Exception erro)
                {
                    litEdita.Text = erro.Message;
                    return;
                }

                dtgFiltroIps.DataSource = dtFiltroIps;
                dtgFiltroIps.DataBind();
                #endregion
            }
        }
    }

    protected void rdbEmpresaPadrao_CheckedChanged(object sender, EventArgs e)
    {
        // Unchecks the default radio in every row, then rechecks the one in the sender's row,
        // found through its NamingContainer, so exactly one company stays marked as default.
        foreach (DataGridItem dgi in dtgEmpresa.Items)
        {
            ((RadioButton)dgi.FindControl("rdbEmpresaPadrao")).Checked = false;
        }

        RadioButton rdb = (RadioButton)sender;

        DataGridItem dgiCorrente = (DataGridItem)rdb.NamingContainer;

        ((RadioButton)dgiCorrente.FindControl("rdbEmpresaPadrao")).Checked = true;
    }
    protected void btnConfirmar_Click(object sender, ImageClickEventArgs e)
    {
        // Runs only when validation passed; otherwise nothing happens.
        if (Page.IsValid == true)
        { // começa confirmação de entrada de dados
            String senha = "";
            clsUsuario clsUsuario = new clsUsuario();

            clsUsuario.CodigoUsuario = Convert.ToInt32(Session[C_USUARIO_LOGADO]);
            clsUsuario.Email = txtemail.Text;

            // Reset so that the loop below builds the assignment set only from the checked grid
            // rows. For example, with companies 3 and 7 checked and 7 chosen as default, it yields
            // two rows, and only the second has fg_padrao true.
            dtEmpresaAdmin = null;

            foreach (DataGridItem dgi in dtgEmpresa.Items)
            {
                if (((CheckBox)dgi.FindControl("chkSelecionado")).Checked == true)
                {
                    DataRow dr = dtEmpresaAdmin.NewRow();

                    // Text from the cell and from the profile list is converted to the table's int
                    // columns on assignment.
                    dr["cd_empresa_admin"] = dgi.Cells[0].Text;
                    dr["cd_perfil"] = ((DropDownList)dgi.FindControl("ddlPerfil")).SelectedValue;
                    dr["fg_padrao"] = ((RadioButton)dgi.FindControl("rdbEmpresaPadrao")).Checked;

                    dtEmpresaAdmin.Rows.Add(dr);
                }
            }

            clsUsuario.EmpresaAdmin = dtEmpresaAdmin;
            clsUsuario.EmpresaAdminAnterior = dtEmpresaAdminAnterior;
            clsUsuario.FiltroIps = dtFiltroIps;

            litEdita.Text = "";
            litPesquisa.Text = "";

            // A tipoOperacao of 0, after cancel or on first load, matches neither branch, so only
            // the focus change below happens.
            if (tipoOperacao == (int)TipoAcao.Incluir)
            { // inserir
                #region execulta metodo inserir do clsUsuario
                try
                {
                    // A generated password is set before Inserir and shown in the success message.
                    senha = clsUsuario.GeraSenha();

                    clsUsuario.Senha = senha;
                    clsUsuario.Inserir();
                }
                catch (Exception erro)
                {
                    litEdita.Text = erro.Message;
                    return;
                }

                ClientMessage(this.Page, "Inclusão efetuada com sucesso. Senha do usuário é: " + senha);
                // a rotina btnIncluir faz a limpeza dos campos e retira as mensagens de aviso no form e o estado
                // de tipo inserção
                btnIncluir_Click(null, null);

                #endregion
            }
            else if (tipoOperacao == (int)TipoAcao.Alterar)
            {
                #region execulta metodo alterar do clsUsuario
                try
                {
                    // hdnValue still holds the key captured when the row's edit button was
                    // clicked.
                    clsUsuario.Codigo = Convert.ToInt32(hdnValue.Value);
                    clsUsuario.Alterar();
                }
                catch (Exception erro)
                {
                    litEdita.Text = erro.Message;
                    return;
                }

                // After a successful update the form closes and the search panel returns, with the
                // grid hidden until the next search.
                pnlCadastro.Visible = false;
                pnlPesquisa.Visible = true;
                pnlGrid.Visible = false;

                ClientMessage(btnPesquisar, "Alteração efetuada com sucesso.");

                #endregion
            }
            ControlToFocus = txtemailPesq;
        }
    }

    protected override void btnIncluir_Click(object sender, ImageClickEventArgs e)
    {
        base.btnIncluir_Click(sender, e);

        // Edit mode disables the e-mail box, so a new insert must enable it again.
        txtemail.Enabled = true;
    }

    protected void dtgEmpresa_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            // For each data row, the profile list is loaded for the company code in Cells[0].
            clsEmpresa clsEmpresa = new clsEmpresa();

            ((DropDownList)e.Item.FindControl("ddlPerfil")).DataSource = clsEmpresa.PesquisarPerfil(Convert.ToInt32(e.Item.Cells[0].Text));
            ((DropDownList)e.Item.FindControl("ddlPerfil")).DataBind();

            // A row found in dtEmpresaAdmin, which holds rows only while an edit is loading, is
            // checked and gets its default flag; all other rows stay unchecked.
            DataRow[] dt = dtEmpresaAdmin.Select("cd_empresa_admin = " + e.Item.Cells[0].Text);
            if (dt.Length > 0)
            {
                ((RadioButton)e.Item.FindControl("rdbEmpresaPadrao")).Checked = Convert.ToBoolean(dt[0]["fg_padrao"]);
                ((CheckBox)e.Item.FindControl("chkSelecionado")).Checked = true;

                clsUsuario obj = new clsUsuario();
                // A result of -1 selects the first profile; any other result is selected by value,
                // and the lookup runs a second time for that.
                int perfil = obj.PesquisarPerfil(txtemail.Text, clsEmpresa.Banco);

                if (perfil == -1)
                    ((DropDownList)e.Item.FindControl("ddlPerfil")).SelectedIndex = 0;
                else
                    ((DropDownList)e.Item.FindControl("ddlPerfil")).SelectedValue = obj.PesquisarPerfil(txtemail.Text, clsEmpresa.Banco).ToString();
            }
        }
    }

}
