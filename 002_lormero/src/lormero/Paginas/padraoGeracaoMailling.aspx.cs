/*
 * Builds a semicolon-separated list of names and e-mails and offers it for download. First load
 * fills the company and segment combos. On confirm it checks the dates for option 3 and asks
 * clsMailling.ConsultaUsuarios for users filtered by the radio choice, segment, company and dates.
 * It writes them to a file named after the session ID in the saida subfolder and shows the
 * download link. The link handler streams that same file back, so both must build the same path
 * and run in the same session.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using lormero.Web.Controls.UI;


namespace lormero.Paginas
{
	/// <summary>
	/// Page padrao para pesquisa.
	/// </summary>
	public class padraoGeracaoMailling : IPadraoPaginaCadastroAdmin
	{

		#region Variáeis

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnValue;
		protected lormero.Paginas.padraoMenu PadraoMenu1;
		protected System.Web.UI.HtmlControls.HtmlTable pnlPesquisa;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label dtpInicio0;
		protected System.Web.UI.WebControls.Label dtpInicio;
		protected lormero.Web.Controls.UI.DatePicker dtpEmissaoDePesq;
		protected System.Web.UI.WebControls.Label DtpTermino;
		protected lormero.Web.Controls.UI.DatePicker dtpEmissaoAtePesq;
		protected System.Web.UI.WebControls.Label lblFornecedor;
		protected lormero.Web.Controls.UI.ComboBox cboSegmentoEmpresa;
		protected System.Web.UI.WebControls.Label lblCentroCusto;
		protected lormero.Web.Controls.UI.ComboBox cboEmpresa;
		protected System.Web.UI.WebControls.LinkButton lBtnEntrada;
		protected System.Web.UI.WebControls.Label litEdita;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.ImageButton btnConfirmar;
		protected System.Web.UI.WebControls.ImageButton btnCancelar;
		protected System.Web.UI.HtmlControls.HtmlTable pnlGrid;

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
			if (!IsPostBack)
			{
				// The combos are bound only on the first load.
				PreencherCombo();
			}
		}
		#endregion


		#region dtgDados_ItemCommand
		/// <summary>
		/// dtgDados_ItemCommand
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void dtgDados_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			
		}
		#endregion

		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: Esta chamada é requerida pelo Designer do ASP.NET.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Método necessário para suporte ao Designer - não modifique 
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{    
            this.btnCancelar.Click += new System.Web.UI.ImageClickEventHandler(this.btnCancelar_Click);
        }
		#endregion

		#region metodos de uso interno
		#region btnCancelar_Click

		/// <summary>
		/// btnCancelar_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnCancelar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Leaves the page without generating anything.
			Response.Redirect("home.aspx");
		}
		#endregion
		#region btnConfirmar_Click1

		/// <summary>
		/// btnConfirmar_Click1
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnConfirmar_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (this.Page.IsValid)
			{

                //=============valida se o perfil for lormero e tiver data de termino
                if (RadioButtonList1.SelectedValue == "3")
                {
                    // Only option 3 requires both dates; DateTime.MinValue is treated as no date
                    // entered, and after ClientMessage the method returns without querying.
                    if (dtpEmissaoDePesq.Value == DateTime.MinValue)
                    {
                        ClientMessage(btnConfirmar, "Favor informar a Data inicial.");
                        return;
                    }
                    if (dtpEmissaoAtePesq.Value == DateTime.MinValue)
                    {
                        ClientMessage(btnConfirmar, "Favor informar a Data final.");
                        return;
                    }								
                }
                //===========================================================

				lormero.Negocio.clsMailling osMailling = new lormero.Negocio.clsMailling();

				try
				{

					AppSettingsReader sAsr = new AppSettingsReader();
					string sCaminhoFisico = sAsr.GetValue("lormero.caminho.fisico", typeof(string)).ToString();

                    // Convert.ToInt32 throws on an empty or non-numeric selection, and the catch
                    // reports it as a generation failure. For other options the dates are passed
                    // as they are, MinValue included.
                    DataTable dtUsuarios = osMailling.ConsultaUsuarios(Convert.ToInt32(RadioButtonList1.SelectedValue.ToString()),
                                                        Convert.ToInt32(cboSegmentoEmpresa.SelectedValue), Convert.ToInt32(cboEmpresa.SelectedValue), dtpEmissaoDePesq.Value, dtpEmissaoAtePesq.Value);              

                    // The saida folder is created on first use under the configured physical path.
                    if (!(System.IO.Directory.Exists(sCaminhoFisico + @"\saida")))
                    {
                        System.IO.Directory.CreateDirectory(sCaminhoFisico + @"\saida");
                    }

                    // Each session writes its own file, so concurrent users keep their own export.
                    string sArquivo = sCaminhoFisico + @"\saida\" + Session.SessionID + "_mailling.csv";
                    // The file name is the session ID plus _mailling.csv, so each session has its
                    // own export. Any earlier export of this session is removed so the file holds
                    // only this run.
                    if (System.IO.File.Exists(sArquivo))
                    {
                        System.IO.File.Delete(sArquivo);
                    }

                    Boolean bGeraCabecalho = true;

                    using (StreamWriter file = new StreamWriter(sArquivo))
                    {
                        // The header comes first; each following line is one user as name;email.
                        if (bGeraCabecalho){ file.WriteLine("nome;email"); bGeraCabecalho = false;}

                        for (int i = 0; i < dtUsuarios.Rows.Count; i++)
                        {
                            // Column 0 (the name) passes through RetiraEspeciais; column 1 (the
                            // e-mail) is written as stored.
                            file.WriteLine(RetiraEspeciais(dtUsuarios.Rows[i][0].ToString()) + ";" + dtUsuarios.Rows[i][1].ToString()); 
                                            
                        }
                    }

					// The download link appears only after the file has been fully written and
					// closed by the using block.
					lBtnEntrada.Visible = true;
				}
				catch(Exception excpt)
				{
					// On failure the link stays hidden and the exception text is shown.
					litEdita.Text = "Falha gerando Mailling: " + excpt.Message;
				}
			}
		}
		#endregion

        #region PreencherCombo
        /// <summary>
        /// PreencherCombo
        /// </summary>
        private void PreencherCombo()
        {
            // If either lookup fails, the remaining binding stops and its message goes to
            // litEdita.
            try
            {
                lormero.Negocio.clsEmpresa osEmpresa = new lormero.Negocio.clsEmpresa();

                cboEmpresa.DataSource = osEmpresa.Pesquisar();
                cboEmpresa.DataBind();

                lormero.Negocio.clsSegmentoEmpresa osSegmentoEmpresa = new lormero.Negocio.clsSegmentoEmpresa();

                cboSegmentoEmpresa.DataSource = osSegmentoEmpresa.Pesquisar();
                cboSegmentoEmpresa.DataBind();

            }
            catch (Exception err)
            {
                litEdita.Text = err.Message;
            }
        }
        #endregion

		#region lBtnEntrada_Click
		/// <summary>
		/// lBtnEntrada_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void lBtnEntrada_Click(object sender, System.EventArgs e)
		{
			AppSettingsReader sAsr = new AppSettingsReader();
			// The folder and file name must match what btnConfirmar_Click1 wrote; a missing file
			// makes file.Length throw FileNotFoundException.
			string sCaminhoFisico = sAsr.GetValue("lormero.caminho.fisico", typeof(string)).ToString() + "\\saida\\";

			FileInfo file = new FileInfo(sCaminhoFisico + Session.SessionID + "_mailling.csv"); 

			Response.Clear(); 
			// The download is always named mailling.csv, whatever the file is called on the
			// server.
			Response.AddHeader("Content-Disposition", "attachment;filename=mailling.csv");
			Response.AddHeader("Content-Length", file.Length.ToString()); 
			Response.ContentType = "application/octet-stream"; 
			Response.WriteFile(file.FullName); 
			Response.Flush(); 
			// Ends the request so that no page markup follows the file.
			Response.End();
		}
		#endregion
		#endregion

	}
}
