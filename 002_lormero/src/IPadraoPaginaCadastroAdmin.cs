/*
 * Base page for admin registration screens that switches between a search panel, a result grid and
 * an edit form, keeping its state in ViewState so it survives postbacks. A derived page points the
 * four protected control fields at its own controls, fills dsConsulta and then calls the base
 * Pesquisar, which binds table 0 and reads the total row count from table 1. Grid paging and
 * sorting events go back through Pesquisar with a 1-based page number and the sort text kept by
 * v_strSortExpression. The include and cancel handlers swap the panels and record the current
 * operation in tipoOperacao.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using lormero.Web.Controls.UI;


/// <summary>
/// A Classe Que Representa o Form Padrao para as paginas de Cadastro Admin
/// </summary>

public class IPadraoPaginaCadastroAdmin : Ipadraopagina
{
    #region Controles Visíveis
    /// <summary>
    /// These four fields are null until a derived page assigns its own grid and panels to them, and
    /// every handler below dereferences them, so that assignment must happen before any event runs.
    /// </summary>
    protected lormero.Web.Controls.UI.BaseGrid dtgDadosPadrao;
    protected HtmlTable pnlGridPadrao;
    protected HtmlTable pnlPesquisaPadrao;
    protected HtmlTable pnlCadastroPadrao;
    #endregion
    #region Propriedades
    /// <summary>
    /// Result of the last query, held in ViewState; it is null when nothing has been loaded or
    /// after cancel or include cleared it. Pesquisar expects table 0 to hold the page rows and
    /// table 1 a single cell with the total count.
    /// </summary>
    protected DataSet dsConsulta
    {
        get
        {
            if (ViewState["dsConsulta"] == null)
                return null;
            else
                return (DataSet)ViewState["dsConsulta"];
        }
        set
        {
            ViewState["dsConsulta"] = value;
        }
    }

    /// <summary>
    /// Both permission flags read as false when they were never stored.
    /// </summary>
    protected bool permissaoAlterar
    {
        get
        {
            if (ViewState["permissaoAlterar"] == null)
                return false;
            else
                return Convert.ToBoolean(ViewState["permissaoAlterar"]);
        }
        set
        {
            ViewState["permissaoAlterar"] = value;
        }
    }

    protected bool permissaoExcluir
    {
        get
        {
            if (ViewState["permissaoExcluir"] == null)
                return false;
            else
                return Convert.ToBoolean(ViewState["permissaoExcluir"]);
        }
        set
        {
            ViewState["permissaoExcluir"] = value;
        }
    }

    /// <summary>
    /// Valores de tipoOperacao
    /// </summary>
    protected enum TipoAcao
    {
        Incluir = 1,
        Alterar = 2
    }

    /// <summary>
    /// Holds a TipoAcao value as an int; 0 means no operation, which is what cancel stores and what
    /// a fresh page reads.
    /// </summary>
    protected int tipoOperacao
    {
        get
        {
            if (ViewState["tipoOperacao"] == null)
                return 0;
            else
                return Convert.ToInt32(ViewState["tipoOperacao"]);
        }
        set
        {
            ViewState["tipoOperacao"] = value;
        }
    }
    #endregion
    #region ...
    public IPadraoPaginaCadastroAdmin()
    {
    }
    #endregion
    #region OnInit
    /// <summary>
    /// The base page's OnInit checks the session during a request, as on every other page.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

    }
    #endregion
    #region Delegates
    protected void btnPesquisar_Click(object sender, ImageClickEventArgs e)
    {
        // Cleared directly: the v_strSortExpression setter toggles instead of storing an empty sort.
        ViewState["SortExpression"] = string.Empty;
        // Always restarts at page 1 with the grid's configured page size.
        Pesquisar(dtgDadosPadrao.PageSize, 1, string.Empty);
    }
    /// <summary>
    /// Folds accented vowels and ç to plain letters, drops tabs and newlines, turns both ° and º
    /// into a colon and replaces &amp; with a space. The order of the last two steps matters: &amp;
    /// is replaced first, so "A&amp;amp;B" becomes "A amp;B" and then "A B".
    /// </summary>
    public string RetiraEspeciais(string Campo)
    {
        Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
        Campo = Campo.Replace("Ã", "A").Replace("ã", "a").Replace("Â", "A").Replace("â", "a").Replace("Á", "A").Replace("á", "a").Replace("À", "A").Replace("à", "a").Replace("Ä", "A").Replace("ä", "a");
        Campo = Campo.Replace("Ê", "E").Replace("ê", "e").Replace("É", "E").Replace("é", "e").Replace("È", "E").Replace("è", "e").Replace("Ë", "E").Replace("ë", "e");
        Campo = Campo.Replace("Î", "I").Replace("î", "i").Replace("Í", "I").Replace("í", "i").Replace("Ì", "I").Replace("ì", "i").Replace("Ï", "I").Replace("ï", "i");
        Campo = Campo.Replace("Õ", "O").Replace("õ", "o").Replace("Ô", "O").Replace("ô", "o").Replace("Ó", "O").Replace("ó", "o").Replace("Ò", "O").Replace("ò", "o").Replace("Ö", "O").Replace("ö", "o");
        Campo = Campo.Replace("Û", "U").Replace("û", "u").Replace("Ú", "U").Replace("ú", "u").Replace("Ù", "U").Replace("ù", "u").Replace("Ü", "U").Replace("ü", "u");

        Campo = Campo.Replace("\t", "").Replace("\n", "");

        Campo = Campo.Replace("°", ":");
        Campo = Campo.Replace("º", ":");
        Campo = Campo.Replace("&", " ");
        Campo = Campo.Replace("amp;", "");

        return Campo;
    }
    //*** Delegates ***
    #region delegate btCancelar_Click
    protected virtual void btnCancelar_Click(object sender, ImageClickEventArgs e)
    {
        // Derived pages clear their own inputs here before the panels swap back to search mode.
        LimparControles();

        pnlPesquisaPadrao.Visible = true;
        pnlCadastroPadrao.Visible = false;
        pnlGridPadrao.Visible = true;
        // With no loaded record and tipoOperacao at 0, a later confirm matches neither Incluir nor
        // Alterar.
        dsConsulta = null;
        tipoOperacao = 0;

        dtgDadosPadrao.CurrentPageIndex = 0;
        dtgDadosPadrao.DataBind();
    }
    #endregion
    #region delegate btIncluir_Click
    protected virtual void btnIncluir_Click(object sender, ImageClickEventArgs e)
    {
        LimparControles();

        pnlPesquisaPadrao.Visible = false;
        pnlCadastroPadrao.Visible = true;
        pnlGridPadrao.Visible = false;
        dsConsulta = null;

        // Recorded so that a later confirm handler can tell an insert from an edit.
        tipoOperacao = (int)TipoAcao.Incluir;

        dtgDadosPadrao.CurrentPageIndex = 0;
        dtgDadosPadrao.DataBind();
    }
    #endregion
    #region delegate dtgDados_PageIndexChanged
    protected void dtgDados_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
    {
        // NewPageIndex is 0-based while Pesquisar takes a 1-based page, hence the +1; the current
        // sort is reused so paging keeps the same order.
        this.Pesquisar(dtgDadosPadrao.PageSize, e.NewPageIndex + 1, v_strSortExpression);
    }
    #endregion
    #region delegate dtgDados_SortCommand
    protected void dtgDados_SortCommand(object source, DataGridSortCommandEventArgs e)
    {
        // Passing the column through the toggling setter makes a second click on the same column
        // flip between ascending and descending; the search restarts at page 1.
        v_strSortExpression = e.SortExpression;
        Pesquisar(dtgDadosPadrao.PageSize, 1, v_strSortExpression);
    }
    #endregion
    //*** Delegates ***
    #endregion
    #region Métodos
    protected virtual void Pesquisar(int pageSize, int pageNumber, string strSortExpression)
    {
        // Precondition: the caller must already have filled dsConsulta. Row 0, column 0 of table 1
        // holds the total count, which lets the grid derive its page count from the total instead
        // of from the rows in table 0. For example, 45 rows with a page size of 10 gives five
        // pages.
        dtgDadosPadrao.VirtualItemCount = System.Convert.ToInt32(dsConsulta.Tables[1].Rows[0][0]);

        dtgDadosPadrao.DataSource = dsConsulta.Tables[0];
        // Converts the 1-based page number back to the grid's 0-based index.
        dtgDadosPadrao.CurrentPageIndex = pageNumber - 1;
        dtgDadosPadrao.DataBind();
        dtgDadosPadrao.Visible = true;
    }
    /// <summary>
    /// Empty hook; overrides reset their own input controls.
    /// </summary>
    protected virtual void LimparControles() { }
    //*** Métodos ***
    #endregion

    #region public string v_strSortExpression
    /// <summary>
    /// serve para que ao mudar a pagina, a ordenacao passava corretamente
    ///
    /// O Default Value desta Property Eh : ""
    /// 
    /// </summary>
    /// 
    protected string v_strSortExpression
    {
        // Reading stores an empty string when nothing is stored, so the value returned is never
        // null.
        get
        {
            if (this.ViewState["SortExpression"] == null)
            { this.ViewState["SortExpression"] = string.Empty; }

            return this.ViewState["SortExpression"].ToString();
        }
        // If the current value is empty, the column is stored as it is. If the current value is
        // "col desc" and col is set again, it goes back to "col". In every other case the stored
        // value becomes value + " desc", so "nome" then "nome" gives "nome desc", and "nome" then
        // "email" gives "email desc".
        set
        {
            if (this.ViewState["SortExpression"] == null || this.ViewState["SortExpression"].ToString() == string.Empty)
            {
                this.ViewState["SortExpression"] = value;
            }
            else
            {
                if (this.ViewState["SortExpression"].ToString() == value + " desc")
                {
                    this.ViewState["SortExpression"] = value;
                }
                else
                {
                    this.ViewState["SortExpression"] = value + " desc";
                }
            }
        }
    }

    #endregion
}
