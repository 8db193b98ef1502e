using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;

namespace lormero
{
	/// <summary>
	/// Descrição resumida de Global.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Global()
		{
			InitializeComponent();
		}	
		
		protected void Application_Start(Object sender, EventArgs e)
		{

		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{
            // Runs once for each new session, so every session starts with the same title.
            Session["Title"] = "Loja Exemplo";
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Session_End is raised only for in-process session state and without a request, so calls
		/// that need the current request can throw. The empty catch keeps those errors from
		/// escaping.
		/// </summary>
		protected void Session_End(Object sender, EventArgs e)
		{
            try
            {
                FormsAuthentication.SignOut();
                Session.Abandon();
                Session.RemoveAll();
            }
            catch
            {
                
            }
		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
			
		#region Código gerado pelo Designer de Componentes
		/// <summary>
		/// Método necessário para suporte ao Designer - não modifique 
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{    
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
