using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace lormero.Paginas
{
	/// <summary>
	/// Página principal para consultas
	/// </summary>
	public class Home : Ipadraopagina
	{
		#region Variáveis

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected lormero.Paginas.padraoMenu PadraoMenu1;
		#endregion

		#region Métodos de eventos

		#region Page_Load
		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// Método suportado para o Designer - não modificar
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: Esta chamada é requerida pelo Designer ASP.NET.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so designer wiring exists before base
			// initialisation.
			base.OnInit(e);
		}
		
		/// <summary>
		/// É preciso para o suporte do Designer - não modificar
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion
	}
}
