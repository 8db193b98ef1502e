/*
 * Holds one change request and the data linked to it, with a property for each column and two
 * database reads. Carregar runs the selection procedure for a request code and copies the first
 * row of the first result table into the fields, turning NULL into int.MinValue, string.Empty or
 * false. It keeps the second and third result tables as the call and company lists. Pesquisar
 * returns the first table of a separate procedure, called with a request code and origin and
 * destination codes. Both methods pass their arguments through MinValueToNull and use the main
 * connection string from clsBase.
 */
using System;
using System.Web;
using System.Data;
using System.Collections;
using lormero.AcessoDados;

namespace lormero.Negocio
{
    public class clsEfetivaMudanca : clsBase
    {
        /// <summary>
        /// Stored procedure names passed to SqlHelper as command text. In this class only the
        /// efetiva_mudanca and solicitacao_mudanca selection procedures are called.
        /// </summary>
        const string c_pr_carregar = "pr_combo_seleciona";
        const string c_pr_seleciona = "pr_chamados_seleciona";
        const string c_pr_efetiva_mudanca_seleciona = "pr_efetiva_mudanca_seleciona";
        const string c_pr_solicitacao_mudanca_inclui = "pr_solicitacao_mudanca_inclui";
        const string c_pr_solicitacao_mudanca_altera = "pr_solicitacao_mudanca_altera";
        const string c_pr_solicitacao_mudanca_seleciona = "pr_solicitacao_mudanca_seleciona";
        const string c_pr_solicitacao_mudanca_seleciona_paginada = "pr_solicitacao_mudanca_seleciona_paginado";

        #region variaveis
        /// <summary>
        /// The status, type, bug and admin user codes that Carregar fills hold int.MinValue when
        /// the column is NULL, the same sentinel MinValueToNull turns back into NULL.
        /// </summary>
        int v_cd_solicitacao_mudanca;
        int v_ind_status_mudanca;
        /// <summary>
        /// Carregar reads neither of these user codes, so on a new object they stay at 0, not
        /// int.MinValue, unless they are assigned.
        /// </summary>
        int v_cd_usuario_alteracao;
        int v_cd_usuario_inclusao;

        string v_ds_titulo_email;
        string v_ds_solicitacao_mudanca;
        /// <summary>
        /// Flags come out false both for a stored false and for NULL, so the two cannot be told
        /// apart after loading.
        /// </summary>
        bool v_ind_fg_avisa_cliente;
        int v_ind_tipo_solicitacao_mudanca;
        bool v_fg_objeto_classe;
        bool v_fg_objeto_pagina;
        bool v_fg_objeto_coluna;
        bool v_fg_objeto_tabela;
        bool v_fg_objeto_procedure;
        string v_ds_infornacao_interna;
        int v_cd_bug_id;
        string v_ds_arquivo_script;

        int v_cd_usuario_admin_responsavel;
        int v_cd_usuario_admin_aprovador;
        /// <summary>
        /// Carregar does not read these dates, so they keep the last assigned value, or
        /// DateTime.MinValue on a new object.
        /// </summary>
        DateTime v_dt_alteracao;
        DateTime v_dt_inclusao;

        /// <summary>
        /// Set by Carregar from the second and third result tables, but only when those tables have
        /// rows. Otherwise the previous reference stays, which is null on a new object.
        /// </summary>
        DataTable v_chamados;
        DataTable v_empresas;

        /// <summary>
        /// Exposed through CodigoBugs. This is a separate field from v_cd_bug_id, which Carregar
        /// fills and CodigoBug exposes.
        /// </summary>
        int v_bg_id;
        /// <summary>
        /// Backs CodigoSolicitacaoMudanca. The request code loaded by Carregar is kept in
        /// v_cd_solicitacao_mudanca and read through Codigo.
        /// </summary>
        int v_cd_solicitacao_mudanca_empresa;
        int v_cd_empresa_admin;
        #endregion

        public ArrayList FoundItems
        {
            get { return foundItems; }
            set { foundItems = value; }
        }

        private ArrayList v_arr_solicitacao = new ArrayList();
        System.IO.StreamWriter logFile = null;

        private ArrayList foundItems = new ArrayList();

        private ArrayList v_arr_empresas = new ArrayList();
        public ArrayList Empresas
        {
            get { return v_arr_empresas; }
            set { v_arr_empresas = value; }
        }

        public ArrayList Solicitacao
        {
            get { return v_arr_solicitacao; }
            set { v_arr_solicitacao = value; }
        }

