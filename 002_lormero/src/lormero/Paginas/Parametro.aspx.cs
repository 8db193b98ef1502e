/*
 * Edits a single set of parameters: FTP path, user and password for production, test and
 * contingency, and VSS path, user and password for development, test and production. On the first
 * request, Page_Load calls clsParametro.Carregar and copies each property into its control. On
 * confirm, a new clsParametro is filled from the controls by DescarregarControles and saved with
 * Inserir under the logged-in user's code. The control-to-property mapping appears twice, once in
 * each direction, so adding a parameter means changing both places.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace lormero.Paginas
{
	public class padraoParametro : IPadraoPaginaCadastroAdmin
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnValue;
		protected padraoMenu PadraoMenu1;

		protected System.Web.UI.HtmlControls.HtmlTable pnlPesquisa;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// The only plain TextBox among the inputs, so it is read and written through Text, while
		/// the EditBox controls use Value.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCaminhaFtpProducao;
		protected System.Web.UI.WebControls.Label Label2;
		protected lormero.Web.Controls.UI.EditBox txtUsuarioFtpProducao;
		protected System.Web.UI.WebControls.Label Label3;
		protected lormero.Web.Controls.UI.EditBox txtSenhaUsuarioFtpProducao;
		protected System.Web.UI.WebControls.Label Label4;
		protected lormero.Web.Controls.UI.EditBox txtCaminhoFtpTeste;
		protected System.Web.UI.WebControls.Label Label5;
		protected lormero.Web.Controls.UI.EditBox txtUsuarioFtpTeste;
		protected System.Web.UI.WebControls.Label Label6;
		protected lormero.Web.Controls.UI.EditBox txtSenhaUsuarioFtpTeste;
		protected System.Web.UI.WebControls.Label Label7;
		protected lormero.Web.Controls.UI.EditBox txtCaminhoFtpContingencia;
		protected System.Web.UI.WebControls.Label Label8;
		protected lormero.Web.Controls.UI.EditBox txtUsuarioFtpContingencia;
		protected System.Web.UI.WebControls.Label Label9;
		protected lormero.Web.Controls.UI.EditBox txtSenhaUsuarioFtpContingencia;
		protected System.Web.UI.WebControls.Label Label10;
		protected lormero.Web.Controls.UI.EditBox txtCaminhoVssDesenvolvimento;
		protected System.Web.UI.WebControls.Label Label11;
		protected lormero.Web.Controls.UI.EditBox txtUsuarioVssDesenvolvimento;
		protected System.Web.UI.WebControls.Label Label12;
		protected lormero.Web.Controls.UI.EditBox txtSenhaUsuarioVssDesenvolvimento;
		protected System.Web.UI.WebControls.Label Label13;
		protected lormero.Web.Controls.UI.EditBox txtCaminhoVSSTeste;
		protected System.Web.UI.WebControls.Label Label14;
		protected lormero.Web.Controls.UI.EditBox txtUsuarioVSSTeste;
		protected System.Web.UI.WebControls.Label Label15;
		protected lormero.Web.Controls.UI.EditBox txtSenhaUsuarioVSSTeste;
		protected System.Web.UI.WebControls.Label Label16;
		protected lormero.Web.Controls.UI.EditBox txtCaminhoVssProducao;
		protected System.Web.UI.WebControls.Label Label17;
		protected lormero.Web.Controls.UI.EditBox txtUsuarioVssProducao;
		protected System.Web.UI.WebControls.Label Label18;
		protected lormero.Web.Controls.UI.EditBox txtSenhaUsuarioVssProducao;
		
		protected System.Web.UI.WebControls.Label litEdita;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.ImageButton btnConfirmar;
		protected System.Web.UI.WebControls.ImageButton btnCancelar;
		protected System.Web.UI.HtmlControls.HtmlTable pnlGrid;

		/// <summary>
		/// Controls are filled only when the page is not a postback, so the values a user types
		/// survive the postback that saves them.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				try
				{

                    lormero.Negocio.clsParametro cls = new lormero.Negocio.clsParametro();

                    // Carregar must run before the properties are read; the assignments below copy
                    // whatever it loaded.
                    cls.Carregar();

                    // Property names mix styles (for example Caminho_Ftp_Contingencia and
                    // Senha_Usuario_VSS_Teste), so each one must be matched by hand with the same
                    // pairing used in DescarregarControles.
                    this.txtCaminhaFtpProducao.Text = cls.CaminhaFtpProducao;
                    this.txtUsuarioFtpProducao.Value = cls.UsuarioFtpProducao;
                    this.txtSenhaUsuarioFtpProducao.Value = cls.SenhaUsuarioFtpProducao;
                    this.txtCaminhoFtpTeste.Value = cls.CaminhoFtpTeste;
                    this.txtUsuarioFtpContingencia.Value = cls.UsuarioFtpContingencia;
                    this.txtSenhaUsuarioFtpContingencia.Value = cls.SenhaUsuarioFtpContingencia;
                    this.txtCaminhoFtpContingencia.Value = cls.Caminho_Ftp_Contingencia;
                    this.txtUsuarioFtpTeste.Value = cls.UsuarioFtpTeste;
                    this.txtSenhaUsuarioFtpTeste.Value = cls.SenhaUsuarioFtpTeste;
                    this.txtCaminhoVssDesenvolvimento.Value = cls.CaminhoVssDesenvolvimento;
                    this.txtUsuarioVssDesenvolvimento.Value = cls.UsuarioVssDesenvolvimento;
                    this.txtSenhaUsuarioVssDesenvolvimento.Value = cls.SenhaUsuarioVssDesenvolvimento;
                    this.txtCaminhoVSSTeste.Value = cls.CaminhoVSSTeste;
                    this.txtUsuarioVSSTeste.Value = cls.UsuarioVSSTeste;
                    this.txtSenhaUsuarioVSSTeste.Value = cls.Senha_Usuario_VSS_Teste;
                    this.txtCaminhoVssProducao.Value = cls.Caminho_Vss_Producao;
                    this.txtUsuarioVssProducao.Value = cls.Usuario_Vss_Producao;
                    this.txtSenhaUsuarioVssProducao.Value = cls.Senha_Usuario_Vss_Producao;
                    

				}
				catch (Exception ex)
				{
					// Any failure in Carregar or in the copying leaves the remaining controls
					// empty and shows the exception text.
					this.litEdita.Text = ex.Message;
				}
			}
		}

		/// <summary>
		/// Saves the form only when validation passes, using a fresh clsParametro that holds only
		/// the values posted by the form.
		/// </summary>
		private void btnConfirmar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(this.Page.IsValid)
			{
				lormero.Negocio.clsParametro cls = new lormero.Negocio.clsParametro();
				// Called before the try block, so only failures from Inserir are reported through
				// litEdita.
				this.DescarregarControles(cls);

				try
				{
                    // The logged-in user's code comes from the page base class and is passed
                    // together with the parameter values.
                    cls.Inserir(this.CodigoUsuarioLogado);

				}
				catch (Exception ex)
				{
					this.litEdita.Text = ex.Message;
					// Returning here skips the success message, so the user sees either the error
					// or the confirmation, never both.
					return;
				}

				this.ClientMessage(this.btnConfirmar,"Gravação efetuada com sucesso.");
			
			}		
		}

		private void dtgDados_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{

		}

		/// <summary>
		/// Copies every input back onto the clsParametro properties, the reverse of the assignments
		/// in Page_Load.
		/// </summary>
		private void DescarregarControles(lormero.Negocio.clsParametro cls)
		{

            cls.CaminhaFtpProducao = this.txtCaminhaFtpProducao.Text;
            cls.UsuarioFtpProducao = this.txtUsuarioFtpProducao.Value;
            cls.SenhaUsuarioFtpProducao = this.txtSenhaUsuarioFtpProducao.Value;
            cls.Caminho_Ftp_Contingencia = this.txtCaminhoFtpContingencia.Value;
            cls.UsuarioFtpContingencia = this.txtUsuarioFtpContingencia.Value;
            cls.SenhaUsuarioFtpContingencia = this.txtSenhaUsuarioFtpContingencia.Value;
            cls.CaminhoFtpTeste = this.txtCaminhoFtpTeste.Value;
            cls.UsuarioFtpTeste = this.txtUsuarioFtpTeste.Value;
            cls.SenhaUsuarioFtpTeste = this.txtSenhaUsuarioFtpTeste.Value;
            cls.CaminhoVssDesenvolvimento = this.txtCaminhoVssDesenvolvimento.Value;
            cls.UsuarioVssDesenvolvimento = this.txtUsuarioVssDesenvolvimento.Value;
            cls.SenhaUsuarioVssDesenvolvimento = this.txtSenhaUsuarioVssDesenvolvimento.Value;
            cls.CaminhoVSSTeste = this.txtCaminhoVSSTeste.Value;
            cls.UsuarioVSSTeste = this.txtUsuarioVSSTeste.Value;
            cls.Senha_Usuario_VSS_Teste = this.txtSenhaUsuarioVSSTeste.Value;
            cls.Caminho_Vss_Producao = this.txtCaminhoVssProducao.Value;
            cls.Usuario_Vss_Producao = this.txtUsuarioVssProducao.Value;
            cls.Senha_Usuario_Vss_Producao = this.txtSenhaUsuarioVssProducao.Value;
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
			this.btnConfirmar.Click += new System.Web.UI.ImageClickEventHandler(this.btnConfirmar_Click);
			this.btnCancelar.Click += new System.Web.UI.ImageClickEventHandler(this.btnCancelar_Click);
		}
		#endregion

		protected void btnCancelar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Leaves the page without saving; any edits on the form are discarded.
			Response.Redirect("home.aspx");
		}
		
	}
}
