/*
 * Keeps one change request in memory and moves it to and from the database through stored
 * procedures, called via SqlHelper with the inherited v_connectionstring. Carregar(int) fills the
 * scalar fields from the first row of the first result table, and takes the linked tickets and
 * companies as DataTables from the second and third tables. Inserir and Alterar go the other way:
 * GerarXml serializes the fields and the Chamados and Empresas lists into one XML string, which is
 * sent with the acting user's code. The search methods return tables and leave the instance's
 * state alone. Loading fills only the DataTables, never the ArrayLists that saving reads, so
 * Alterar after a load sends no chamados or empresas elements unless the caller fills those lists.
 */
using System;
using System.Data;
using lormero.AcessoDados;
using System.Collections;
using System.Xml;
using System.IO;

namespace lormero.Negocio
{
    /// <summary>
    /// Int32.MinValue, string.Empty and false act as the "no value" markers: the constructor starts
    /// every field at them, and Carregar(int) maps DBNull columns back to them.
    /// </summary>
    public class clsSolicitacaoMudanca : clsBase

    {
        /// <summary>
        /// Called with no parameters; the tables it returns are indexed by TabelasConsulta.
        /// </summary>
        const string c_pr_carregar                      = "pr_combo_seleciona";
        const string c_pr_seleciona                     = "pr_chamados_seleciona";
        const string c_pr_seleciona_segmento            = "pr_seleciona_segmento";
        /// <summary>
        /// The include and alter procedures receive the same GerarXml document and user code; only
        /// the procedure name differs.
        /// </summary>
        const string c_pr_solicitacao_mudanca_inclui = "pr_solicitacao_mudanca_inclui";
        const string c_pr_solicitacao_mudanca_altera = "pr_solicitacao_mudanca_altera";
        const string c_pr_solicitacao_mudanca_seleciona = "pr_solicitacao_mudanca_seleciona";
        const string c_pr_solicitacao_mudanca_seleciona_paginada = "pr_solicitacao_mudanca_seleciona_paginado";

        /// <summary>
        /// Tabelas devolvidas por Carregar (pr_combo_seleciona), na ordem
        /// </summary>
        public enum TabelasConsulta
        {
            /// <summary>
            /// Values are table indexes into Carregar()'s DataSet, e.g.
            /// Tables[(int)CONSULTA_SEGMENTO] is Tables[2], so they must follow the procedure's
            /// result-set order.
            /// </summary>
            CONSULTA_STATUS = 0,
            CONSULTA_CLIENTES,
            CONSULTA_SEGMENTO,
            CONSULTA_USUARIO
        }
        

        private int v_cd_solicitacao_mudanca;
        private int v_ind_status_mudanca;
        private int v_cd_usuario_alteracao;
        private int v_cd_usuario_inclusao;
        private string v_ds_titulo_email;
        private string v_ds_solicitacao_mudanca;
        private Boolean v_ind_fg_avisa_cliente;
        private int v_ind_tipo_solicitacao_mudanca;
        private Boolean v_fg_objeto_classe;
        private Boolean v_fg_objeto_pagina;
        private Boolean v_fg_objeto_coluna;
        private Boolean v_fg_objeto_tabela;
        private Boolean v_fg_objeto_procedure;
        private string v_ds_infornacao_interna;
        private int v_cd_bug_id;
        private string v_ds_arquivo_script;
        private int v_cd_usuario_admin_responsavel;
        private int v_cd_usuario_admin_aprovador;
        private DateTime v_dt_alteracao;
        private DateTime v_dt_inclusao;
        /// <summary>
        /// Filled by Carregar(int) and exposed as CodigoChamado and CodigoEmpresa; GerarXml never
        /// reads these tables.
        /// </summary>
        private DataTable v_chamados;
        private DataTable v_empresas;
        private int v_bg_id;
        /// <summary>
        /// A separate field from v_cd_solicitacao_mudanca; GerarXml and Carregar(int) use only the
        /// latter.
        /// </summary>
        private int v_cd_solicitacao_mudanca_empresa;
        private int v_cd_empresa_admin;
        /// <summary>
        /// Each element goes through Convert.ToInt32 in GerarXml, so it must be an int or a
        /// convertible value such as "40"; a null element becomes 0.
        /// </summary>
        private ArrayList v_arr_chamados = new ArrayList();
        private ArrayList v_arr_empresas = new ArrayList();