        /// <summary>
        /// Despite the name, this returns the whole company table that Carregar takes from the
        /// third result set, or null if none has been loaded.
        /// </summary>
        public DataTable CodigoEmpresa
        {
            get { return this.v_empresas; }
            set { this.v_empresas = value; }
        }

        /// <summary>
        /// Likewise returns the call table from the second result set, not a single code.
        /// </summary>
        public DataTable CodigoChamado
        {
            get { return this.v_chamados; }
            set { this.v_chamados = value; }
        }

        public int CodigoEmpresaAdmin
        {
            get { return this.v_cd_empresa_admin; }
            set { this.v_cd_empresa_admin = value; }
        }

        /// <summary>
        /// Reads and writes v_cd_solicitacao_mudanca_empresa, not the request code that Carregar
        /// sets.
        /// </summary>
        public int CodigoSolicitacaoMudanca
        {
            get { return this.v_cd_solicitacao_mudanca_empresa; }
            set { this.v_cd_solicitacao_mudanca_empresa = value; }
        }

        /// <summary>
        /// Paired with v_bg_id. Carregar never sets it, so it is 0 on a new object until it is
        /// assigned.
        /// </summary>
        public int CodigoBugs
        {
            get { return this.v_bg_id; }
            set { this.v_bg_id = value; }
        }

        public clsEfetivaMudanca()
        {
            v_arr_solicitacao = new ArrayList();
        }
        
        /// <summary>
        /// Carregar sets this to its argument, not to a value read from the result.
        /// </summary>
        public int Codigo
        {
            get { return this.v_cd_solicitacao_mudanca; }
            set { this.v_cd_solicitacao_mudanca = value; }
        }

        public int CodigoStatusMudanca
        {
            get { return this.v_ind_status_mudanca; }
            set { this.v_ind_status_mudanca = value; }
        }

        public int CodigoAlteracao
        {
            get { return this.v_cd_usuario_alteracao; }
            set { this.v_cd_usuario_alteracao = value; }
        }

        public int CodigoInclusao
        {
            get { return this.v_cd_usuario_inclusao; }
            set { this.v_cd_usuario_inclusao = value; }
        }

        public string TituloEmail
        {
            get { return this.v_ds_titulo_email; }
            set { this.v_ds_titulo_email = value; }
        }

        public bool CodigoAvisaCliente
        {
            get { return this.v_ind_fg_avisa_cliente; }
            set { this.v_ind_fg_avisa_cliente = value; }
        }

        public string DescricaoMudanca
        {
            get { return this.v_ds_solicitacao_mudanca; }
            set { this.v_ds_solicitacao_mudanca = value; }
        }

        public int TipoMudanca
        {
            get { return this.v_ind_tipo_solicitacao_mudanca; }
            set { this.v_ind_tipo_solicitacao_mudanca = value; }
        }

        public bool ObjetoClasse
        {
            get { return this.v_fg_objeto_classe; }
            set { this.v_fg_objeto_classe = value; }
        }

        public bool ObjetoPagina
        {
            get { return this.v_fg_objeto_pagina; }
            set { this.v_fg_objeto_pagina = value; }
        }

        public bool ObjetoColuna
        {
            get { return this.v_fg_objeto_coluna; }
            set { this.v_fg_objeto_coluna = value; }
        }

        public bool ObjetoTabela
        {
            get { return this.v_fg_objeto_tabela; }
            set { this.v_fg_objeto_tabela = value; }
        }

        public bool ObjetoProcedure
        {
            get { return this.v_fg_objeto_procedure; }
            set { this.v_fg_objeto_procedure = value; }
        }

        public string InformacaoInterna
        {
            get { return this.v_ds_infornacao_interna; }
            set { this.v_ds_infornacao_interna = value; }
        }

        public int CodigoBug
        {
            get { return this.v_cd_bug_id; }
            set { this.v_cd_bug_id = value; }
        }

        public string DescricaoArquivoScript
        {
            get { return this.v_ds_arquivo_script; }
            set { this.v_ds_arquivo_script = value; }
        }

        public int CodigoResponsavel
        {
            get { return this.v_cd_usuario_admin_responsavel; }
            set { this.v_cd_usuario_admin_responsavel = value; }
        }

        public int CodigoAprovador
        {
            get { return this.v_cd_usuario_admin_aprovador; }
            set { this.v_cd_usuario_admin_aprovador = value; }
        }

        public DateTime DataAlteracao
        {
            get { return this.v_dt_alteracao; }
            set { this.v_dt_alteracao = value; }
        }

        public DateTime DataInclusao
        {
            get { return this.v_dt_inclusao; }
            set { this.v_dt_inclusao = value; }
        }

