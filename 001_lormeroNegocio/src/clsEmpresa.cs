/*
 * Represents a client company record and moves it to and from the database. Inserir,
 * InserirHomologacao and Alterar serialize the current field values into one XML string with
 * GerarXml and pass it, with the user code, to a stored procedure. GerarXml also builds the
 * company's SqlClient and OLE DB connection strings from Banco and IPPRoducao and encrypts them
 * with clsBase.Encrypt. Carregar reads one company row back into the fields, and PesquisarPerfil
 * calls it first so it can decrypt the loaded Banco value as a connection string. The remaining
 * methods run the list, paging and delete procedures against the main connection string.
 */
using System;
using System.Web;
using System.Data;
using System.Xml;
using lormero.AcessoDados;
using System.IO;

namespace lormero.Negocio
{
    public class clsEmpresa : clsBase
    {
        /// <summary>
        /// c_pr_seleciona serves both the list, called with a NULL argument, and the single-company
        /// load, called with a company code.
        /// </summary>
        const string c_pr_inclui = "pr_empresa_admin_inclui";
        const string c_pr_altera = "pr_empresa_admin_altera";
        const string c_pr_seleciona = "pr_empresa_admin_seleciona";
        const string c_pr_seleciona_paginada = "pr_empresa_admin_seleciona_paginada";
        const string c_pr_exclui = "pr_empresa_admin_exclui";
        const string c_pr_perfil_seleciona = "pr_perfil_seleciona";

        #region Construtor

        /// <summary>
        /// Starts every code and number at int.MinValue and every text at string.Empty, so unset
        /// values reach the procedures as NULL through MinValueToNull. Session control starts
        /// enabled. NomeBanco and UsuarioInclusao are not set here and start as null.
        /// </summary>
        public clsEmpresa()
        {
            this.v_fg_controla_sessao = true;
            this.v_cd_empresa_admin = int.MinValue;
            this.v_cd_empresa_admin_matriz = int.MinValue;
            this.v_ds_empresa = string.Empty;
            this.v_ds_pasta = string.Empty;
            this.v_ds_banco = string.Empty;
            this.v_ds_caminho_logotipo = string.Empty;
            this.v_ds_caminho_logotipo_etiqueta = string.Empty;
            this.v_ds_banco_oledb = string.Empty;
            this.v_ds_banco_nfe = string.Empty;
            this.v_nr_maximo_usuario = int.MinValue;
            this.v_cd_admin_segmento_empresa = int.MinValue;
            this.v_ind_tipo_faturamento = int.MinValue;
            this.v_ind_atividade = int.MinValue;
            this.v_fg_utiliza_indexacao_cambial = false;
            this.v_fg_beneficiadora = int.MinValue;
            this.v_fg_beneficiada = int.MinValue;
            this.v_cd_empresa_modelo = int.MinValue;
            this.v_ds_implantador = string.Empty;
            this.v_ds_IPPRODUCAO = string.Empty;
        }

        #endregion

        #region Propriedades

