/*
 * Generates planning entries for a supplier and a date range from the options chosen on the page.
 * On the first request, Page_Load fills four combo boxes from one clsPlanejamento instance.
 * RadioButtonList1 selects one of four modes, and the selection handler shows or hides value
 * fields and turns validators on or off to suit the mode. When the confirm button is clicked,
 * btnConfirmar_Click1 checks both dates, then calls GeraCLT, GeraEstagio, GeraTerceiros or
 * ExcluirLancamentos for RadioButtonList1 indexes 0 to 3. The result or error is reported through
 * ClientMessage or litEdita.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using lormero.Web.Controls.UI; // DatePicker
using System.Data.SqlClient;
using lormero.Negocio;

namespace lormero.Paginas
{
	public class padraoGeracaoPlanejamento : IPadraoPaginaCadastroAdmin
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnValue;
		protected padraoMenu PadraoMenu1;

		protected System.Web.UI.HtmlControls.HtmlTable pnlPesquisa;
		protected System.Web.UI.WebControls.Label Label19;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label dtpInicio;
		protected DatePicker dtpEmissaoDePesq;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator5;
		protected System.Web.UI.WebControls.Label DtpTermino;
		protected DatePicker dtpEmissaoAtePesq;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;

		
		protected System.Web.UI.WebControls.Label lblFornecedor;
		protected lormero.Web.Controls.UI.ComboBox cboFornecedor;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
		protected System.Web.UI.WebControls.Label lblCentroCusto;
		protected lormero.Web.Controls.UI.ComboBox cboCentroCusto;
		protected System.Web.UI.WebControls.RequiredFieldValidator reqCentroCusto;
		protected System.Web.UI.WebControls.Label lblTipoDocumento;
		protected lormero.Web.Controls.UI.ComboBox cboTipoDocumentoPesq;
		protected System.Web.UI.WebControls.RequiredFieldValidator reqTipoDocumento;

		protected System.Web.UI.WebControls.Label lblValorBase;
		protected lormero.Web.Controls.UI.EditBox txtValorBase;
		protected System.Web.UI.WebControls.Label lblValorAjudaCusto;
		protected lormero.Web.Controls.UI.EditBox txtValorAjudaCusto;
		
		protected System.Web.UI.WebControls.Label lblValorVR;
		protected lormero.Web.Controls.UI.EditBox txtValorVR;
		
		protected System.Web.UI.WebControls.Label lblContaContabil;
		protected lormero.Web.Controls.UI.ComboBox cboContaContabil;
		
        protected System.Web.UI.WebControls.Label litEdita;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.ImageButton btnConfirmar;
		protected System.Web.UI.WebControls.ImageButton btnCancelar;
		protected System.Web.UI.HtmlControls.HtmlTable pnlGrid;

		/// <summary>
		/// Lists are bound only on the first request, so postbacks keep the user's combo selections
		/// rather than rebinding over them.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				try
				{

                    // One business object serves all four lookups, which run in this order inside
                    // a single try block.
                    lormero.Negocio.clsPlanejamento cls = new lormero.Negocio.clsPlanejamento();

                    this.cboTipoDocumentoPesq.DataSource = cls.PesquisarTipoDocumento();
                    this.cboTipoDocumentoPesq.DataBind();

                    this.cboCentroCusto.DataSource = cls.PesquisarCentroCusto();
                    this.cboCentroCusto.DataBind();

                    this.cboContaContabil.DataSource = cls.PesquisarContaContabil();
                    this.cboContaContabil.DataBind();

                    this.cboFornecedor.DataSource = cls.PesquisarFornecedor();
                    this.cboFornecedor.DataBind();                    

				}
				catch (Exception ex)
				{
					// If any lookup fails, the combos after it stay unbound and the exception text
					// is shown in litEdita.
					this.litEdita.Text = ex.Message;
				}
			}
		}

		private void btnConfirmar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(this.Page.IsValid)
			{
                lormero.Negocio.clsPlanejamento cls = new lormero.Negocio.clsPlanejamento();

				try
				{

				}
				catch (Exception ex)
				{
					this.litEdita.Text = ex.Message;
					return;
				}

				this.ClientMessage(this.btnConfirmar,"Gravação efetuada com sucesso.");
			
			}		
		}

		private void dtgDados_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{

		}


		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches the click handlers before base.OnInit runs, so they are in
		/// place for the postback events of this request.
		/// </summary>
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
			this.btnConfirmar.Click += new System.Web.UI.ImageClickEventHandler(this.btnConfirmar_Click1);
			this.btnCancelar.Click += new System.Web.UI.ImageClickEventHandler(this.btnCancelar_Click);
		}
		#endregion

		protected void btnCancelar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Response.Redirect with only a URL ends the current response, so nothing after it in
			// this request runs.
			Response.Redirect("home.aspx");
		}

		/// <summary>
		/// Sets which fields show for the mode chosen in RadioButtonList1: 0 shows every field, 1
		/// and 2 hide the VR value, and 3 hides every value and lookup except supplier and dates.
		/// </summary>
		protected void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Everything is first reset to visible and the validators re-enabled, so a change from
			// mode 3 back to another mode brings back the fields mode 3 hid.
			lblCentroCusto.Visible = this.cboCentroCusto.Visible = true;
			lblTipoDocumento.Visible = this.cboTipoDocumentoPesq.Visible = true;
			lblValorBase.Visible = txtValorBase.Visible = true;
			lblValorAjudaCusto.Visible = this.txtValorAjudaCusto.Visible = true;
			lblValorVR.Visible = this.txtValorVR.Visible = true; 

			this.txtValorVR.Visible = true;
			this.lblValorVR.Visible = true;

			reqCentroCusto.Enabled = true;
			reqTipoDocumento.Enabled = true;
			
			// Modes 1 and 2 hide the VR value because GeraEstagio and GeraTerceiros take no VR
			// argument.
			if(RadioButtonList1.SelectedIndex == 1)
			{
				this.txtValorVR.Visible = false;
				this.lblValorVR.Visible = false;
			}
			else if(RadioButtonList1.SelectedIndex == 2)
			{
				this.txtValorVR.Visible = false;
				this.lblValorVR.Visible = false;
			}
			else if (RadioButtonList1.SelectedIndex == 3)
			{


				// Mode 3 deletes entries and needs only supplier and dates, so cost centre,
				// document type and the value boxes are hidden.
				lblCentroCusto.Visible = this.cboCentroCusto.Visible = false;
				lblTipoDocumento.Visible = this.cboTipoDocumentoPesq.Visible = false;
				lblValorBase.Visible = txtValorBase.Visible = false;
				lblValorAjudaCusto.Visible = this.txtValorAjudaCusto.Visible = false;
				lblValorVR.Visible = this.txtValorVR.Visible = false; 

				this.txtValorVR.Visible = false;
				this.lblValorVR.Visible = false;

				// Disabled validators are skipped by Page.IsValid, so empty hidden combos do not
				// block a deletion.
				reqCentroCusto.Enabled = false;
				reqTipoDocumento.Enabled = false;
			}

		}

        /// <summary>
        /// Handler that InitializeComponent attaches to btnConfirmar; it does nothing unless page
        /// validation passes.
        /// </summary>
        protected void btnConfirmar_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (this.Page.IsValid)
            {
                // A DatePicker value equal to DateTime.MinValue is treated as no date entered; the
                // start date is checked before the end date, so only one message shows at a time.
                if (dtpEmissaoDePesq.Value == DateTime.MinValue)
                {
                    this.ClientMessage(this.btnConfirmar, "Favor informar a Data inicial.");
                }
                else if (dtpEmissaoAtePesq.Value == DateTime.MinValue)
                {
                    this.ClientMessage(this.btnConfirmar, "Favor informar a Data final.");
                }
                else
                {
                    lormero.Negocio.clsPlanejamento cls = new lormero.Negocio.clsPlanejamento();
                    // The selected index picks the operation; with no selection (index -1) no
                    // branch runs and no message is shown.
                    if (RadioButtonList1.SelectedIndex == 0)
                    {
                        try
                        {
                            // Each combo SelectedValue goes through Convert.ToInt32; an empty or
                            // non-numeric value throws FormatException, which the catch below
                            // reports with the CLT prefix.
                            cls.GeraCLT(dtpEmissaoDePesq.Value, dtpEmissaoAtePesq.Value,
                                     Convert.ToInt32(this.cboFornecedor.SelectedValue), Convert.ToInt32(this.cboCentroCusto.SelectedValue), this.txtValorBase.ValueDecimal, this.txtValorAjudaCusto.ValueDecimal, 
                                        this.txtValorVR.ValueDecimal, Convert.ToInt32(this.cboTipoDocumentoPesq.SelectedValue));

                            // The success message ends with the supplier's display text, not its
                            // numeric value.
                            this.ClientMessage(this.btnConfirmar, "Geração CLT efetuada com sucesso: " + this.cboFornecedor.SelectedItem.Text);
                        }
                        catch (Exception ex)
                        {
                            // On failure the error stays in litEdita on the page; no client
                            // message is sent.
                            this.litEdita.Text = "Falha gerando a previsão CLT: " + ex.Message;
                        }
                    }
                    else if (RadioButtonList1.SelectedIndex == 1)
                    {
                        try
                        {
                            // Same arguments as the CLT call but without the VR value, in the
                            // order start, end, supplier, cost centre, base value, allowance,
                            // document type.
                            cls.GeraEstagio(dtpEmissaoDePesq.Value, dtpEmissaoAtePesq.Value,
                                     Convert.ToInt32(this.cboFornecedor.SelectedValue), Convert.ToInt32(this.cboCentroCusto.SelectedValue), this.txtValorBase.ValueDecimal, 
                                        this.txtValorAjudaCusto.ValueDecimal, Convert.ToInt32(this.cboTipoDocumentoPesq.SelectedValue));

                            this.ClientMessage(this.btnConfirmar, "Geração Estágio efetuada com sucesso: " + this.cboFornecedor.SelectedItem.Text);
                        }
                        catch (Exception ex)
                        {
                            this.litEdita.Text = "Falha gerando a previsão Estágio: " + ex.Message;
                        }
                    }
                    else if (RadioButtonList1.SelectedIndex == 2)
                    {
                        try
                        {
                            cls.GeraTerceiros(dtpEmissaoDePesq.Value, dtpEmissaoAtePesq.Value,
                                     Convert.ToInt32(this.cboFornecedor.SelectedValue), Convert.ToInt32(this.cboCentroCusto.SelectedValue), this.txtValorBase.ValueDecimal, 
                                        this.txtValorAjudaCusto.ValueDecimal, Convert.ToInt32(this.cboTipoDocumentoPesq.SelectedValue));
                            this.ClientMessage(this.btnConfirmar, "Geração Terceirista efetuada com sucesso: " + this.cboFornecedor.SelectedItem.Text);
                        }
                        catch (Exception ex)
                        {
                            this.litEdita.Text = "Falha gerando a previsão Terceiros: " + ex.Message;
                        }
                    }

                    else if (RadioButtonList1.SelectedIndex == 3)
                    {
                        try
                        {
                            // Deletion is filtered by the date range and supplier only, which
                            // matches the fields mode 3 leaves visible.
                            cls.ExcluirLancamentos(dtpEmissaoDePesq.Value, dtpEmissaoAtePesq.Value,
                                        Convert.ToInt32(this.cboFornecedor.SelectedValue));
                                        
                            this.ClientMessage(this.btnConfirmar, "Exclusão dos lançamentos efetuada com sucesso: " + this.cboFornecedor.SelectedItem.Text);
                        }
                        catch (Exception ex)
                        {
                            this.litEdita.Text = "Falha excluindo as previsões: " + ex.Message;
                        }
                    }                    
                }


            }		
        }

	}
}
