/*
 * Base user control that gives ASCX controls the logged-in user's session data and a set of
 * helpers: a session check, a permission check, client-side alert, redirect and window-closing
 * scripts, and sorting of grid data kept in Session. The read-only properties and
 * VerificaPermissao read values stored under the session keys declared below. The script helpers
 * register JavaScript on the control's page, so they only take effect when that page renders. Both
 * SorteiaGrid overloads share the SortColumn and SortOrder session entries, so sort state carries
 * across grids and calls in the same session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Xml;

public class IpadraoControls : System.Web.UI.UserControl
{

    /// <summary>
    /// Session keys for the logged-in user's data; the properties below return a sentinel rather
    /// than throwing when a key is absent.
    /// </summary>
    protected const string C_USUARIO_LOGADO = "v_sessao_usuario_logado";
    protected const string C_USUARIO_LOGADO_NOME = "v_sessao_usuario_logado_nome";
    protected const string C_USUARIO_LOGADO_LOGIN = "v_sessao_usuario_logado_login";
    protected const string C_USUARIO_LOGADO_PERFIL = "v_sessao_usuario_logado_perfil";
    protected const string C_USUARIO_LOGADO_PERFIL_FUNCOES = "v_sessao_usuario_logado_perfil_funcoes";
    protected const string C_ENDERECO = "v_sessao_enderecos";
    protected const string C_ENDERECO_RECARREGA_GRID = "v_sessao_enderecos_recarrega_grid";

    /// <summary>
    /// Returns int.MinValue when nobody is logged in; Convert.ToInt32 throws if the stored value is
    /// not numeric.
    /// </summary>
    public int CodigoUsuarioLogado
    {
        get
        {
            if (Session[C_USUARIO_LOGADO] == null)
                return int.MinValue;
            else
                return Convert.ToInt32(Session[C_USUARIO_LOGADO]);
        }
    }

    public string NomeUsuarioLogado
    {
        get
        {
            if (Session[C_USUARIO_LOGADO_NOME] == null)
                return string.Empty;
            else
                return Session[C_USUARIO_LOGADO_NOME].ToString();
        }
    }

    public string LoginUsuarioLogado
    {
        get
        {
            if (Session[C_USUARIO_LOGADO_LOGIN] == null)
                return string.Empty;
            else
                return Session[C_USUARIO_LOGADO_LOGIN].ToString();
        }
    }

    /// <summary>
    /// The sentinel here is short.MinValue, -32768 widened to int, not the int.MinValue used by
    /// CodigoUsuarioLogado, so callers must test for that value.
    /// </summary>
    public int PerfilUsuarioLogado
    {
        get
        {
            if (Session[C_USUARIO_LOGADO_PERFIL] == null)
                return short.MinValue;
            else
                return Convert.ToInt32(Session[C_USUARIO_LOGADO_PERFIL]);
        }
    }


    /// <summary>
    /// Returns the raw profile-functions XML that VerificaPermissao parses, or an empty string.
    /// </summary>
    public string UsuarioLogado
    {
        get
        {
            if (Session[C_USUARIO_LOGADO_PERFIL_FUNCOES] == null)
                return string.Empty;
            else
                return Session[C_USUARIO_LOGADO_PERFIL_FUNCOES].ToString();
        }
    }

    /// <summary>
    /// Returns true only when the authCookieProtocolo cookie holds a forms ticket that decrypts and
    /// has not expired. A missing cookie, or a value that does not decrypt to a ticket, ends in an
    /// exception that the catch turns into false.
    /// </summary>
    public bool ValidarSessao()
    {


        try
        {
            HttpCookie authCookie = Request.Cookies["authCookieProtocolo"];
            string sA = authCookie.Value.ToString();




            if (authCookie.Name != null)
            {
                FormsAuthenticationTicket authTicket = FormsAuthentication.Decrypt(sA);
                if (!authTicket.Expired)
                {
                    authCookie.Expires = authCookie.Expires.AddMinutes(Session.Timeout);
                    return true;
                }
                else
                {
                    // Expired ticket: the forms cookie is dated an hour in the past so the browser
                    // drops it, then sign-out and session teardown run before returning false.
                    Response.Cookies[FormsAuthentication.FormsCookieName].Expires = DateTime.Now.AddHours(-1);
                    FormsAuthentication.SignOut();
                    Session.Abandon();
                    Session.RemoveAll();
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        catch
        {
            return false;
        }
    }

    public IpadraoControls()
        : base()
    {
    }

    /// <summary>
    /// Shows strMessage in a browser alert once the page loads. Single quotes are stripped so they
    /// cannot close the JavaScript string: "Can't save" becomes "Cant save". The block uses the key
    /// ShowMessage, so ClientScript ignores a second call in the same request, and assigning
    /// window.onload replaces any handler set earlier.
    /// </summary>
    protected void ClientMessage(Control control, string strMessage)
    {
        StringBuilder ScriptBuilder = new StringBuilder();

        ScriptBuilder.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
        ScriptBuilder.Append("function ShowMessage()");
        ScriptBuilder.Append("{\n");
        ScriptBuilder.Append("\talert('" + strMessage.Replace("'", "") + "');\n");
        ScriptBuilder.Append("}\n");
        ScriptBuilder.Append("window.onload = ShowMessage;\n");
        ScriptBuilder.Append("</SCRIPT>");

        control.Page.ClientScript.RegisterClientScriptBlock(typeof(IpadraoControls), "ShowMessage", ScriptBuilder.ToString());
    }

    /// <summary>
    /// Navigates the top-level window to strPage through client script. For browsers reporting
    /// ECMAScript major version 1 or lower nothing happens, since no server redirect is issued.
    /// </summary>
    public static void Redirect(Control control, string strPage)
    {
        StringBuilder ScriptBuilder;
        if (control.Page == null)
        {
            throw new ArgumentException("The Control must be added to a Page before you can set the IntialFocus to it.");
        }


        if (control.Page.Request.Browser.EcmaScriptVersion.Major > 1)
        {
            ScriptBuilder = new StringBuilder();
            ScriptBuilder.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
            ScriptBuilder.Append("<!--\n");
            ScriptBuilder.Append("window.open('" + strPage + "', '_top','status:no');\n");
            ScriptBuilder.Append("// -->\n");
            ScriptBuilder.Append("</SCRIPT>");

            // Shares the Redirect key with RedirectMsg, so only the first of them registered in a
            // request is emitted.
            control.Page.ClientScript.RegisterClientScriptBlock(typeof(IpadraoControls), "Redirect", ScriptBuilder.ToString());
        }


    }

    public static void RedirectMsg(Control control, string strPage, string strMessage)
    {
        StringBuilder ScriptBuilder;

        if (control.Page == null)
        {
            throw new ArgumentException("The Control must be added to a Page before you can set the IntialFocus to it.");
        }


        if (control.Page.Request.Browser.EcmaScriptVersion.Major > 1)
        {
            ScriptBuilder = new StringBuilder();
            ScriptBuilder.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
            ScriptBuilder.Append("<!--\n");
            ScriptBuilder.Append("\talert('" + strMessage.Replace("'", "") + "');\n");
            ScriptBuilder.Append("window.open('" + strPage + "', '_top','status:no');\n");
            ScriptBuilder.Append("// -->\n");
            ScriptBuilder.Append("</SCRIPT>");

            control.Page.ClientScript.RegisterClientScriptBlock(typeof(IpadraoControls), "Redirect", ScriptBuilder.ToString());
        }
    }
    
    public bool VerificaPermissao(int iPermissao)
    {
        XmlDocument objXML = new XmlDocument();


      

        objXML.LoadXml(Session[C_USUARIO_LOGADO_PERFIL_FUNCOES].ToString());



        bool v_retorno = false;
        if (objXML.HasChildNodes)
        {
            v_retorno = (objXML.SelectNodes("/Funcoes/pf[@func='" + iPermissao + "']").Count > 0);
        }

        objXML = null;
        return v_retorno;

    }

      /// <summary>
      /// Sorts table iTable of the DataSet in Session["dsConsulta"] and rebinds dtgTemp; a missing
      /// DataSet or an empty table leaves sort state untouched. The very first call stores the
      /// column with an empty order, which falls into the toggle branch and becomes ASC; the same
      /// column again (compared trimmed, case-insensitively) flips ASC and DESC, and a different
      /// column starts at ASC.
      /// </summary>
      protected void SorteiaGrid(string _strExpressao, DataGrid dtgTemp, int iTable)
    {

        if (Session["dsConsulta"] == null) return;
        if (((DataSet)Session["dsConsulta"]).Tables.Count < 1) return;
        if (((DataSet)Session["dsConsulta"]).Tables[iTable].Rows.Count < 1) return;
        if (Session["SortColumn"] == null)
        {
            Session["SortColumn"] = _strExpressao;
            Session["SortOrder"] = "";
        }
        if (Session["SortColumn"].ToString().ToUpper().Trim() != _strExpressao.ToUpper().Trim())
        {
            Session["SortColumn"] = _strExpressao;
            Session["SortOrder"] = "ASC";
        }
        else
        {
            if (Session["SortOrder"].ToString().ToUpper() == "ASC")
            {
                Session["SortOrder"] = "DESC";
            }
            else
            {
                Session["SortOrder"] = "ASC";
            }
                                    
        }
        DataSet dsTemp = new DataSet();
        DataSet dsTemp2 = (DataSet)Session["dsConsulta"];
        if (dsTemp2.Tables.Count == 0) return;
        DataRow[] drTemp;
        // An empty filter returns all current rows, ordered by for example "Nome DESC".
        drTemp = dsTemp2.Tables[iTable].Select("",Session["SortColumn"].ToString() + " " + Session["SortOrder"].ToString(),System.Data.DataViewRowState.CurrentRows);

        // Rebuilds the DataSet in table order so each table keeps its index: the sorted rows are
        // merged in at iTable and the other tables are copied unchanged.
        for (int i = 0; i <= dsTemp2.Tables.Count - 1; i++)
        {
          if (iTable == i)
          {
            dsTemp.Merge(drTemp);
          }
          else
          {
            dsTemp.Tables.Add(dsTemp2.Tables[i].Copy());
          }
          
        }

        Session["dsConsulta"] = dsTemp;
        dtgTemp.DataSource = ((DataSet)Session["dsConsulta"]).Tables[iTable];
        dtgTemp.DataBind();
   }

    /// <summary>
    /// Same toggling as the other overload, but sorts through dtDados.DefaultView instead of
    /// copying rows, so the table's own row order is kept and the Sort stays set on the caller's
    /// table.
    /// </summary>
    protected void SorteiaGrid(string _strExpressao, DataGrid dtgTemp, DataTable dtDados)
    {

        if (dtDados == null) return;
        if (dtDados.Rows.Count < 1) return;

        if (Session["SortColumn"] == null)
        {
            Session["SortColumn"] = _strExpressao;
            Session["SortOrder"] = "";
        }
        if (Session["SortColumn"].ToString().ToUpper().Trim() != _strExpressao.ToUpper().Trim())
        {
            Session["SortColumn"] = _strExpressao;
            Session["SortOrder"] = "ASC";
        }
        else
        {
            if (Session["SortOrder"].ToString().ToUpper() == "ASC")
            {
                Session["SortOrder"] = "DESC";
            }
            else
            {
                Session["SortOrder"] = "ASC";
            }

        }
       
        dtDados.DefaultView.Sort = Session["SortColumn"].ToString() + " " + Session["SortOrder"].ToString();
        dtgTemp.DataSource = dtDados.DefaultView;
        dtgTemp.DataBind();



    }
    /// <summary>
    /// Defines a CloseWindow function and registers a startup call to it; startup scripts render at
    /// the end of the form, after the block, so the function exists when called. Both overloads use
    /// the same keys under Ipadraopagina, so only the first registration in a request counts.
    /// </summary>
    public static void CloseWindow(Control control)
    {
        StringBuilder ScriptBuilder = new StringBuilder();

        ScriptBuilder.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
        ScriptBuilder.Append("function CloseWindow()");
        ScriptBuilder.Append("{\n");
        ScriptBuilder.Append("\twindow.close();\n");
        ScriptBuilder.Append("}\n");
        ScriptBuilder.Append("</SCRIPT>");

        control.Page.ClientScript.RegisterClientScriptBlock(typeof(Ipadraopagina), "CloseWindow", ScriptBuilder.ToString());
        control.Page.ClientScript.RegisterStartupScript(typeof(Ipadraopagina), "CloseWindowCall", "<script>CloseWindow();</script>");
    }

    /// <summary>
    /// Also sets window.returnValue, which a modal dialog hands back to the page that opened it.
    /// </summary>
    public static void CloseWindow(Control control, string valorRetornado)
    {
        StringBuilder ScriptBuilder = new StringBuilder();

        ScriptBuilder.Append("\n<SCRIPT LANGUAGE='JavaScript'>\n");
        ScriptBuilder.Append("function CloseWindow()");
        ScriptBuilder.Append("{\n");
        ScriptBuilder.Append("\twindow.returnValue='" + valorRetornado + "';\n");
        ScriptBuilder.Append("\twindow.close();\n");
        ScriptBuilder.Append("}\n");
        ScriptBuilder.Append("</SCRIPT>");

        control.Page.ClientScript.RegisterClientScriptBlock(typeof(Ipadraopagina), "CloseWindow", ScriptBuilder.ToString());

        control.Page.ClientScript.RegisterStartupScript(typeof(Ipadraopagina), "CloseWindowCall", "<script>CloseWindow();</script>");
    }

}