        /// <summary>
        /// A null list is accepted here, and GerarXml then writes no empresas elements.
        /// </summary>
        public ArrayList Empresas
        {
            get { return (ArrayList)v_arr_empresas; }
            set { v_arr_empresas = value; }
        }
        /// <summary>
        /// A null list is accepted here, but GerarXml reads Count without a null check and throws
        /// NullReferenceException.
        /// </summary>
        public ArrayList Chamados
        {
            get { return (ArrayList)v_arr_chamados; }
            set { v_arr_chamados = value; }
        }
        public DataTable CodigoEmpresa
        {
            get { return v_empresas; }
            set { v_empresas = value; }
        }
        public DataTable CodigoChamado
        {
            get { return v_chamados; }
            set { v_chamados = value; }
        }
        public int CodigoEmpresaAdmin
        {
            get { return v_cd_empresa_admin; }
            set { v_cd_empresa_admin = value; }
        }
        /// <summary>
        /// Reads v_cd_solicitacao_mudanca_empresa, not the request id; the id that is loaded and
        /// serialized is Codigo.
        /// </summary>
        public int CodigoSolicitacaoMudanca
        {
            get { return v_cd_solicitacao_mudanca_empresa; }
            set { v_cd_solicitacao_mudanca_empresa = value; }
        }
        public int CodigoBugs
        {
            get { return v_bg_id; }
            set { v_bg_id = value; }
        }
        /// <summary>
        /// Serialized as cd_solicitacao_mudanca and set by Carregar(int) from its argument; a fresh
        /// instance holds Int32.MinValue until assigned.
        /// </summary>
        public int Codigo
        {
            get { return v_cd_solicitacao_mudanca; }
            set { v_cd_solicitacao_mudanca = value; }
        }
        public int CodigoStatusMudanca
        {
            get { return v_ind_status_mudanca; }
            set { v_ind_status_mudanca = value; }
        }
        /// <summary>
        /// Neither this nor CodigoInclusao goes into the XML; Inserir and Alterar take the user
        /// code as an argument instead.
        /// </summary>
        public int CodigoAlteracao
        {
            get { return v_cd_usuario_alteracao; }
            set { v_cd_usuario_alteracao = value; }
        }
        public int CodigoInclusao
        {
            get { return v_cd_usuario_inclusao; }
            set { v_cd_usuario_inclusao = value; }
        }
        public string TituloEmail
        {
            get { return v_ds_titulo_email; }
            set { v_ds_titulo_email = value; }
        }
        public Boolean CodigoAvisaCliente
        {
            get { return v_ind_fg_avisa_cliente; }
            set { v_ind_fg_avisa_cliente = value; }
        }
        public string DescricaoMudanca
        {
            get { return v_ds_solicitacao_mudanca; }
            set { v_ds_solicitacao_mudanca = value; }
        }
        public int TipoMudanca
        {
            get { return v_ind_tipo_solicitacao_mudanca; }
            set { v_ind_tipo_solicitacao_mudanca = value ;} 
        }
        public Boolean ObjetoClasse
        {
            get { return v_fg_objeto_classe; }
            set { v_fg_objeto_classe = value; }
        }
        public Boolean ObjetoPagina
        {
            get { return v_fg_objeto_pagina; }
            set { v_fg_objeto_pagina = value; }
        }
        public Boolean ObjetoColuna
        {
            get { return v_fg_objeto_coluna; }
            set { v_fg_objeto_coluna = value; }
        }
        public Boolean ObjetoTabela
        {
            get { return v_fg_objeto_tabela; }
            set { v_fg_objeto_tabela = value; }
        }
        public Boolean ObjetoProcedure
        {
            get { return v_fg_objeto_procedure; }
            set { v_fg_objeto_procedure = value; }
        }
        public string InformacaoInterna
        {
            get { return v_ds_infornacao_interna; }
            set { v_ds_infornacao_interna = value; }
        }
        public int CodigoBug
        {
            get { return v_cd_bug_id; }
            set { v_cd_bug_id = value; }
        }
        public string DescricaoArquivoScript
        {
            get { return v_ds_arquivo_script; }
            set { v_ds_arquivo_script = value; }
        }
        public int CodigoResponsavel
        {
            get { return v_cd_usuario_admin_responsavel; }
            set { v_cd_usuario_admin_responsavel = value; }
        }
        public int CodigoAprovador
        {
            get { return v_cd_usuario_admin_aprovador; }
            set { v_cd_usuario_admin_aprovador = value; }
        }
        /// <summary>
        /// The two dates are neither loaded by Carregar(int) nor written by GerarXml.
        /// </summary>
        public DateTime DataAlteracao
        {
            get { return v_dt_alteracao; }
            set { v_dt_alteracao = value; }
        }
        public DateTime DataInclusao
        {
            get { return v_dt_inclusao; }
            set { v_dt_inclusao = value; }
        }

