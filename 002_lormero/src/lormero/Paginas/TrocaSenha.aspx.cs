/*
 * Changes the logged-in user's password. The query-string flag obrigatorio controls the page: "S"
 * hides the menu and cancel button, and on success sends the user to Principal.aspx. Any other
 * value requires a permission check first. The current and new passwords go to
 * clsUsuario.TrocaSenha together with the login and user code held in session, and the result
 * decides whether a success message or an invalid-password message is shown.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using lormero.Negocio;

namespace lormero.Paginas
{
	public class padraoTrocaSenha : Ipadraopagina
	{
		protected System.Web.UI.HtmlControls.HtmlForm frmUsuario;
		protected padraoMenu PadraoMenu1;
        
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSenhaAtual;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNovaSenha;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtConfirma;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.ImageButton btnConfirmar;
		protected System.Web.UI.WebControls.ImageButton btnCancelar;
		protected System.Web.UI.WebControls.Label litTroca;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// With no obrigatorio parameter, neither branch runs, so the menu, the cancel button
			// and the permission check are left as they are.
			if(Request.QueryString["obrigatorio"]!=null)
			{
				if(Request.QueryString["obrigatorio"]=="S")
				{	
					PadraoMenu1.Visible=false;
					btnCancelar.Visible=false;
				}
				else
				{
					// Verifica se tem permissão ao menu
					if (!VerificaPermissao(152))
					{
						Response.Redirect("home.aspx");
					}
				}
			}

			// Focus is set on the current-password box only on the first request; on postbacks the
			// confirm handler decides where focus goes.
			if(!IsPostBack)
				ControlToFocus = txtSenhaAtual;
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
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
			this.btnConfirmar.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtnConfirmar_Click);
			this.btnCancelar.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtnCancelar_Click);
		}
		#endregion

		private void imgbtnCancelar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("home.aspx");	
		}

		private void imgbtnConfirmar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			bool bOk = false;

			if(IsValid)
			{
				try
				{
                    clsUsuario cls = new clsUsuario();
					cls.SenhaAdministrador = txtNovaSenha.Text;
					cls.SenhaAdministradorAntiga = txtSenhaAtual.Text;
					// Both session values are read with ToString, so a missing entry throws here
					// and is reported by the catch below like any other failure.
					cls.Email = Session[C_USUARIO_LOGADO_LOGIN].ToString();
					cls.CodigoUsuario = Convert.ToInt32(Session[C_USUARIO_LOGADO].ToString());
					// A false result without an exception means the current password was rejected,
					// which the else branch below reports.
					bOk = cls.TrocaSenha(false);
				}
				catch (Exception ex)
				{
					this.litTroca.Text = ex.Message;
					ControlToFocus = txtSenhaAtual;
					return;
				}	
		
				// Only the forced flow ("S") redirects after success; every other case stays on
				// the page and shows a client message.
				if(bOk)
				{
					if(Request.QueryString["obrigatorio"]!=null)
					{
						if(Request.QueryString["obrigatorio"]=="S")
						{	
							RedirectMsg(btnConfirmar, "Principal.aspx","Senha alterada com sucesso.");
						}
						else
						{
							ClientMessage(btnConfirmar, "Senha alterada com sucesso.");
						}
					}
					else
					{
						ClientMessage(btnConfirmar, "Senha alterada com sucesso.");
					}
					this.litTroca.Text = "";
				}
				else 
				{
					this.litTroca.Text = "Senha atual informanda não é válida.";
					ControlToFocus = txtSenhaAtual;
				}
			}	
		}
	}
}
