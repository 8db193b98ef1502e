/*
 * Serves the login form. On first load it does one of three things: it ends the current session
 * when FecharSessao=S, shows the expired-session notice when ErrorNumber=1, or registers a focus
 * script that fills in the e-mail from the lormero_usuario cookie. On confirm it resets the
 * session keys and asks lormero.Negocio.clsUsuario.Login for a result row. It maps that row's
 * cd_retorno to a message. On success it stores the user code and login in session, issues an
 * encrypted forms-authentication cookie and redirects to Home.aspx.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace lormero.Paginas
{
	/// <summary>
	/// Formulário de Login
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		/// <summary>
		/// Session key names. The confirm handler first stores a placeholder of a fixed type under
		/// each key, then replaces the user code and login after a successful login.
		/// </summary>
		private const string C_USUARIO_LOGADO = "v_sessao_usuario_logado";
		private const string C_USUARIO_LOGADO_NOME = "v_sessao_usuario_logado_nome";
		private const string C_USUARIO_LOGADO_LOGIN = "v_sessao_usuario_logado_login";
		private const string C_USUARIO_LOGADO_PERFIL = "v_sessao_usuario_logado_perfil";
		private const string C_USUARIO_LOGADO_CODIGO_EXECUTIVO_CONTA = "v_sessao_usuario_logado_codigo_executivo_conta";
		private const string C_USUARIO_LOGADO_COMISSAO_EXECUTIVO_CONTA = "v_sessao_usuario_logado_comissao_executivo_conta";
		private const string C_USUARIO_LOGADO_PERFIL_FUNCOES = "v_sessao_usuario_logado_perfil_funcoes";

		protected System.Web.UI.HtmlControls.HtmlForm frmLOGIN;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtUsuario;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfvLOGIN;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtSenha;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfvSENHA;
		protected System.Web.UI.WebControls.ImageButton btnConfirmar;
		protected System.Web.UI.WebControls.ImageButton btnEsqueciSenha;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.Label litLogin;

		#region Métodos de Eventos

		#region Page_Load
		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request runs this; postbacks leave the fields and messages to the
			// click handlers.
			if (!IsPostBack)
			{
				// Returning false from a client onClick cancels the postback, so
				// btnEsqueciSenha_Click runs only when the page's VerificaEmail script lets the
				// click through.
				btnEsqueciSenha.Attributes.Add("onClick", "javascript:return VerificaEmail();");

				// Logout needs both the FecharSessao value and a live logged-in session; without
				// the session the request falls to the else branch as a normal visit. A
				// FecharSessao value other than S does nothing, not even set focus.
				if (Request.QueryString["FecharSessao"] != null && Session[C_USUARIO_LOGADO] != null)
				{
					if (Request.QueryString["FecharSessao"].ToString() == "S")
					{
						// Limpa a Sessão
						Response.Cookies[System.Web.Security.FormsAuthentication.FormsCookieName].Expires = DateTime.Now.AddHours(-1);
						// With the past Expires set just above, SignOut drops the authentication
						// cookie; Session.Abandon then discards the session values when the
						// request ends.
						System.Web.Security.FormsAuthentication.SignOut();
						Session.Abandon();

						// The script runs after the page loads and focuses the element whose id is
						// appended; ClientID is used because the rendered id can differ from the
						// server ID.
						System.Text.StringBuilder sScript = new System.Text.StringBuilder();
						sScript.Append("<script language='Javascript'> ");
						sScript.Append("var o = document.getElementById('");

						// The lormero_usuario cookie remembers the last e-mail for a month; when
						// present the e-mail is prefilled and focus goes to the password box
						// instead.
						if (Request.Cookies["lormero_usuario"] == null)
						{
							sScript.Append(txtUsuario.ClientID);
						}
						else
						{
							txtUsuario.Text = Request.Cookies["lormero_usuario"].Value;
							sScript.Append(txtSenha.ClientID);
						}
						sScript.Append("')\n");
						sScript.Append("if (o != null) o.focus();");
						sScript.Append("</script>");

						this.Page.ClientScript.RegisterStartupScript(typeof(Login), "FirstControlToFocus", sScript.ToString());
					}
				}
				else
				{
					if (Request.QueryString["ErrorNumber"] != null)
					{
						// Convert.ToInt16 throws FormatException on a non-numeric ErrorNumber;
						// numbers other than 1 show no message and set no focus.
						if (Convert.ToInt16(Request.QueryString["ErrorNumber"]) == 1)
						{
							// Sign-out errors are ignored so the expiry message is still shown.
							try
							{
								System.Web.Security.FormsAuthentication.SignOut();
								Session.Abandon();
							}
							catch
							{
							}

							litLogin.Text = "Sessão do usuário expirou. Efetue o login novamente.";
						}
					}
					else
					{
						System.Text.StringBuilder sScript = new System.Text.StringBuilder();
						sScript.Append("<script language='Javascript'> ");
						sScript.Append("var o = document.getElementById('");

						if (Request.Cookies["lormero_usuario"] == null)
						{
							sScript.Append(txtUsuario.ClientID);
						}
						else
						{
							txtUsuario.Text = Request.Cookies["lormero_usuario"].Value;
							sScript.Append(txtSenha.ClientID);
						}
						sScript.Append("')\n");
						sScript.Append("if (o != null) o.focus();");
						sScript.Append("</script>");

						this.Page.ClientScript.RegisterStartupScript(typeof(Login), "FirstControlToFocus", sScript.ToString());
					}
				}
			}
		}
		#endregion

		#region btnConfirmar_Click
		/// <summary>
		/// btnConfirmar_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnConfirmar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// IsValid reflects the page validators, so empty fields stop here and their messages
			// go to the summary.
			if (IsValid)
			{
				// Quando iniciar nova sessão deixar mais um cookie para ficar o login do usuário já informado
				HttpCookie cookie = new HttpCookie("lormero_usuario", txtUsuario.Text);
				// The e-mail cookie is written before the credentials are checked, so even a
				// failed attempt is remembered for a month and filled in on the next visit.
				cookie.Expires = DateTime.Now.AddMonths(1);
				Response.Cookies.Add(cookie);

				// 1000 minutes; the ticket below lasts Timeout - 1 = 999 minutes from issue.
				Session.Contents.Timeout = 1000;

				// Limpa as variáveis e a autenticação
				Session[C_USUARIO_LOGADO] = String.Empty;
				// These placeholders stay if the login fails: the strings stay empty, the profile
				// stays Int32.MinValue, and the executive code and commission stay as the text of
				// their MinValue.
				Session[C_USUARIO_LOGADO_NOME] = String.Empty;
				Session[C_USUARIO_LOGADO_PERFIL] = Int32.MinValue;
				Session[C_USUARIO_LOGADO_PERFIL_FUNCOES] = String.Empty;
				Session[C_USUARIO_LOGADO_LOGIN] = String.Empty;
				Session[C_USUARIO_LOGADO_CODIGO_EXECUTIVO_CONTA] = Int32.MinValue.ToString();
				Session[C_USUARIO_LOGADO_COMISSAO_EXECUTIVO_CONTA] = Decimal.MinValue.ToString();

				// Entrar na página Home
                lormero.Negocio.clsUsuario oUsuario = new lormero.Negocio.clsUsuario();
                oUsuario.Email = txtUsuario.Text;
                oUsuario.SenhaAdministrador = txtSenha.Text;

				// Controle para senha expirada
				bool bSenhaExpirada = false;

				// Controle para Login OK
				bool bLoginOK = false;

				try
				{
					DataSet dsLOGIN = oUsuario.Login();
					// With no table, no message is shown and there is no redirect; the first row
					// of the first table carries the outcome.
					if (dsLOGIN.Tables.Count > 0)
					{
						// cd_retorno 1 means an unknown user, 2 a wrong password, 3 a user already
						// in the system or a locked session, 4 a locked login, and 0 signs the
						// user in. Any other code gives no message and no redirect.
						if (Convert.ToInt16(dsLOGIN.Tables[0].Rows[0]["cd_retorno"]) == 1)
						{
							litLogin.Text = "Usuário não encontrado / não cadatrado no sistema.";
						}
						else if (Convert.ToInt16(dsLOGIN.Tables[0].Rows[0]["cd_retorno"]) == 2)
						{
							litLogin.Text = "Senha informada incorreta.";

							// ind_bloqueado = 1 means this wrong password locked the user, so that
							// notice is appended.
							if (Convert.ToInt16(dsLOGIN.Tables[0].Rows[0]["ind_bloqueado"]) == 1)
							{
								litLogin.Text += " Usuário foi bloquado por informar senha inválida.";
							}
						}
						else if (Convert.ToInt16(dsLOGIN.Tables[0].Rows[0]["cd_retorno"]) == 3)
						{
							litLogin.Text = "Usuário já está utilizando o sistema ou sessão está bloqueada";
						}
						else if (Convert.ToInt16(dsLOGIN.Tables[0].Rows[0]["cd_retorno"]) == 4)
						{
							litLogin.Text = "Login do usuário bloquado por tentativas inválidas.";
						}
						else if (Convert.ToInt16(dsLOGIN.Tables[0].Rows[0]["cd_retorno"]) == 0)
						{							
							Session[C_USUARIO_LOGADO] = Convert.ToInt32(dsLOGIN.Tables[0].Rows[0]["cd_usuario_admin"]);
							Session[C_USUARIO_LOGADO_LOGIN] = txtUsuario.Text;

							// The ticket user data is the code and login joined by a pipe; for
							// example, code 42 gives "42|" followed by the typed e-mail.
							string strData = dsLOGIN.Tables[0].Rows[0]["cd_usuario_admin"].ToString() + "|" + txtUsuario.Text;
							FormsAuthenticationTicket fat = new FormsAuthenticationTicket(1, txtUsuario.Text, DateTime.Now, DateTime.Now.AddMinutes(Session.Timeout - 1), false, strData);

						    String sAuthenticationTicket = FormsAuthentication.Encrypt(fat);
						    // The cookie has no Expires, so the browser keeps it only for its own
						    // session; the ticket's 999-minute expiry still applies inside it.
						    HttpCookie oCookie = new HttpCookie(FormsAuthentication.FormsCookieName, sAuthenticationTicket);

						    Response.Cookies.Add(oCookie);
                          
							bLoginOK = true;
						}
					}
				}
				catch(Exception ex)
				{
					// A failure in the business call or in reading the row shows the exception
					// text instead of a result message.
					litLogin.Text = ex.Message;
				}

				// The redirects sit outside the try so that the abort Response.Redirect raises to
				// end the request is not caught and shown as a message.
				if (bSenhaExpirada)
				{
					Response.Redirect("padraoTrocaSenha.aspx?obrigatorio=S");
				}
				else if (bLoginOK)
				{
					Response.Redirect("Home.aspx");
				}
			}
		}
		#endregion

		#region btnEsqueciSenha_Click
		/// <summary>
		/// btnEsqueciSenha_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnEsqueciSenha_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Server.Transfer runs the reset page within this request without changing the browser
			// URL; the typed login is URL-encoded into its query string.
			Server.Transfer("padraoEsqueciSenha.aspx?usuario=" + Server.UrlEncode(txtUsuario.Text));
		}
		#endregion
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// Método suportado para o Designer - não modificar
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Handlers are attached before base.OnInit so that clicks raised later in the postback
			// reach them.
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Liga os eventos dos botões
		/// </summary>
		private void InitializeComponent()
		{
			this.btnConfirmar.Click += new System.Web.UI.ImageClickEventHandler(this.btnConfirmar_Click);
			this.btnEsqueciSenha.Click += new System.Web.UI.ImageClickEventHandler(this.btnEsqueciSenha_Click);
		}
		#endregion
	}
}