        /// <summary>
        /// Resets every field to its "no value" marker and gives each collection a fresh, empty
        /// instance, so no state is shared between objects.
        /// </summary>
        public clsSolicitacaoMudanca()
        {
            v_cd_solicitacao_mudanca = Int32.MinValue;
            v_ind_status_mudanca = Int32.MinValue;
            v_cd_usuario_alteracao = Int32.MinValue;
            v_cd_usuario_inclusao = Int32.MinValue;
            v_ds_titulo_email = string.Empty;
            v_ds_solicitacao_mudanca = string.Empty;
            v_ind_tipo_solicitacao_mudanca = Int32.MinValue;
            v_fg_objeto_classe = false;
            v_fg_objeto_pagina = false;
            v_fg_objeto_coluna = false;
            v_fg_objeto_tabela = false;
            v_fg_objeto_procedure = false;
            v_ds_infornacao_interna = string.Empty;
            v_cd_bug_id = Int32.MinValue;
            v_ds_arquivo_script = string.Empty;
            v_cd_usuario_admin_responsavel = Int32.MinValue;
            v_cd_usuario_admin_aprovador = Int32.MinValue;
            v_dt_alteracao = new DateTime();
            v_dt_inclusao = new DateTime();
            v_chamados = new DataTable();
            v_empresas = new DataTable();
            v_arr_chamados = new ArrayList();
            v_arr_empresas = new ArrayList();
        }
        

        /// <summary>
        /// Returns the whole DataSet, unlike the other searches, which return only Tables[0].
        /// </summary>
        public DataSet Carregar()
        {
            DataSet ds = SqlHelper.ExecuteDataset(v_connectionstring, CommandType.StoredProcedure, c_pr_carregar);
            return ds;
        }

        public DataTable PesquisarChamados(int status, int empresa)
        {
            // Status goes before empresa in the values handed to the procedure; only the first
            // result table is returned.
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona, MinValueToNull (status, empresa)).Tables[0];

        }

