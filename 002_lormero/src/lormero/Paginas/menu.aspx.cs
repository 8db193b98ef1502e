using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace lormero.Paginas
{
	/// <summary>
	/// Summary description for menu.
	/// </summary>
	public class menu : Ipadraopagina
	{
		protected System.Web.UI.HtmlControls.HtmlForm frmMenu;
		protected System.Web.UI.WebControls.Label lblEmpresa;
		protected System.Web.UI.WebControls.Label lblUsuarioLogado;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // A session without the login (expired, or before login) goes back to the login page.
            if (Session[C_USUARIO_LOGADO_LOGIN] == null)
                Response.Redirect(FormsAuthentication.LoginUrl + "?ErrorNumber=1");
            lblUsuarioLogado.Text = Session[C_USUARIO_LOGADO_LOGIN].ToString();
            // Reset first so each load rebuilds the menu instead of appending to script left from
            // earlier requests.
            Session["Menu"]="";
            string menuAdminSistema=@"itemMenu1.add ( tmp = new MenuItem('Usuários','padraoUsuario.aspx','images/icon_usuario.gif',null));itemMenu1.add ( tmp = new MenuItem('Empresa','padraoEmpresa.aspx','images/icon_pedidos.gif',null));itemMenu1.add ( tmp = new MenuItem('Troca de Senha','padraotrocasenha.aspx','images/icon_seguranca.gif',null));";

            // Session["Menu"] holds client script. itemMenu1 must be declared and filled before
            // the MenuButton that takes it is added to mb.
            Session["Menu"]=Session["Menu"] + @"var itemMenu1 = new Menu();"
                                                        +menuAdminSistema
                                                        +"mb.add( tmp = new MenuButton('Administrativo', itemMenu1 ) );tmp.mnemonic = '';";
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

		}
	}
}
