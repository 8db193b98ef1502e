/*
 * Admin page for company registrations: a search grid with edit and delete commands, and a confirm
 * button that inserts a company or updates one. An insert writes to the production database, then
 * to the homologation one with the same form values, adds the company to a SharePoint list and
 * e-mails the people involved; each step after production can stop with a message or a warning
 * e-mail. The tipoOperacao value set by the grid's edit command picks the branch, and the hidden
 * hdnValue field carries the company code between requests.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using lormero.Web.Controls.UI;
using System.Net.Mail;
using System.Data.SqlClient;

using System.Collections.Generic;
using System.Security.Authentication;
using System.Security.Principal;
using System.Net;

using Microsoft.SharePoint.Client;

public partial class padraoEmpresa : IPadraoPaginaCadastroAdmin
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hands this page's grid and panels to the inherited fields on every request, before any
        // inherited search or paging code uses them.
        dtgDadosPadrao = dtgDados;
        pnlGridPadrao = pnlGrid;
        pnlPesquisaPadrao = pnlPesquisa;
        pnlCadastroPadrao = pnlCadastro;

        if (!IsPostBack)
        {
            pnlCadastro.Visible = false;

            if (pnlPesquisa.Visible) this.ControlToFocus = this.txtNomePesq;

            if (!IsPostBack)
                PreencherCombo();


        }

    }
    #region btnConfirmar_Click
    protected void btnConfirmar_Click(object sender, ImageClickEventArgs e)
    {
        this.litEdita.Text = String.Empty;
        lormero.Negocio.clsEmpresa cls;
        int retornoProducao;
        Exception ex;
        int retornoHomologacao;
        ClientContext context;
        Microsoft.SharePoint.Client.ListItem oListItemUpdate;

        if (!this.Page.IsValid) return;
        // The folder, also used as database name in DescarregarControles, is the company name
        // without spaces, passed through RetiraEspeciais; it is written into txtPasta before the
        // checks, so a rejected name still shows it.
        txtPasta.ValueString = this.RetiraEspeciais(this.txtNome.ValueString.Replace(" ", ""));


        // Case-insensitive test: "Acme Demo" gives "AcmeDemo", whose upper case contains DEMO, so
        // it is rejected.
        if (txtPasta.ValueString.ToUpper().IndexOf("DEMO") > -1)
        {
            this.litEdita.Text = "Nome da empresa informado resultará no nome de banco de dados contendo o literal 'DEMO' que é restrito a utilização em demonstrações. Favor alterar o nome.";
            return;
        }

        if (txtPasta.ValueString.ToUpper().IndexOf("TESTE") > -1)
        {
            this.litEdita.Text = "Nome da empresa informado resultará no nome de banco de dados contendo o literal 'TESTE' que é restrito. Favor alterar o nome.";
            return;
        }



        cls = new lormero.Negocio.clsEmpresa();

        this.DescarregarControles(cls, true);
        // int.MinValue marks an insert that did not happen; it is compared with the homologation
        // result below.
        retornoProducao = int.MinValue;
        if (this.tipoOperacao == (int)TipoAcao.Incluir)
        {
            try
            {
                // A failed production insert ends the whole operation; nothing else is written.
                retornoProducao = cls.Inserir(this.CodigoUsuarioLogado);
            }
            catch (Exception exc)
            {
                ex = exc;
                this.litEdita.Text = ex.Message;
                return;
            }

            retornoHomologacao = int.MinValue;
            try
            {
                // Reloads the same form values with the homologation IP.
                DescarregarControles(cls, false);
                // If this throws, the production company already exists: the flow goes on, so the
                // list entry is made and the divergence e-mail below reports the missing copy.
                retornoHomologacao = cls.InserirHomologacao(this.CodigoUsuarioLogado);

            }
            catch (Exception exc)
            {
                ex = exc;
                this.litEdita.Text = ex.Message;
            }

          
            if (retornoProducao != int.MinValue)
            {

                #region Incluindo na página do SharePoint
                // The new item only gets a Title; Update queues it and ExecuteQuery sends it in
                // one call, with credentials from the Ipadraopagina settings.
                try
                {
                    //Incluindo..

                    context = new ClientContext(Ipadraopagina.webConfigSharepoint);
                    context.Credentials = new NetworkCredential(Ipadraopagina.webConfigSharepointUsuario,
                                                        Ipadraopagina.webConfigSharepointSenha, "LORMERO");


                    oListItemUpdate = context.Web.Lists.GetByTitle("Empresas").AddItem(new ListItemCreationInformation());
                    oListItemUpdate["Title"] = txtNome.Value;
                    
                    oListItemUpdate.Update();

                    context.ExecuteQuery();
                }
                catch (Exception exc)
                {
                    ex = exc;
                    litEdita.Text = "Falha incluindo empresa na lista de empresas no Sharepoint: " + ex.Message.ToString() ;


                    // On failure a warning goes to operations and the logged-in user's login, and
                    // the method returns, so no divergence check or success e-mail follows.
                    this.EnvioEmail("aviso@empresa.example", "Falha criando nova empresa: " + txtNome.Value + " -- " + ex.Message,
                                     "Problema ao criar empresa", "operacao@empresa.example;" + Session[C_USUARIO_LOGADO_LOGIN].ToString());

                    return;
                }
                #endregion
            }

            // A failed homologation insert leaves int.MinValue, which differs from any production
            // code; two inserts returning different codes, say 57 and 55, also count as a
            // divergence. Either way the method returns before the success e-mail.
            if (retornoProducao != retornoHomologacao)
            {
                this.EnvioEmail("aviso@empresa.example", "Nova empresa criada com divergencia entre a produção e homologação: " + txtNome.Value,
                                  "Problema criando empresa: " + txtPasta.Value, txtImplantador.Value + ";operacao@empresa.example;" + Session[C_USUARIO_LOGADO_LOGIN].ToString());

                return;

            }

            try
            {
                // Recipients are the implementer, operations and the current login, joined with
                // semicolons.
                this.EnvioEmail("aviso@empresa.example", "Nova empresa criada: " + txtNome.Value,
                                "Uma nova empresa foi criada e disponibilizada na e-Gestão: " + txtPasta.Value, txtImplantador.Value + ";operacao@empresa.example;" + Session[C_USUARIO_LOGADO_LOGIN].ToString());

            }
            catch (Exception exc)
            {
                ex = exc;
                this.litEdita.Text = "Falha enviando e-mail de notificação aos envolvidos na criação da empresa: " + txtNome.Value + " - " + ex.Message;
                return;


            }



           

            // Runs the btnIncluir_Click handler with null arguments, then queues the success
            // alert.
            this.btnIncluir_Click(null, null);
            this.ClientMessage(this.btnConfirmar, "Inclusão efetuada com sucesso.");
        }
        else
        {
            try
            {
                // An update touches one record only; homologation, SharePoint and e-mail are left
                // out.
                cls.Alterar(this.CodigoUsuarioLogado);
            }
            catch (Exception exc)
            {
                ex = exc;
                this.litEdita.Text = ex.Message;
                return;
            }

            this.ClientMessage(this.btnConfirmar, "Alteração efetuada com sucesso.");
            // Returns to the search panel with the register and grid panels hidden.
            this.btnCancelar_Click(null, null);
            this.pnlCadastro.Visible = false;
            this.pnlPesquisa.Visible = true;
            this.pnlGrid.Visible = false;
        }


    }
    #endregion

    protected void GeraAquivo()
    {
    }

    #region dgtDados_ItemCommand

    /// <summary>
    /// Cell 0 of the clicked row holds the company code; command names are compared in upper case,
    /// so their case does not matter.
    /// </summary>
    protected void dtgDados_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
    {
        this.litEdita.Text = "";
        this.litPesquisa.Text = "";
        lormero.Negocio.clsEmpresa cls = new lormero.Negocio.clsEmpresa();




        if (e.CommandName.ToUpper() == "EDITAR")
        {
            this.hdnValue.Value = e.Item.Cells[0].Text;

            this.pnlCadastro.Visible = true;
            this.pnlPesquisa.Visible = false;
            this.pnlGrid.Visible = false;

            // Alterar selects the update branch in btnConfirmar_Click, and Incluir the insert.
            this.tipoOperacao = (int)TipoAcao.Alterar;

          

            try
            {
                // Loads the record before the controls are filled; a failure keeps the register
                // panel open with the error.
                cls.Carregar(Convert.ToInt32(this.hdnValue.Value));
            }
            catch (Exception ex)
            {
                this.litEdita.Text = ex.Message;
                return;
            }

            CarregarControles(cls);

            this.ControlToFocus = this.txtNome;
        }
        else if (e.CommandName.ToUpper() == "EXCLUIR")
        {

            try
            {
                // Errors go to litPesquisa because the search panel is the one showing; after a
                // delete the grid reloads page 1 with the current sort.
                cls.Excluir(Convert.ToInt32(e.Item.Cells[0].Text), this.CodigoUsuarioLogado);
            }
            catch (Exception ex)
            {
                this.litPesquisa.Text = ex.Message;
                return;
            }

            this.ClientMessage(this.Page, "Empresa excluído com sucesso.");
            Pesquisar(this.dtgDados.PageSize, 1, this.v_strSortExpression);
        }
    }
    #endregion
    protected override void  OnInit(EventArgs e)
    {
        // InitializeComponent runs before the base OnInit.
        this.InitializeComponent();

        base.OnInit(e);
    }

    #region Web Form Designer generated code
    private void InitializeComponent()
    {
    }
    #endregion

    #region CarregarControles
    /// <summary>
    /// Fills the combos first so the stored codes can be selected in them. Booleans become "1" or
    /// "0" to match the radio list values, and the fields fixed at creation (folder, segment,
    /// model, implementer) are disabled, with the model validator off.
    /// </summary>
    private void CarregarControles(lormero.Negocio.clsEmpresa cls)
    {
        PreencherCombo();

        this.hdnValue.Value = cls.CodigoEmpresaAdmin.ToString();
        txtNome.Value = cls.NomeEmpresa;
        txtPasta.Value = cls.Pasta;
        this.cboEmpresa.SelectedValue = cls.CodigoEmpresaAdminMatriz.ToString();
        this.cboSegmentoEmpresa.SelectedValue = cls.CodigoSegmentoEmpresa.ToString();
        txtNumeroMaximoUsuario.Value = cls.NumeroMaximoUsuario.ToString();
        this.rblAtividade.SelectedValue = cls.Atividade.ToString();
        this.chkBeneficiadora.Checked = Convert.ToBoolean(cls.Beneficiadora);
        this.chkBeneficiada.Checked = Convert.ToBoolean(cls.Beneficiada);




        this.rlstMoeda.SelectedValue = Convert.ToInt32(cls.UtilizaIndexacaoCambial).ToString();
        this.rLstControlaSessao.SelectedValue = Convert.ToInt32(cls.ControlaSessao).ToString();
        this.txtPasta.Enabled = false;
        this.cboSegmentoEmpresaModelo.Enabled = false;
        this.txtImplantador.Enabled = false;
        this.txtImplantador.Enabled = false;
        this.cboSegmentoEmpresa.Enabled = false;
        this.reqEmpresaModelo.Enabled = false;


    }
    #endregion

    /// <summary>
    /// Copies the form into cls. hdnValue holds int.MinValue as text for a new record, as set by
    /// LimparControles. Radio values "1" and "0" become true and false through Convert.ToInt16,
    /// checkboxes become 1 or 0, and both Banco and NomeBanco take the folder. Producao picks the
    /// production or homologation IP, which is why btnConfirmar_Click calls this twice.
    /// </summary>
    protected void DescarregarControles(lormero.Negocio.clsEmpresa cls, bool Producao)
    {
        cls.CodigoEmpresaAdmin = Convert.ToInt32(hdnValue.Value);
        cls.NomeEmpresa = txtNome.Value;
        cls.Banco = txtPasta.Value;
        cls.NomeBanco = txtPasta.Value;
        cls.CodigoSegmentoEmpresa = Convert.ToInt32(cboSegmentoEmpresa.SelectedValue);
        cls.NumeroMaximoUsuario = Convert.ToInt32(txtNumeroMaximoUsuario.Value);
        cls.CodigoEmpresaAdminMatriz =  Convert.ToInt32(cboEmpresa.SelectedValue);

        cls.UtilizaIndexacaoCambial =  Convert.ToBoolean(Convert.ToInt16(this.rlstMoeda.SelectedValue));
        cls.ControlaSessao =  Convert.ToBoolean(Convert.ToInt32(this.rLstControlaSessao.SelectedValue));
        cls.Atividade =  Convert.ToInt32(this.rblAtividade.SelectedValue);
        cls.Beneficiadora = Convert.ToInt32(this.chkBeneficiadora.Checked);
        cls.Beneficiada = Convert.ToInt32(this.chkBeneficiada.Checked);
        cls.CodigoEmpresaModelo = Convert.ToInt32(this.cboSegmentoEmpresaModelo.SelectedValue);

        cls.Implantador = this.txtImplantador.Value;

        // Throws NullReferenceException if the login is no longer in Session.
        cls.UsuarioInclusao = Session[C_USUARIO_LOGADO_LOGIN].ToString();

        if (Producao)
            cls.IPPRoducao = Ipadraopagina.WebConfigIPProducao;
        else
            cls.IPPRoducao = Ipadraopagina.WebConfigIPHomologacao;





    }

    #region Pesquisar
    /// <summary>
    /// Loads dsConsulta filtered by the search name with the given paging and sort, then lets the
    /// base implementation use it; errors go to litPesquisa.
    /// </summary>
    protected override void Pesquisar(int pageSize, int pageNumber, string strSortExpression)
    {
        this.litPesquisa.Text = "";

        try
        {
            lormero.Negocio.clsEmpresa cls = new lormero.Negocio.clsEmpresa();
            this.dsConsulta = cls.Pesquisar(this.txtNomePesq.Value, pageSize, pageNumber, strSortExpression);
            base.Pesquisar(pageSize, pageNumber, strSortExpression);

            this.ControlToFocus = this.txtNomePesq;
        }
        catch (Exception ex)
        {
            this.litPesquisa.Text = ex.Message;
        }

    }
    #endregion

    #region PreencherCombo
    /// <summary>
    /// The same company table feeds both the parent-company and the model combo; segments come from
    /// a separate query.
    /// </summary>
    private void PreencherCombo()
    {


        try
        {
            //Órigem

            lormero.Negocio.clsEmpresa clsOrigem = new lormero.Negocio.clsEmpresa();
            DataTable DTOrigem = clsOrigem.Pesquisar();

            cboEmpresa.DataSource = DTOrigem;
            cboSegmentoEmpresaModelo.DataSource = DTOrigem;

            cboEmpresa.DataBind();
            cboSegmentoEmpresaModelo.DataBind();



            lormero.Negocio.clsSegmentoEmpresa clsSegmentoEmpresa = new lormero.Negocio.clsSegmentoEmpresa();
            this.cboSegmentoEmpresa.DataSource = clsSegmentoEmpresa.Pesquisar();
            cboSegmentoEmpresa.DataBind();
        }
        catch (Exception ex)
        {
            this.litPesquisa.Text = ex.Message;
        }

    }
    #endregion
    #region LimparControles

    /// <summary>
    /// Prepares a blank insert: hdnValue and the combos get int.MinValue as text, the folder is
    /// enabled again and the implementer becomes required, then the combos are refilled.
    /// </summary>
    protected override void LimparControles()
    {
        this.txtNomePesq.Value = string.Empty;
        this.hdnValue.Value = int.MinValue.ToString();
        this.litEdita.Text = "";
        this.litPesquisa.Text = "";
        txtNome.Value = string.Empty;
        txtPasta.Value = string.Empty;
        this.txtPasta.Enabled = true;
        this.txtNumeroMaximoUsuario.ValueInt = int.MinValue;
        this.cboEmpresa.SelectedValue = int.MinValue.ToString();
        this.txtImplantador.Value = string.Empty;
        this.cboSegmentoEmpresaModelo.SelectedValue = int.MinValue.ToString();
        this.txtImplantador.Required = true;  
        this.PreencherCombo();
    }
    #endregion

    /// <summary>
    /// Connects to a fixed site with the credentials stored under UsuarioSharepointContratos and
    /// SenhaUsuarioSharepointContratos, reads the Contratos list's title and every item's id and
    /// title, then adds one item with fixed values.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        var siteUrl = "http://portal.empresa.example:3030/";

        ClientContext context = new ClientContext(siteUrl);
        context.Credentials = new NetworkCredential(_appConfig.GetValue("UsuarioSharepointContratos", typeof(string)).ToString(),
                                            _appConfig.GetValue("SenhaUsuarioSharepointContratos", typeof(string)).ToString(), "LORMERO");

        List CurrentList = context.Web.Lists.GetByTitle("Contratos");

        CamlQuery oCamlQuery = new CamlQuery();
        oCamlQuery.ViewXml = "<View><Query></Query><RowLimit>100</RowLimit></View>";
        Microsoft.SharePoint.Client.ListItemCollection items = CurrentList.GetItems(oCamlQuery);

        // Only the list itself is loaded by this round trip, which makes its Title readable.
        context.Load(CurrentList);
        context.ExecuteQuery();

        Console.Write(CurrentList.Title);


        CamlQuery camlQuery = new CamlQuery();
        // An empty View query returns the list items without a filter.
        camlQuery.ViewXml = "<View/>";
        Microsoft.SharePoint.Client.ListItemCollection listItems = CurrentList.GetItems(camlQuery);

        context.Load(listItems);
        context.ExecuteQuery();

        foreach (Microsoft.SharePoint.Client.ListItem item in listItems)
        {
            Console.WriteLine(item.Id.ToString());
            Console.WriteLine(item["Title"].ToString());
        }


        Microsoft.SharePoint.Client.ListItem oListItemUpdate = context.Web.Lists.GetByTitle("Contratos").AddItem(new ListItemCreationInformation());
        // Fields are set by internal name, where SharePoint writes characters not allowed in names
        // as _xHHHH_ escapes.
        oListItemUpdate["Numero_x0020_Contrato"] = "0000";
        oListItemUpdate["Title"] = "TESTE CONTRATO";
        oListItemUpdate["Empresa"] = "32";
        oListItemUpdate["Ativo"] = true;

        oListItemUpdate["Situa_x00e7__x00e3_o"] = "Pendente";
        oListItemUpdate.Update();

        context.ExecuteQuery();



      
    }
    /// <summary>
    /// Delegates the search button to the base class handler.
    /// </summary>
    protected void btnPesquisar_Click(object sender, ImageClickEventArgs e)
    {
        base.btnPesquisar_Click(sender, e);

    }
}
