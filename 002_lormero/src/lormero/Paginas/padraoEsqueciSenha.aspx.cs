using System;
using System.Web.UI.WebControls;
using lormero.Negocio;

namespace lormero.Paginas
{
	/// <summary>
	/// Gera uma nova senha para o usuário informado no login e a envia para o e-mail dele.
	/// </summary>
	public class padraoEsqueciSenha : Ipadraopagina
	{
		protected System.Web.UI.HtmlControls.HtmlForm frmEsqueciSenha;
		protected System.Web.UI.WebControls.Label litMensagem;
		protected System.Web.UI.WebControls.HyperLink lnkLogin;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			string usuario = Request.QueryString["usuario"];
			if (usuario == null || usuario.Trim() == "")
			{
				litMensagem.Text = "Informe o e-mail do usuário.";
				return;
			}

			try
			{
				clsUsuario cls = new clsUsuario();
				cls.Email = usuario.Trim();
				string senha = cls.GeraSenha();
				cls.Senha = senha;
				if (!cls.TrocaSenha(true))
				{
					litMensagem.Text = "Usuário não encontrado / não cadatrado no sistema.";
					return;
				}
				this.EnvioEmail("aviso@empresa.example", "Nova senha de acesso",
					"Sua nova senha de acesso à administração lormero é: " + senha, cls.Email);
				litMensagem.Text = "Uma nova senha foi enviada para " + cls.Email + ".";
			}
			catch (Exception ex)
			{
				litMensagem.Text = ex.Message;
			}
		}

		/// <summary>
		/// A página é aberta antes do login: não valida a sessão.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			if (Context == null)
				base.OnInit(e);
		}
	}
}
