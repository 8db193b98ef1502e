/*
 * On each load the menu control first checks that the session still holds the logged-in login; if
 * not, it sends the user back to the login page. Otherwise it rebuilds the navigation menu with
 * four top-level groups. Group children are added by position, and the planning entry is shown
 * only to two fixed logins.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using lormero.Negocio;

namespace lormero.Paginas
{
	/// <summary>
	///		Summary description for padraoMenu.
	/// </summary>
	public class padraoMenu : IpadraoControls
	{
		protected System.Web.UI.WebControls.Image imgLogo;
		protected System.Web.UI.WebControls.HyperLink Hyperlink2;
		protected System.Web.UI.WebControls.HyperLink Hyperlink1;
		protected System.Web.UI.WebControls.Menu mnuGeral;
		

		#region Métodos de Eventos

		#region Page_Load
		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // A session without the logged-in login means it expired or was abandoned (a new
            // session is never empty: Session_Start stores its title); the user is sent back to
            // login with ErrorNumber=1 so the expiry message shows.
            if ((Session == null) || (Session[C_USUARIO_LOGADO_LOGIN] == null))
            {
                FormsAuthentication.SignOut();

                // Response.Redirect ends the request, so the code below, which reads the login
                // from session, does not run for an expired session. ReturnUrl carries the current
                // address, encoded.
                Response.Redirect(FormsAuthentication.LoginUrl + "?ErrorNumber=1&ReturnUrl=" + Server.UrlEncode(Request.Url.ToString()));
            }

            // Cleared first because the menu is rebuilt on every request, postbacks included, so
            // items are not duplicated.
            mnuGeral.Items.Clear();

            MenuItem oItemAdministrativo = new MenuItem("&nbsp;Administrativo");
            oItemAdministrativo.Selectable = false;
            mnuGeral.Items.Add(oItemAdministrativo);
            // Items[0] to Items[3] follow the order of the Adds, so inserting or moving a
            // top-level group shifts these indexes. Values 1 to 3 repeat in each group and are
            // unique only within it.
            mnuGeral.Items[0].ChildItems.Add(new MenuItem("&nbsp;Usuários", "1", "../images/icon_usuario.gif", "../padraoUsuario.aspx"));
            mnuGeral.Items[0].ChildItems.Add(new MenuItem("&nbsp;Empresa", "2", "../images/icon_pedidos.gif", "../padraoEmpresa.aspx"));
            mnuGeral.Items[0].ChildItems.Add(new MenuItem("&nbsp;Troca de Senha", "3", "../images/icon_seguranca.gif", "../padraotrocasenha.aspx"));

            MenuItem oItemMudancas = new MenuItem("&nbsp;Mudanças");
            oItemMudancas.Selectable = false;
            mnuGeral.Items.Add(oItemMudancas);
            mnuGeral.Items[1].ChildItems.Add(new MenuItem("&nbsp;Solicitação de Mudança", "1", "../images/icon_pedidos.gif", "../padraoSolicitacaoMudanca.aspx"));
            mnuGeral.Items[1].ChildItems.Add(new MenuItem("&nbsp;Efetivação de Mudança", "2", "../images/icon_pedidos.gif", "../padraoEfetivaMudanca.aspx"));
            mnuGeral.Items[1].ChildItems.Add(new MenuItem("&nbsp;Parâmetros de Configuração", "3", "../images/icon_pedidos.gif", "../padraoParametro.aspx"));

            MenuItem oItemPlanejamento = new MenuItem("&nbsp;Planejamento");
            oItemPlanejamento.Selectable = false;
            mnuGeral.Items.Add(oItemPlanejamento);

            // This is an exact, case-sensitive match against two fixed logins; for every other
            // user the Planejamento group is left with no entries.
            if (Session[C_USUARIO_LOGADO_LOGIN].ToString() == "planejamento.um@empresa.example" || Session[C_USUARIO_LOGADO_LOGIN].ToString() == "planejamento.dois@empresa.example")
            {
                mnuGeral.Items[2].ChildItems.Add(new MenuItem("&nbsp;Geração Planejamento", "1", "../images/icon_usuario.gif", "../padraoGeracaoPlanejamento.aspx"));
            }

            MenuItem oItemMarketing = new MenuItem("&nbsp;Marketing");
            oItemMarketing.Selectable = false;
            mnuGeral.Items.Add(oItemMarketing);
            mnuGeral.Items[3].ChildItems.Add(new MenuItem("&nbsp;Geração de mailling", "1", "../images/icon_usuario.gif", "../padraoGeracaoMailling.aspx"));
		}
		#endregion
		#endregion
	}
}