        /// <summary>
        /// Each argument equal to int.MinValue is sent as NULL, so Pesquisar(5, int.MinValue, 7)
        /// calls the procedure with 5, NULL and 7. Only the first result table is returned.
        /// </summary>
        public DataTable Pesquisar(int solicitacao, int origem, int destino)
        {
            string v_cmdtext = c_pr_efetiva_mudanca_seleciona;
            return SqlHelper.ExecuteDataset(v_connectionstring, v_cmdtext, MinValueToNull(new object[] { solicitacao, origem, destino })).Tables[0];          
        }

        /// <summary>
        /// Expects the procedure to return at least three tables and at least one row in the first.
        /// Rows[0], Tables[1] and Tables[2] are read without checks, so the indexers throw
        /// otherwise.
        /// </summary>
        public virtual void Carregar(int codigoSolicitacao)
        {
            string v_cmdtext = c_pr_solicitacao_mudanca_seleciona;
            DataSet v_ds;

            v_ds = SqlHelper.ExecuteDataset(v_connectionstring, v_cmdtext, MinValueToNull(new object[] { codigoSolicitacao }));

            this.v_cd_solicitacao_mudanca = codigoSolicitacao;
            // A NULL ind_status_mudanca leaves CodigoStatusMudanca at int.MinValue, which
            // MinValueToNull would send back as NULL on a later save.
            this.v_ind_status_mudanca = v_ds.Tables[0].Rows[0]["ind_status_mudanca"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["ind_status_mudanca"]);            
            // NULL text becomes string.Empty, which MinValueToNull also turns back into NULL.
            this.v_ds_titulo_email = v_ds.Tables[0].Rows[0]["ds_titulo_email"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_titulo_email"].ToString();
            this.v_ds_solicitacao_mudanca = v_ds.Tables[0].Rows[0]["ds_solicitacao_mudanca"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_solicitacao_mudanca"].ToString();
            // The && short-circuits on DBNull, so Convert.ToBoolean only sees non-null values, and
            // NULL yields false.
            this.v_ind_fg_avisa_cliente = v_ds.Tables[0].Rows[0]["ind_fg_avisa_cliente"] != Convert.DBNull && Convert.ToBoolean(v_ds.Tables[0].Rows[0]["ind_fg_avisa_cliente"]);
            this.v_ind_tipo_solicitacao_mudanca = v_ds.Tables[0].Rows[0]["ind_tipo_solicitacao_mudanca"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["ind_tipo_solicitacao_mudanca"]);
            this.v_fg_objeto_classe = v_ds.Tables[0].Rows[0]["fg_objeto_classe"] != Convert.DBNull && Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_objeto_classe"]);
            this.v_fg_objeto_pagina = v_ds.Tables[0].Rows[0]["fg_objeto_pagina"] != Convert.DBNull && Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_objeto_pagina"]);
            this.v_fg_objeto_coluna = v_ds.Tables[0].Rows[0]["fg_objeto_coluna"] != Convert.DBNull && Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_objeto_coluna"]);
            this.v_fg_objeto_tabela = v_ds.Tables[0].Rows[0]["fg_objeto_tabela"] != Convert.DBNull && Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_objeto_tabela"]);
            this.v_fg_objeto_procedure = v_ds.Tables[0].Rows[0]["fg_objeto_procedure"] != Convert.DBNull && Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_objeto_procedure"]);
            // Columns are looked up by exact name, so ds_infornacao_interna and the others must
            // match the procedure's result columns as spelled here.
            this.v_ds_infornacao_interna = v_ds.Tables[0].Rows[0]["ds_infornacao_interna"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_infornacao_interna"].ToString();
            this.v_cd_bug_id = v_ds.Tables[0].Rows[0]["cd_bug_id"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["cd_bug_id"]);
            this.v_ds_arquivo_script = v_ds.Tables[0].Rows[0]["ds_arquivo_script"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_arquivo_script"].ToString();
            this.v_cd_usuario_admin_responsavel = v_ds.Tables[0].Rows[0]["cd_usuario_admin_responsavel"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["cd_usuario_admin_responsavel"]);
            this.v_cd_usuario_admin_aprovador = v_ds.Tables[0].Rows[0]["cd_usuario_admin_aprovador"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["cd_usuario_admin_aprovador"]);

            // Empty tables are ignored, so a request with no linked calls or companies keeps any
            // table assigned earlier to this object.
            if (v_ds.Tables[1].Rows.Count > 0)
            {
                this.v_chamados = v_ds.Tables[1];
            }

            if (v_ds.Tables[2].Rows.Count > 0)
            {
                this.v_empresas = v_ds.Tables[2];
            }
            v_ds.Dispose();
        }

    }
}