        public DataTable PesquisarSegmento(int segmento)
        {
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona_segmento, MinValueToNull(segmento)).Tables[0];
        }

        /// <summary>
        /// The XML is built at call time, so every property must be set before calling.
        /// </summary>
        public void Inserir(int codigoUsuario)
        {
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_solicitacao_mudanca_inclui, MinValueToNull(this.GerarXml(), codigoUsuario));
        }

        /// <summary>
        /// Sends the full current state, including empty lists, not just the changed fields.
        /// </summary>
        public void Alterar(int codigoUsuario)
        {
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_solicitacao_mudanca_altera, MinValueToNull(this.GerarXml(), codigoUsuario));
        }

        #region Grid

        /// <summary>
        /// Page size and number come in as pageSize, pageNumber but are forwarded as pageNumber,
        /// pageSize, so the call order, not the signature, decides which procedure parameter each
        /// fills.
        /// </summary>
        public DataSet PesquisarSolicitacao(string codigoMudanca, string codigoSolicitacao, string nomeEmpresa, int codigoSegmento, int codigoStatus, int codigoAprovador, int codigoResponsavel, Int32 pageSize, Int32 pageNumber, string strSortExpression) {


            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_solicitacao_mudanca_seleciona_paginada, MinValueToNull(codigoMudanca, codigoSolicitacao, nomeEmpresa, codigoSegmento, codigoStatus, codigoAprovador, codigoResponsavel, pageNumber, pageSize, strSortExpression));
        }

        #endregion Grid

        /// <summary>
        /// Builds a document of the form &lt;xml&gt;&lt;dados_solicatacao&gt;&lt;dado_solicitacao
        /// .../&gt;&lt;chamados bg_id=.../&gt;...&lt;empresas
        /// cd_empresa_admin=.../&gt;...&lt;/dados_solicatacao&gt;&lt;/xml&gt;; renaming any element
        /// or attribute changes what the procedures receive.
        /// </summary>
        private string GerarXml()
        {
            StringWriter sw = new StringWriter();
            // WriteStartDocument is never called and no formatting is set, so the output has no
            // XML declaration and no line breaks.
            XmlWriter xmlWriter = new XmlTextWriter(sw);

            xmlWriter.WriteStartElement("xml");

            xmlWriter.WriteStartElement("dados_solicatacao");

            // All scalar fields become attributes of this one empty element, in fixed order,
            // including values still at their "no value" markers.
            xmlWriter.WriteStartElement("dado_solicitacao");
            clsUtil.EscreverAtributo(xmlWriter, "cd_solicitacao_mudanca", v_cd_solicitacao_mudanca);
            clsUtil.EscreverAtributo(xmlWriter, "ind_status_mudanca", v_ind_status_mudanca);
            clsUtil.EscreverAtributo(xmlWriter, "ds_titulo_email", v_ds_titulo_email);
            clsUtil.EscreverAtributo(xmlWriter, "ds_solicitacao_mudanca", v_ds_solicitacao_mudanca);
            clsUtil.EscreverAtributo(xmlWriter, "ind_fg_avisa_cliente", v_ind_fg_avisa_cliente);
            clsUtil.EscreverAtributo(xmlWriter, "ind_tipo_solicitacao_mudanca", v_ind_tipo_solicitacao_mudanca);
            clsUtil.EscreverAtributo(xmlWriter, "fg_objeto_classe", v_fg_objeto_classe);
            clsUtil.EscreverAtributo(xmlWriter, "fg_objeto_pagina", v_fg_objeto_pagina);
            clsUtil.EscreverAtributo(xmlWriter, "fg_objeto_coluna", v_fg_objeto_coluna);
            clsUtil.EscreverAtributo(xmlWriter, "fg_objeto_tabela", v_fg_objeto_tabela);
            clsUtil.EscreverAtributo(xmlWriter, "fg_objeto_procedure", v_fg_objeto_procedure);
            clsUtil.EscreverAtributo(xmlWriter, "ds_infornacao_interna", v_ds_infornacao_interna);
            clsUtil.EscreverAtributo(xmlWriter, "cd_bug_id", v_cd_bug_id);
            clsUtil.EscreverAtributo(xmlWriter, "ds_arquivo_script", v_ds_arquivo_script);
            clsUtil.EscreverAtributo(xmlWriter, "cd_usuario_admin_responsavel", v_cd_usuario_admin_responsavel);
            clsUtil.EscreverAtributo(xmlWriter, "cd_usuario_admin_aprovador", v_cd_usuario_admin_aprovador);
            xmlWriter.WriteEndElement();
            
                // Writes one chamados element per list entry, e.g. a list holding 12 and "40"
                // gives two elements whose bg_id values are 12 and 40.
                if (v_arr_chamados.Count > 0)
                {
                    for (int i = 0; i <= v_arr_chamados.Count-1 ; i++)
                    {

                        xmlWriter.WriteStartElement("chamados");

                        clsUtil.EscreverAtributo(xmlWriter, "bg_id", Convert.ToInt32(v_arr_chamados[i]));

                        xmlWriter.WriteEndElement();
    
                    }
                }

                // Only this list is null-checked, so a null Empresas is skipped where a null
                // Chamados would throw.
                if (v_arr_empresas != null)
                {
                    for (int i = 0; i <= v_arr_empresas.Count-1 ; i++)
                    {

                        xmlWriter.WriteStartElement("empresas");

                        clsUtil.EscreverAtributo(xmlWriter, "cd_empresa_admin", Convert.ToInt32(v_arr_empresas[i]));

                        xmlWriter.WriteEndElement();
    
                    }
                }

            
            // Closes dados_solicatacao, then the root xml element that follows.
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();


            // Close must run before sw.ToString so that buffered output reaches the StringWriter;
            // the string is built only after that.
            xmlWriter.Close();

            return sw.ToString();

        }

        /// <summary>
        /// Requires the procedure to return at least three tables, with a row in the first, or
        /// indexing throws IndexOutOfRangeException; subclasses may override it.
        /// </summary>
        public virtual void Carregar(int codigoSolicitacao)
        {

            DataSet ds = SqlHelper.ExecuteDataset(v_connectionstring, c_pr_solicitacao_mudanca_seleciona, MinValueToNull(codigoSolicitacao));

            // The id comes from the argument, not from the result row.
            v_cd_solicitacao_mudanca = codigoSolicitacao;
            // Convert.DBNull is the DBNull.Value singleton, so this reference comparison detects
            // SQL NULL; e.g. NULL gives Int32.MinValue, and a stored 3 gives 3.
            v_ind_status_mudanca = ds.Tables[0].Rows[0]["ind_status_mudanca"] == Convert.DBNull ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["ind_status_mudanca"]);
            v_ds_titulo_email = ds.Tables[0].Rows[0]["ds_titulo_email"] == Convert.DBNull ? string.Empty : ds.Tables[0].Rows[0]["ds_titulo_email"].ToString();
            v_ds_solicitacao_mudanca = ds.Tables[0].Rows[0]["ds_solicitacao_mudanca"] == Convert.DBNull ? string.Empty : ds.Tables[0].Rows[0]["ds_solicitacao_mudanca"].ToString();
            v_ind_fg_avisa_cliente = ds.Tables[0].Rows[0]["ind_fg_avisa_cliente"] == Convert.DBNull ? false : Convert.ToBoolean(ds.Tables[0].Rows[0]["ind_fg_avisa_cliente"]);
            v_ind_tipo_solicitacao_mudanca = ds.Tables[0].Rows[0]["ind_tipo_solicitacao_mudanca"] == Convert.DBNull ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["ind_tipo_solicitacao_mudanca"]);

            // Convert.ToBoolean turns a bit column or a 0/1 integer into false/true; NULL becomes
            // false, so it cannot be told apart from a stored false.
            v_fg_objeto_classe = ds.Tables[0].Rows[0]["fg_objeto_classe"] == Convert.DBNull ? false : Convert.ToBoolean(ds.Tables[0].Rows[0]["fg_objeto_classe"]);
            v_fg_objeto_pagina = ds.Tables[0].Rows[0]["fg_objeto_pagina"] == Convert.DBNull ? false : Convert.ToBoolean(ds.Tables[0].Rows[0]["fg_objeto_pagina"]);
            v_fg_objeto_coluna = ds.Tables[0].Rows[0]["fg_objeto_coluna"] == Convert.DBNull ? false : Convert.ToBoolean(ds.Tables[0].Rows[0]["fg_objeto_coluna"]);
            v_fg_objeto_tabela = ds.Tables[0].Rows[0]["fg_objeto_tabela"] == Convert.DBNull ? false : Convert.ToBoolean(ds.Tables[0].Rows[0]["fg_objeto_tabela"]);
            v_fg_objeto_procedure = ds.Tables[0].Rows[0]["fg_objeto_procedure"] == Convert.DBNull ? false : Convert.ToBoolean(ds.Tables[0].Rows[0]["fg_objeto_procedure"]);


            v_ds_infornacao_interna = ds.Tables[0].Rows[0]["ds_infornacao_interna"] == Convert.DBNull ? string.Empty : ds.Tables[0].Rows[0]["ds_infornacao_interna"].ToString();
            v_cd_bug_id = ds.Tables[0].Rows[0]["cd_bug_id"] == Convert.DBNull ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["cd_bug_id"]);
            v_ds_arquivo_script = ds.Tables[0].Rows[0]["ds_arquivo_script"] == Convert.DBNull ? string.Empty : ds.Tables[0].Rows[0]["ds_arquivo_script"].ToString();
            v_cd_usuario_admin_responsavel = ds.Tables[0].Rows[0]["cd_usuario_admin_responsavel"] == Convert.DBNull ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["cd_usuario_admin_responsavel"]);
            v_cd_usuario_admin_aprovador = ds.Tables[0].Rows[0]["cd_usuario_admin_aprovador"] == Convert.DBNull ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["cd_usuario_admin_aprovador"]);

            // An empty result gives an empty table, so a request loaded second on the same
            // instance does not keep the first one's tickets or companies.
            if (ds.Tables[1].Rows.Count > 0)
            {
                // Stores the DataSet's own table rather than a copy, so it still belongs to ds and
                // cannot be added to another DataSet as is.
                v_chamados = ds.Tables[1];
            }
            else
            {
                v_chamados = new DataTable();
            }
            if (ds.Tables[2].Rows.Count > 0)
            {
                v_empresas = ds.Tables[2];
            }
            else
            {
                v_empresas = new DataTable();
            }
            // Runs after the fields already hold Tables[1] and Tables[2].
            ds.Dispose();
        }
   }
}