        #region variaveis
        private bool v_fg_controla_sessao;
        private int v_cd_empresa_admin;
        private int v_cd_empresa_admin_matriz;
        private string v_ds_empresa;
        private string v_ds_pasta;
        /// <summary>
        /// Before a save, this holds the database name that GerarXml places into both connection
        /// strings. After Carregar, it holds the ds_banco column instead, which PesquisarPerfil
        /// decrypts as a full connection string.
        /// </summary>
        private string v_ds_banco;
        /// <summary>
        /// The two logo paths are neither read by Carregar nor written by GerarXml, and only their
        /// properties touch them.
        /// </summary>
        private string v_ds_caminho_logotipo;
        private string v_ds_caminho_logotipo_etiqueta;
        /// <summary>
        /// GerarXml overwrites this with the unencrypted OLE DB string it builds on every call, so
        /// a value assigned through BancoOledb is not what gets saved.
        /// </summary>
        private string v_ds_banco_oledb;
        private int v_nr_maximo_usuario;
        private string v_ds_banco_nfe;
        private bool v_fg_utiliza_indexacao_cambial;
        private int v_cd_admin_segmento_empresa;
        /// <summary>
        /// Loaded by Carregar but not written by GerarXml.
        /// </summary>
        private int v_ind_tipo_faturamento;
        private int v_ind_atividade;
        /// <summary>
        /// Kept as int rather than bool so that int.MinValue can mark the value as not set.
        /// GerarXml writes the value unchanged.
        /// </summary>
        private int v_fg_beneficiadora;
        private int v_fg_beneficiada;
        private int v_cd_empresa_modelo;
        private string v_ds_implantador;        
        private string v_ds_usuario_inclusao;
        /// <summary>
        /// Server value that GerarXml substitutes for IPSERVIDOR in both connection strings.
        /// Carregar does not load it.
        /// </summary>
        private string v_ds_IPPRODUCAO;
        /// <summary>
        /// Written to the ds_nome_empresa attribute, while NomeEmpresa goes to
        /// ds_nome_empresa_apresentacao. Carregar does not load it.
        /// </summary>
        private string v_ds_nome_banco;
        #endregion

        public string NomeBanco
        {
            get { return this.v_ds_nome_banco; }
            set { this.v_ds_nome_banco = value; }
        }

        public string IPPRoducao
        {
            get { return this.v_ds_IPPRODUCAO; }
            set { this.v_ds_IPPRODUCAO = value; }
        }

        public string UsuarioInclusao
        {
            get { return v_ds_usuario_inclusao; }
            set { v_ds_usuario_inclusao = value; }
        }

        public int CodigoEmpresaModelo
        {
            get { return this.v_cd_empresa_modelo; }
            set { this.v_cd_empresa_modelo = value; }
        }

        public string Implantador
        {
            get { return this.v_ds_implantador; }
            set { this.v_ds_implantador = value; }
        }

        public bool ControlaSessao
        {
            get { return this.v_fg_controla_sessao; }
            set { this.v_fg_controla_sessao = value; }
        }

        public bool UtilizaIndexacaoCambial
        {
            get { return this.v_fg_utiliza_indexacao_cambial; }
            set { this.v_fg_utiliza_indexacao_cambial = value; }
        }

        public int CodigoEmpresaAdmin
        {
            get { return this.v_cd_empresa_admin; }
            set { this.v_cd_empresa_admin = value; }
        }

        public int CodigoEmpresaAdminMatriz
        {
            get { return this.v_cd_empresa_admin_matriz; }
            set { this.v_cd_empresa_admin_matriz = value; }
        }

        public string NomeEmpresa
        {
            get { return this.v_ds_empresa; }
            set { this.v_ds_empresa = value; }
        }

        public string Pasta
        {
            get { return this.v_ds_pasta; }
            set { this.v_ds_pasta = value; }
        }

        public string Banco
        {
            get { return this.v_ds_banco; }
            set { this.v_ds_banco = value; }
        }

        public string CaminhoLogotipo
        {
            get { return this.v_ds_caminho_logotipo; }
            set { this.v_ds_caminho_logotipo = value; }
        }

        public string CaminhoLogotipoEtiqueta
        {
            get { return this.v_ds_caminho_logotipo_etiqueta; }
            set { this.v_ds_caminho_logotipo_etiqueta = value; }
        }

        public string BancoOledb
        {
            get { return this.v_ds_banco_oledb; }
            set { this.v_ds_banco_oledb = value; }
        }

        public string BancoNFe
        {
            get { return this.v_ds_banco_nfe; }
            set { this.v_ds_banco_nfe = value; }
        }

        public int NumeroMaximoUsuario
        {
            get { return this.v_nr_maximo_usuario; }
            set { this.v_nr_maximo_usuario = value; }
        }

        public int CodigoSegmentoEmpresa
        {
            get { return this.v_cd_admin_segmento_empresa; }
            set { this.v_cd_admin_segmento_empresa = value; }
        }

        public int TipoFaturamento
        {
            get { return this.v_ind_tipo_faturamento; }
            set { this.v_ind_tipo_faturamento = value; }
        }

