using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace lormero.Paginas
{
    /// <summary>
    /// Classe para tratar o cadastro de solicitações de mudança
    /// </summary>
    public class padraoSolicitacaoMudanca : IPadraoPaginaCadastroAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        /// <summary>
        /// Holds the code of the record being edited, taken from the first cell of the grid row; it
        /// is also the attachment prefix during editing.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnValue;
        protected padraoMenu PadraoMenu1;
        protected System.Web.UI.HtmlControls.HtmlTable pnlPesquisa;
        protected System.Web.UI.WebControls.Label Label31;
        protected lormero.Web.Controls.UI.EditBox txtCodigoMudancaPesq;
        protected System.Web.UI.WebControls.Label Label32;
        protected lormero.Web.Controls.UI.EditBox txtCodigoSolicitacaoPesq;
        protected System.Web.UI.WebControls.Label Label33;
        protected lormero.Web.Controls.UI.EditBox txtEmpresaPesq;
        protected System.Web.UI.WebControls.Label Label34;
        protected lormero.Web.Controls.UI.ComboBox cboSegmentoPesq;
        protected System.Web.UI.WebControls.Label Label36;
        protected lormero.Web.Controls.UI.ComboBox cboStatusPesq0;
        protected System.Web.UI.WebControls.Label Label37;
        protected lormero.Web.Controls.UI.ComboBox cboResponsavelPesq;
        protected System.Web.UI.WebControls.Label Label38;
        protected lormero.Web.Controls.UI.ComboBox cboAprovadorPesq;
        protected System.Web.UI.WebControls.Label litPesquisa;
        protected System.Web.UI.WebControls.ImageButton btnPesquisar;
        protected System.Web.UI.WebControls.ImageButton btnIncluir;
        protected System.Web.UI.HtmlControls.HtmlTable pnlCadastro;
        protected System.Web.UI.WebControls.Label Label20;
        /// <summary>
        /// Code of the change request; it is converted by descarregarcontroles and validated
        /// explicitly before saving.
        /// </summary>
        protected lormero.Web.Controls.UI.EditBox txtIdMudanca;
        protected System.Web.UI.WebControls.Label Label35;
        protected lormero.Web.Controls.UI.ComboBox cboStatusSolicitacao;
        protected System.Web.UI.WebControls.Label Label39;
        protected lormero.Web.Controls.UI.EditBox txtTituloEmailClientes;
        protected System.Web.UI.WebControls.Label Label24;
        protected lormero.Web.Controls.UI.EditBox txtdescricaomudanca;
        protected System.Web.UI.WebControls.CheckBox chkAvisaCliente;
        protected System.Web.UI.WebControls.Label Tipo;
        protected System.Web.UI.WebControls.RadioButtonList rblTipoMudancao;
        protected System.Web.UI.WebControls.Label Tipo0;
        protected System.Web.UI.WebControls.CheckBox chkInclusaoClasse;
        protected System.Web.UI.WebControls.CheckBox chkInclusaoPagina;
        protected System.Web.UI.WebControls.CheckBox chkInclusaoColuna;
        protected System.Web.UI.WebControls.CheckBox chkinclusaoTabela;
        protected System.Web.UI.WebControls.CheckBox chkinclusaoProcedure;
        protected System.Web.UI.WebControls.Label Label30;
        protected lormero.Web.Controls.UI.EditBox txtInformacaoInterna;
        protected System.Web.UI.WebControls.Label Label21;
        protected lormero.Web.Controls.UI.EditBox txtIdSolicitacaoPrincipal;
        protected System.Web.UI.WebControls.Label Label22;
        protected lormero.Web.Controls.UI.ComboBox cboStatus;
        protected System.Web.UI.WebControls.Label Label23;
        protected lormero.Web.Controls.UI.ComboBox cboEmpresa;
        protected System.Web.UI.WebControls.Label Label40;
        protected lormero.Web.Controls.UI.EditBox txtCodigoChamado;
        protected System.Web.UI.WebControls.Button btnSeleciona;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        /// <summary>
        /// The right box holds the chosen tickets, whose values are sent as Chamados on confirm;
        /// the left box offers tickets found by btnSeleciona.
        /// </summary>
        protected lormero.Web.Controls.UI.DualListBox dlbChamados;
        protected System.Web.UI.WebControls.Label Label27;
        protected System.Web.UI.WebControls.LinkButton lbtnArquivo;
        protected System.Web.UI.WebControls.FileUpload FileArquivo;
        protected System.Web.UI.WebControls.ImageButton btnEditarArquivo;
        protected System.Web.UI.WebControls.ImageButton btnExcluirArquivo;
        protected System.Web.UI.WebControls.Image Image1;
        protected System.Web.UI.WebControls.Label Label28;
        protected lormero.Web.Controls.UI.ComboBox cboResponsavel;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected System.Web.UI.WebControls.Label Label29;
        protected lormero.Web.Controls.UI.ComboBox cboAprovador;
        protected System.Web.UI.WebControls.Label Label26;
        protected lormero.Web.Controls.UI.ComboBox cboSegmento;
        protected System.Web.UI.WebControls.Button btnSelecionatodos;
        protected System.Web.UI.WebControls.Button btnDesmarcarTodos;
        protected System.Web.UI.WebControls.Label Label25;
        /// <summary>
        /// Companies of the selected segment; at least one must be checked to save, and rebinding
        /// it clears the checks.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBoxList chkEmpresaAtualizacao;
        /// <summary>
        /// Receives the error and status messages of the form view.
        /// </summary>
        protected System.Web.UI.WebControls.Label litEdita;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.CustomValidator csvGeral;
        protected System.Web.UI.WebControls.ImageButton btnConfirmar;
        protected System.Web.UI.WebControls.ImageButton btnCancelar;
        protected System.Web.UI.HtmlControls.HtmlTable pnlGrid;
        
        /// <summary>
        /// evento de carregar uma página
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, so the lists bound here are kept across postbacks
            // and selections are not lost.
            if (!this.IsPostBack)
            {
                lormero.Negocio.clsSolicitacaoMudanca clsChamado = new lormero.Negocio.clsSolicitacaoMudanca();
                // Carregar() is called again for each combo, and each result is indexed by a
                // TabelasConsulta member; the CONSULTA_USUARIO table feeds the four user combos.
                cboStatus.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_STATUS)];
                cboStatus.DataBind();

                cboEmpresa.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_CLIENTES)];
                cboEmpresa.DataBind();

                cboSegmento.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_SEGMENTO)];
                cboSegmento.DataBind();

                cboResponsavel.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_USUARIO)];
                cboResponsavel.DataBind();

                cboAprovador.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_USUARIO)];
                cboAprovador.DataBind();

                cboResponsavelPesq.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_USUARIO)];
                cboResponsavelPesq.DataBind();

                cboAprovadorPesq.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_USUARIO)];
                cboAprovadorPesq.DataBind();

                cboSegmentoPesq.DataSource = clsChamado.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_SEGMENTO)];
                cboSegmentoPesq.DataBind();


                // int.MinValue is passed as the segment before any is chosen, the same value
                // btnSeleciona passes for an empty filter.
                int segmento = int.MinValue;
                
                chkEmpresaAtualizacao.DataSource = clsChamado.PesquisarSegmento(segmento);
                chkEmpresaAtualizacao.DataBind();

                chkEmpresaAtualizacao.Visible = true;
            }
        }

        private void btnConfirmar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Goes back to the search view without saving anything.
            pnlCadastro.Visible = false;
            pnlGrid.Visible = pnlPesquisa.Visible = true;
        }

        private void dtgDados_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {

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
        /// Method required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Switches to inclusion: tipoOperacao makes the attachment use the session ID as prefix
        /// and makes confirm call Inserir. LimparControles resets only the attachment controls, so
        /// other fields keep their values. The segment handler is called directly to rebind the
        /// company checklist for the currently selected segment. This handler also runs after a
        /// successful insert, reopening the form for another one.
        /// </summary>
        protected void btnIncluir_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            tipoOperacao = (int)TipoAcao.Incluir;
            pnlCadastro.Visible = true;
            pnlGrid.Visible = pnlPesquisa.Visible = false;
            LimparControles();
            cboSegmento_SelectedIndexChanged(null, null);
        }


        /// <summary>
        /// Also called after a successful change, where it sets pnlGrid back to visible after
        /// btnConfirmar_Click1 hid it.
        /// </summary>
        protected void btnCancelar_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            pnlCadastro.Visible = false;
            pnlGrid.Visible = pnlPesquisa.Visible = true;
        }

        protected void btnEditarArqImagem_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
        }

        protected void btnExcluirArqImagem_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
        }

        /// <summary>
        /// Rebinds only the status combo, from a new business object.
        /// </summary>
        private void carregaCombos()
        {
            lormero.Negocio.clsSolicitacaoMudanca cls = new lormero.Negocio.clsSolicitacaoMudanca();
            cboStatus.DataSource = cls.Carregar().Tables[(int)(lormero.Negocio.clsSolicitacaoMudanca.TabelasConsulta.CONSULTA_STATUS)];
            cboStatus.DataBind();
        }

        protected void btnEditarArquivo_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                // An empty file name means nothing was chosen in FileArquivo, and the handler
                // returns after a client message without touching the disk.
                if (FileArquivo.FileName.ToString().Trim() == "")
                {
                    ClientMessage(btnEditarArquivo, "Nenhum arquivo selecionado.");
                    return;
                }

                string arquivo = "";
                string login = "";

                string ArquivoAtual = "";

                System.Configuration.AppSettingsReader oAppConfig = new System.Configuration.AppSettingsReader();
                // Physical folder, the configured path plus \script\; the trailing separator
                // matters to CaminhoNaPasta.
                string caminho = oAppConfig.GetValue("lormero.caminho.fisico", typeof(string)).ToString() + @"\script\";

                if (FileArquivo.FileName.ToString().Trim() != "")
                {
                    // The prefix keeps attachments apart: while including there is no record code
                    // yet, so the session ID is used and btnConfirmar_Click1 renames the file
                    // after insert.
                    if (tipoOperacao == (int)TipoAcao.Incluir)
                        login = Session.SessionID;
                    else
                        login = hdnValue.Value;

                    // Example: editing record 42 and uploading "alter.sql" stores "42_alter.sql",
                    // while the link shows only "alter.sql".
                    arquivo = login + "_" + FileArquivo.FileName.ToString().Trim();

                    litEdita.Visible = false;
                    litEdita.Text = "";

                    // Creates the script folder on first use so SaveAs does not fail on a missing
                    // directory.
                    if (!System.IO.Directory.Exists(caminho))
                    {
                        System.IO.Directory.CreateDirectory(caminho);
                    }

                    if (System.IO.File.Exists(caminho + ArquivoAtual))
                    {
                        System.IO.File.Delete(caminho + ArquivoAtual);
                    }


                    // CaminhoNaPasta throws ArgumentException when the name resolves outside the
                    // folder; the catch below shows it in litEdita.
                    FileArquivo.SaveAs(CaminhoNaPasta(caminho, arquivo));

                    // The link keeps the bare file name; every later step adds the prefix again
                    // from it.
                    lbtnArquivo.Text = FileArquivo.FileName.ToString().Trim();
                    // Swaps the buttons so only one attachment is held at a time, until it is
                    // removed.
                    btnEditarArquivo.Visible = false;
                    btnExcluirArquivo.Visible = true;

                }
            }
            catch (Exception ex)
            {
                litEdita.Visible = true;
                litEdita.Text = "Problema gravando arquivos: " + ex.Message;
            }
        }
        /// <summary>
        /// Removes the attachment by rebuilding its stored name from the same prefix rule and the
        /// link text. A missing file is not an error; the controls are reset either way.
        /// </summary>
        protected void btnExcluirArquivo_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            try
            {
                string arquivo = "";
                System.Configuration.AppSettingsReader oAppConfig = new System.Configuration.AppSettingsReader();
                string caminho = oAppConfig.GetValue("lormero.caminho.fisico", typeof(string)).ToString() + @"\script\";

                if (tipoOperacao == (int)TipoAcao.Incluir)
                    arquivo = Session.SessionID + "_" + lbtnArquivo.Text;
                else
                    arquivo = hdnValue.Value + "_" + lbtnArquivo.Text;

                string caminhoArquivo = CaminhoNaPasta(caminho, arquivo);
                if (System.IO.File.Exists(caminhoArquivo))
                {
                    System.IO.File.Delete(caminhoArquivo);
                }
                lbtnArquivo.Text = "";
                btnEditarArquivo.Visible = true;
                btnExcluirArquivo.Visible = false;
                Image1.Visible = false;
            }
            catch (Exception ex)
            {
                litEdita.Visible = true;
                litEdita.Text = "Problema excluindo anexo: " + ex.Message;
            }
        }

        /// <summary>
        /// Resolves both the folder and the combined path to full paths and accepts the file only
        /// if the result still starts with the folder, ignoring case. Example: folder
        /// "C:\app\script\" with "..\web.config" gives "C:\app\web.config", which does not start
        /// with the folder, so it throws. A rooted name makes Path.Combine return that name alone,
        /// and it fails the same check.
        /// </summary>
        private static string CaminhoNaPasta(string pasta, string arquivo)
        {
            string pastaCompleta = System.IO.Path.GetFullPath(pasta);
            string caminhoCompleto = System.IO.Path.GetFullPath(System.IO.Path.Combine(pastaCompleta, arquivo));
            if (!caminhoCompleto.StartsWith(pastaCompleta, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Nome de arquivo inválido.");
            return caminhoCompleto;
        }

        protected void lbtnArquivo_Click(object sender, System.EventArgs e)
        {

            string arquivo = "";
            // Rebuilds the stored name with the same prefix rule as upload and removal.
            if (tipoOperacao == (int)TipoAcao.Incluir)
                arquivo = Session.SessionID + "_" + lbtnArquivo.Text;
            else
                arquivo = hdnValue.Value + "_" + lbtnArquivo.Text;
            // Only the relative folder is sent to the download page, as its complemento parameter.
            string caminho = @"\script\";
            DownloadFileOpen(this, caminho, arquivo);
        }

        public static void DownloadFileOpen(Control control, string strComplemento, string strArquivo)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Both values are URL-encoded, so spaces or ampersands in the file name survive the
            // query string.
            sb.Append("window.open('" + Ipadraopagina.webConfigApplicationPath + "/padraoDownloadArquivo.aspx?complemento=" + control.Page.Server.UrlEncode(strComplemento) + "&arquivo=" + control.Page.Server.UrlEncode(strArquivo) + "', '_top', 'status:no');\n");

            // The fixed key lets ScriptManager register this script once per control type and
            // request; true makes it add the script tags.
            ScriptManager.RegisterStartupScript(control, control.GetType(), "DownLoadFileOpen", sb.ToString(), true);
        }

        /// <summary>
        /// Loads tickets into the left box, filtered by the chosen status and company. Conversion
        /// errors, such as non-numeric text in txtCodigoChamado, are caught and shown in litEdita.
        /// </summary>
        protected void btnSeleciona_Click(object sender, EventArgs e)
        {
            csvGeral.ErrorMessage = "";

            try
            {
                lormero.Negocio.clsSolicitacaoMudanca cls = new lormero.Negocio.clsSolicitacaoMudanca();

                // int.MinValue marks a filter left empty.
                int CodigoStatus = int.MinValue;
                int nCodigoEmpresa = int.MinValue;
                int nCodigoChamado = int.MinValue;

                if (txtCodigoChamado.Text != "")
                    nCodigoChamado = Convert.ToInt32(txtCodigoChamado.Value);

                // Index 0 is treated as no choice, so the first combo item never filters.
                if (cboStatus.SelectedIndex > 0)
                    CodigoStatus = Convert.ToInt32(cboStatus.SelectedValue);

                if (cboEmpresa.SelectedIndex > 0)
                    nCodigoEmpresa = Convert.ToInt32(cboEmpresa.SelectedValue);

                // The left box gets the tickets of the chosen status and company; with no right
                // source the tickets already chosen stay in the right box.
                dlbChamados.LeftBoxItems.Clear();
                dlbChamados.DataSourceLeft = cls.PesquisarChamados(CodigoStatus, nCodigoEmpresa);
                dlbChamados.DataSourceRight = null;
                dlbChamados.DataBind();
                // Tickets already in the right box are not offered again.
                foreach (ListItem item in dlbChamados.RightBoxItems)
                    dlbChamados.LeftBoxItems.Remove(dlbChamados.LeftBoxItems.FindByValue(item.Value));

            }
            catch (Exception ex)
            {
                this.litEdita.Text = ex.Message;
            }
        }

        /// <summary>
        /// Rebinds the company checklist to the selected segment. Other code calls it directly with
        /// null arguments. Rebinding drops all checks, so callers that need checks set them
        /// afterwards, as CarregarControles does. An empty or non-numeric value makes
        /// Convert.ToInt32 throw; the message goes to litEdita and the checklist keeps its previous
        /// items.
        /// </summary>
        protected void cboSegmento_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                lormero.Negocio.clsSolicitacaoMudanca cls = new lormero.Negocio.clsSolicitacaoMudanca();
                // The int.MaxValue start is overwritten on the next line.
                int segId = int.MaxValue;
                segId = Convert.ToInt32(cboSegmento.SelectedValue);

                chkEmpresaAtualizacao.DataSource = cls.PesquisarSegmento(segId);
                chkEmpresaAtualizacao.DataBind();
                chkEmpresaAtualizacao.Visible = true;
            }
            catch (Exception ex)
            {
                this.litEdita.Text = ex.Message;
            }
        }

        /// <summary>
        /// Checks every company currently listed; btnDesmarcarTodos_Click below clears them the
        /// same way.
        /// </summary>
        protected void btnSelecionatodos_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkEmpresaAtualizacao.Items.Count; i++)
            {
                chkEmpresaAtualizacao.Items[i].Selected = true;
            }
        }
        protected void btnDesmarcarTodos_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chkEmpresaAtualizacao.Items.Count; i++)
            {
                chkEmpresaAtualizacao.Items[i].Selected = false;
            }
        }

        protected void LimparControles()
        {
            lbtnArquivo.Text = "";
            Image1.Visible = false;
            btnExcluirArquivo.Visible = false;
            btnEditarArquivo.Visible = true;
        }

        /// <summary>
        /// Saves the form in a fixed order: page validity, txtIdMudanca, ticket and company lists,
        /// the one-company rule, copying the fields, then Inserir or Alterar. Any failure stops
        /// before saving and leaves a message in litEdita.
        /// </summary>
        protected void btnConfirmar_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (this.Page.IsValid == false)
                return;

            // The EditBoxes join the page's validators only when they render, after this handler,
            // so the required code that descarregarcontroles converts is checked here.
            txtIdMudanca.Validate();
            if (!txtIdMudanca.IsValid)
            {
                this.litEdita.Text = txtIdMudanca.ErrorMessage;
                return;
            }

            this.litEdita.Text = "";

            lormero.Negocio.clsSolicitacaoMudanca clsSolicitacaoMudanca = new lormero.Negocio.clsSolicitacaoMudanca();

            if (this.dlbChamados.RightBoxItems.Count > 0)
            {
                for (int i = 0; i <= dlbChamados.RightBoxItems.Count - 1; i++)
                {
                    // Ticket values are passed as the text held in the right box.
                    clsSolicitacaoMudanca.Chamados.Add(dlbChamados.RightBoxItems[i].Value);
                }
            }

            if (chkEmpresaAtualizacao.Items.Count > 0)
            {
                for (int i = 0; i <= chkEmpresaAtualizacao.Items.Count - 1; i++)
                {
                    if (chkEmpresaAtualizacao.Items[i].Selected)
                        clsSolicitacaoMudanca.Empresas.Add(chkEmpresaAtualizacao.Items[i].Value);
                }
            }

            // Saving needs at least one checked company; the form stays open with the message.
            if (clsSolicitacaoMudanca.Empresas.Count == 0)
            {
                this.litEdita.Text = "Favor informar ao menos uma empresa para atualização.";
                return;

            }


            // Copying runs only after the lists pass, so conversion errors in descarregarcontroles
            // surface as exceptions outside the try blocks below.
            descarregarcontroles(clsSolicitacaoMudanca);

            if (tipoOperacao == (int)TipoAcao.Incluir)
            {
                try
                {
                    clsSolicitacaoMudanca.Inserir(CodigoUsuarioLogado);

                    // The script saved under the session prefix takes the request's code, the
                    // prefix that editing, download and removal read.
                    if (lbtnArquivo.Text != "")
                    {
                        string caminho = new System.Configuration.AppSettingsReader().GetValue("lormero.caminho.fisico", typeof(string)).ToString() + @"\script\";
                        // If the move fails, Inserir has already run; the message is shown and the
                        // method returns before btnIncluir_Click, so the form stays as it was.
                        System.IO.File.Move(CaminhoNaPasta(caminho, Session.SessionID + "_" + lbtnArquivo.Text), CaminhoNaPasta(caminho, clsSolicitacaoMudanca.Codigo + "_" + lbtnArquivo.Text));
                    }
                }
                catch (Exception ex)
                {
                    this.litEdita.Text = ex.Message; return;
                }
                btnIncluir_Click(null, null);
            }
            else if (tipoOperacao == (int)TipoAcao.Alterar)
            {
                try
                {
                    // No rename is needed here, because while editing the file already carries
                    // hdnValue as its prefix.
                    clsSolicitacaoMudanca.Alterar(CodigoUsuarioLogado);
                }
                catch (Exception ex)
                {
                    this.litEdita.Text = ex.Message; return;
                }

                // The message is registered before the panels switch, and the search view is shown
                // afterwards.
                ClientMessage(btnConfirmar, "Alteração efetuada com sucesso.");
                pnlCadastro.Visible = false;
                pnlPesquisa.Visible = true;
                pnlGrid.Visible = false;

                btnCancelar_Click(null, null);
            }
        }

        /// <summary>
        /// Copies the form into cls. txtIdMudanca is read without the thousands separators its
        /// onblur adds; the status, type, responsible and approver values must hold integer text,
        /// because Convert.ToInt32 throws FormatException on empty text.
        /// </summary>
        private void descarregarcontroles(lormero.Negocio.clsSolicitacaoMudanca cls)
        {
            // CodigoUsuario is set from the session login here and again at the end with the same
            // value.
            cls.CodigoUsuario = System.Convert.ToInt32(Session[C_USUARIO_LOGADO]);
            cls.Codigo = System.Convert.ToInt32(txtIdMudanca.Value);
            cls.CodigoStatusMudanca = System.Convert.ToInt32(cboStatusSolicitacao.SelectedValue);
            cls.TituloEmail = txtTituloEmailClientes.Text;
            cls.DescricaoMudanca = txtdescricaomudanca.Text;
            cls.CodigoAvisaCliente = chkAvisaCliente.Checked;

            cls.TipoMudanca = System.Convert.ToInt32(rblTipoMudancao.SelectedValue);
            cls.ObjetoClasse = chkInclusaoClasse.Checked;
            cls.ObjetoColuna = chkInclusaoColuna.Checked;
            cls.ObjetoPagina = chkInclusaoPagina.Checked;
            cls.ObjetoProcedure = chkinclusaoProcedure.Checked;
            cls.ObjetoTabela = chkinclusaoTabela.Checked;

            cls.InformacaoInterna = txtInformacaoInterna.Text;
            // Read through ValueInt rather than Convert, unlike the other codes.
            cls.CodigoBug = this.txtIdSolicitacaoPrincipal.ValueInt;
            // Stores the bare file name, without the prefix used on disk.
            cls.DescricaoArquivoScript = lbtnArquivo.Text;

            cls.CodigoResponsavel = System.Convert.ToInt32(cboResponsavel.SelectedValue);
            cls.CodigoAprovador = System.Convert.ToInt32(cboAprovador.SelectedValue);

            cls.CodigoUsuario = System.Convert.ToInt32(Session[C_USUARIO_LOGADO]);

        }

        /// <summary>
        /// Handles grid commands whose source is an ImageButton, matched by its type name. Only the
        /// "EDITAR" command, compared in upper case, does anything. It switches to the form and to
        /// change mode before loading, so if Carregar throws, the form shows the message without
        /// filled fields.
        /// </summary>
        protected virtual void dtgDadosPadrao_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            if (e.CommandSource.ToString() == "System.Web.UI.WebControls.ImageButton")
            {
                this.litEdita.Text = "";
                this.litPesquisa.Text = "";

                lormero.Negocio.clsSolicitacaoMudanca cls = new lormero.Negocio.clsSolicitacaoMudanca();

                if (((ImageButton)e.CommandSource).CommandName.ToUpper() == "EDITAR")
                {
                    // The first grid column must hold the record code; it becomes both the key to
                    // load and the attachment prefix.
                    hdnValue.Value = e.Item.Cells[0].Text;
                    pnlCadastro.Visible = true;
                    pnlPesquisa.Visible = false;
                    pnlGrid.Visible = false;
                    tipoOperacao = (int)TipoAcao.Alterar;
                    try
                    {
                        cls.Carregar(Convert.ToInt32(hdnValue.Value));
                    }
                    catch (Exception ex)
                    {
                        this.litEdita.Text = ex.Message; return;
                    }

                    CarregarControles(cls);
                }
            }
        }

        /// <summary>
        /// Rows are requested pageSize per page, as the grid pages them. Every search combo must
        /// hold integer text for Convert.ToInt32.
        /// </summary>
        protected override void Pesquisar(int pageSize, int pageNumber, string strSortExpression)
        {
            litPesquisa.Text = "";

            try
            {
                lormero.Negocio.clsSolicitacaoMudanca banco = new lormero.Negocio.clsSolicitacaoMudanca();


                // Codes come from the text boxes' Value and the company from plain text.
                // dsConsulta is assigned first, then base.Pesquisar is called with the same paging
                // arguments.
                dsConsulta = banco.PesquisarSolicitacao(this.txtCodigoMudancaPesq.Value, txtCodigoSolicitacaoPesq.Value, txtEmpresaPesq.Text, Convert.ToInt32(cboSegmentoPesq.SelectedValue), Convert.ToInt32(cboStatusPesq0.SelectedValue), Convert.ToInt32(cboAprovadorPesq.SelectedValue), Convert.ToInt32(cboResponsavelPesq.SelectedValue), pageSize, pageNumber, strSortExpression);
                base.Pesquisar(pageSize, pageNumber, strSortExpression);

                // Focus returns to the first search field after a search that did not fail.
                ControlToFocus = txtCodigoMudancaPesq;
            }
            catch (Exception ex)
            {
                litPesquisa.Text = ex.Message;
            }
        }

        /// <summary>
        /// Fills the form from a loaded record. Setting SelectedValue on a list control throws
        /// ArgumentOutOfRangeException when the value is not among its items, so each stored
        /// status, type, responsible and approver must exist in the bound lists.
        /// </summary>
        protected virtual void CarregarControles(lormero.Negocio.clsSolicitacaoMudanca obj)
        {
            lormero.Negocio.clsSolicitacaoMudanca cls = (lormero.Negocio.clsSolicitacaoMudanca)obj;
            txtIdMudanca.Text = cls.Codigo.ToString();
            cboStatusSolicitacao.SelectedValue = cls.CodigoStatusMudanca.ToString();
            txtTituloEmailClientes.Text = cls.TituloEmail.ToString();
            txtdescricaomudanca.Text = cls.DescricaoMudanca.ToString();
            chkAvisaCliente.Checked = cls.CodigoAvisaCliente;

            rblTipoMudancao.SelectedValue = cls.TipoMudanca.ToString();

            chkInclusaoClasse.Checked = cls.ObjetoClasse;
            chkInclusaoPagina.Checked = cls.ObjetoPagina;
            chkInclusaoColuna.Checked = cls.ObjetoColuna;
            chkinclusaoTabela.Checked = cls.ObjetoTabela;
            chkinclusaoProcedure.Checked = cls.ObjetoProcedure;
            txtInformacaoInterna.Text = cls.InformacaoInterna.ToString();
            this.txtIdSolicitacaoPrincipal.ValueInt = cls.CodigoBug;
            // The record's tickets are bound to both boxes.
            dlbChamados.DataSourceLeft = cls.CodigoChamado;
            dlbChamados.DataSourceRight = cls.CodigoChamado;
            dlbChamados.DataBind();
            dlbChamados.Visible = true;
            lbtnArquivo.Text = cls.DescricaoArquivoScript.ToString();
            cboResponsavel.SelectedValue = cls.CodigoResponsavel.ToString();
            cboAprovador.SelectedValue = cls.CodigoAprovador.ToString();
            // The segment combo is not set from the record, so the checklist is rebound for
            // whichever segment is currently selected.
            cboSegmento_SelectedIndexChanged(null, null);
            chkEmpresaAtualizacao.Visible = true;

            // Checks every listed company whose value equals a cd_empresa_admin of the record,
            // comparing as integers and stopping at the first match. Example: rows 3 and 7 with
            // items 1 to 9 check items 3 and 7. Companies not in the current segment's list stay
            // unchecked.
            for (int i = 0; i < cls.CodigoEmpresa.Rows.Count; i++)
            {
                for (int j = 0; j < chkEmpresaAtualizacao.Items.Count; j++)
                {
                    if (System.Convert.ToInt32(chkEmpresaAtualizacao.Items[j].Value) == System.Convert.ToInt32(cls.CodigoEmpresa.Rows[i]["cd_empresa_admin"]))
                    {
                        chkEmpresaAtualizacao.Items[j].Selected = true;
                        break;
                    }
                }
            }
        }
    }
}