        public int Atividade
        {
            get { return this.v_ind_atividade; }
            set { this.v_ind_atividade = value; }
        }
        
        public int Beneficiadora
        {
            get { return this.v_fg_beneficiadora; }
            set { this.v_fg_beneficiadora = value; }
        }

        public int Beneficiada
        {
            get { return this.v_fg_beneficiada; }
            set { this.v_fg_beneficiada = value; }
        }
        #endregion

        #region metodos

        /// <summary>
        /// Returns the first column of the first row of the first result table as an int. A missing
        /// row throws, and so does a NULL in that cell, through Convert.ToInt32.
        /// </summary>
        public int Inserir(int codigoUsuario)
        {
            string v_cmdtext = c_pr_inclui;
            return Convert.ToInt32(SqlHelper.ExecuteDataset(v_connectionstring, 
                                                            v_cmdtext, 
                                                            MinValueToNull(new object[] { GerarXml(),
                                                            codigoUsuario })).Tables[0].Rows[0][0]);
        }

        public int InserirHomologacao(int codigoUsuario)
        {
            // Derives a second connection string by text substitution on the decrypted main one.
            // The value of the IPPRODUCAO setting is replaced by the value of the IPHomologacao
            // setting, and one fixed literal by another, and then the same insert procedure runs
            // there. If the setting's text does not occur, the string stays as it is and the
            // insert goes to the main database. A missing IPPRODUCAO setting makes Replace throw.
            string v_connectionstring_homologa = v_connectionstring.Replace(System.Configuration.ConfigurationSettings.AppSettings["IPPRODUCAO"], System.Configuration.ConfigurationSettings.AppSettings["IPHomologacao"]).Replace("SENHA_PRODUCAO", "SENHA_HOMOLOGACAO");
            string v_cmdtext = c_pr_inclui;
            return Convert.ToInt32(SqlHelper.ExecuteDataset(v_connectionstring_homologa,
                                                            v_cmdtext,
                                                            MinValueToNull(new object[] { GerarXml(),
                                                            codigoUsuario })).Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Sends the same XML as Inserir, so cd_empresa_admin reaches the procedure only inside the
        /// XML. Nothing is returned.
        /// </summary>
        public void Alterar(int codigoUsuario)
        {
            string v_cmdtext = c_pr_altera;
            SqlHelper.ExecuteNonQuery(v_connectionstring, 
                                      v_cmdtext, 
                                      MinValueToNull(new object[] { GerarXml(), codigoUsuario }));
        }

        /// <summary>
        /// Gera o XML da empresa para inclusão/alteração no banco de dados
        /// </summary>
        private string GerarXml()
        {
            // Elements nest as xml, then dados_empresa_admin, then dado_empresa_admin, and every
            // value is an attribute of the innermost element. No XML declaration is written.
            StringWriter strWriter = new StringWriter();
            XmlWriter writer = new XmlTextWriter(strWriter);

            writer.WriteStartElement("xml");
            writer.WriteStartElement("dados_empresa_admin");
            writer.WriteStartElement("dado_empresa_admin");

            // Values go to clsUtil.EscreverAtributo unchanged, including int.MinValue sentinels.
            clsUtil.EscreverAtributo(writer, "cd_empresa_admin", this.v_cd_empresa_admin);
            clsUtil.EscreverAtributo(writer, "ds_nome_empresa_apresentacao", this.v_ds_empresa);
            clsUtil.EscreverAtributo(writer, "ds_nome_empresa", this.v_ds_nome_banco);
                        
            clsUtil.EscreverAtributo(writer, "cd_admin_segmento_empresa", this.v_cd_admin_segmento_empresa);
            clsUtil.EscreverAtributo(writer, "nr_quantidade_maxima_usuarios", this.v_nr_maximo_usuario);
            clsUtil.EscreverAtributo(writer, "cd_empresa_matriz", this.v_cd_empresa_admin_matriz);            
            // The bool is written as 1 or 0, and fg_controla_sessao below is converted the same
            // way by Convert.ToInt32.
            clsUtil.EscreverAtributo(writer, "fg_utiliza_indexacao_cambial", v_fg_utiliza_indexacao_cambial ? 1 : 0);
            clsUtil.EscreverAtributo(writer, "ind_atividade", v_ind_atividade);
            clsUtil.EscreverAtributo(writer, "fg_beneficiadora", v_fg_beneficiadora);
            clsUtil.EscreverAtributo(writer, "fg_beneficiada", v_fg_beneficiada);
            clsUtil.EscreverAtributo(writer, "cd_empresa_modelo", this.v_cd_empresa_modelo);

            // Replaces the NOVOBANCO and IPSERVIDOR tokens with Banco and IPPRoducao and stores
            // the result back in the field, so BancoOledb changes as a side effect of every insert
            // or update. With Banco "erp" and IPPRoducao "srv1", the string contains "Data
            // Source=srv1;Initial Catalog=erp".
            this.v_ds_banco_oledb = "Provider=SQLOLEDB;Data Source=IPSERVIDOR;Initial Catalog=NOVOBANCO;Persist Security Info=true;USER ID=user_bd;PWD=SENHA_BANCO";
                        this.v_ds_banco_oledb = this.v_ds_banco_oledb.Replace("NOVOBANCO", this.v_ds_banco).Replace("IPSERVIDOR", v_ds_IPPRODUCAO);

            // The SqlClient string is built from the same tokens but kept in a local variable, and
            // only its encrypted form leaves the method.
            string v_ds_conexao_banco = "SERVER=IPSERVIDOR;DATABASE=NOVOBANCO;Persist Security Info=false;USER ID=user_bd;PWD=SENHA_BANCO".Replace("NOVOBANCO", this.v_ds_banco).Replace("IPSERVIDOR", v_ds_IPPRODUCAO);

            // Both connection strings are stored encrypted with the key and hashing flag that the
            // clsBase getters and PesquisarPerfil use to decrypt. ds_banco_nfe below is written
            // unencrypted.
            clsUtil.EscreverAtributo(writer, "ds_banco", Encrypt(v_ds_conexao_banco, "CHAVE_SECRETA", true));
            clsUtil.EscreverAtributo(writer, "ds_banco_oledb", Encrypt(v_ds_banco_oledb, "CHAVE_SECRETA", true));
            clsUtil.EscreverAtributo(writer, "ds_banco_nfe", this.v_ds_banco_nfe);
            clsUtil.EscreverAtributo(writer, "ds_implantador", v_ds_implantador);
            clsUtil.EscreverAtributo(writer, "ds_usuario_inclusao", v_ds_usuario_inclusao);
            clsUtil.EscreverAtributo(writer, "fg_controla_sessao", Convert.ToInt32(v_fg_controla_sessao));           

            // Closes the three elements opened above, innermost first.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Close flushes the writer into strWriter, so the string is read only after this call.
            writer.Close();

            return strWriter.ToString();
        }

        public void Excluir(int codigoEmpresa, int codigoUsuario)
        {
            string v_cmdtext = c_pr_exclui;
            // An int.MinValue for either code is sent as NULL.
            SqlHelper.ExecuteNonQuery(v_connectionstring, 
                                      v_cmdtext, 
                                      MinValueToNull(new object[] { codigoEmpresa, 
                                                     codigoUsuario }));
        }

        /// <summary>
        /// Pesquisa a empresa cliente
        /// </summary>
        public DataTable Pesquisar()
        {
            // new object[1] holds one null element, so the procedure that Carregar calls with a
            // company code is called here with NULL. Only the first table is returned.
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona, MinValueToNull(new object[1])).Tables[0];
        }

        /// <summary>
        /// Pesquisa de empresa cliente paginada
        /// </summary>
        public DataSet Pesquisar(string nomeEmpresa, int pageSize, int pageNumber, string strSortExpression)
        {
            string v_cmdtext = c_pr_seleciona_paginada;
            // Arguments are positional, so the procedure receives the name, the page number, the
            // page size and then the sort expression, in that order rather than this method's
            // parameter order. An empty name or sort expression is sent as NULL. The whole DataSet
            // is returned.
            return SqlHelper.ExecuteDataset(v_connectionstring, 
                                            v_cmdtext, 
                                            MinValueToNull(new object[] { nomeEmpresa, 
                                                           pageNumber, 
                                                           pageSize, 
                                                           strSortExpression }));
        }

        public DataTable PesquisarPerfil(int codigoEmpresaAdmin)
        {
            // Carregar must run first because it fills Banco with the ds_banco column, which is
            // decrypted here as the connection string for the query. The profile procedure then
            // receives two NULL arguments.
            Carregar(codigoEmpresaAdmin);
            return SqlHelper.ExecuteDataset(Decrypt(this.Banco, "CHAVE_SECRETA", true), c_pr_perfil_seleciona, MinValueToNull(new object[2])).Tables[0];
        }

        /// <summary>
        /// Expects at least one row, because Rows[0] on an empty result throws. NomeBanco,
        /// IPPRoducao, UsuarioInclusao, Implantador, CodigoEmpresaModelo and the logo paths are not
        /// read here and keep their current values.
        /// </summary>
        public void Carregar(int codigoEmpresa)
        {
            string v_cmdtext = c_pr_seleciona;
            DataSet v_ds;
            v_ds = SqlHelper.ExecuteDataset(v_connectionstring, v_cmdtext, MinValueToNull(new object[] { codigoEmpresa }));

            this.v_cd_empresa_admin = codigoEmpresa;
            // The value goes through ToString before Convert.ToInt32, so any column value whose
            // text parses as an int is accepted.
            this.v_cd_empresa_admin_matriz = v_ds.Tables[0].Rows[0]["cd_empresa_admin_matriz"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["cd_empresa_admin_matriz"].ToString());
            this.v_ds_empresa = v_ds.Tables[0].Rows[0]["ds_empresa"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_empresa"].ToString();
            this.v_ds_pasta = v_ds.Tables[0].Rows[0]["ds_pasta"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_pasta"].ToString();
            // Kept as read, still encrypted. PesquisarPerfil decrypts it.
            this.v_ds_banco = v_ds.Tables[0].Rows[0]["ds_banco"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_banco"].ToString();
            this.v_ds_banco_oledb = v_ds.Tables[0].Rows[0]["ds_banco_oledb"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_banco_oledb"].ToString();
            this.v_ds_banco_nfe = v_ds.Tables[0].Rows[0]["ds_banco_nfe"] == Convert.DBNull ? string.Empty : v_ds.Tables[0].Rows[0]["ds_banco_nfe"].ToString();
            this.v_nr_maximo_usuario = v_ds.Tables[0].Rows[0]["nr_maximo_usuario"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["nr_maximo_usuario"]);
            this.v_cd_admin_segmento_empresa = v_ds.Tables[0].Rows[0]["cd_admin_segmento_empresa"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["cd_admin_segmento_empresa"]);
            this.v_ind_tipo_faturamento = v_ds.Tables[0].Rows[0]["ind_tipo_faturamento"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["ind_tipo_faturamento"]);
            this.v_ind_atividade = v_ds.Tables[0].Rows[0]["ind_atividade"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["ind_atividade"]);
            // There is no DBNull check here or for fg_controla_sessao below, so a NULL in either
            // column makes Convert.ToBoolean throw.
            this.v_fg_utiliza_indexacao_cambial = Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_utiliza_indexacao_cambial"]);
            this.v_fg_beneficiadora = v_ds.Tables[0].Rows[0]["fg_beneficiadora"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["fg_beneficiadora"]);
            this.v_fg_beneficiada = v_ds.Tables[0].Rows[0]["fg_beneficiada"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(v_ds.Tables[0].Rows[0]["fg_beneficiada"]);
            this.v_fg_controla_sessao = Convert.ToBoolean(v_ds.Tables[0].Rows[0]["fg_controla_sessao"]);
            v_ds.Dispose();
        }

        #endregion
    }
}
