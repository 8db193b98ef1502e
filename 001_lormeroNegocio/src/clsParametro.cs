/*
 * Keeps one record of FTP and VSS paths, user names and passwords for production, test,
 * contingency and development. It moves that record between the object and the database through
 * stored procedures. Callers fill the properties and then call Inserir or Alterar. Those methods
 * serialize every field into one XML string with GerarXml. Carregar goes the other way, copying
 * the first returned row into the fields. The Pesquisar overloads and Excluir return or act on
 * database rows directly and do not touch the object's fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using lormero.AcessoDados;
using System.Xml;
using System.Web.UI.WebControls;
using System.IO;

namespace lormero.Negocio
{
  /// <summary>
  /// Holds its state in the private v_ fields that the properties expose. It relies on clsBase for
  /// v_connectionstring and MinValueToNull, which every database call here uses.
  /// </summary>
  public  class clsParametro : clsBase
    {

        #region Nome_procedures

        /// <summary>
        /// Each database call names its stored procedure through one of these constants, so
        /// renaming a procedure only needs a change here.
        /// </summary>
        private const string c_pr_inclui = "pr_parametro_inclui";
        private const string c_pr_altera = "pr_parametro_alterar";
        private const string c_pr_seleciona = "pr_parametro_seleciona";
        private const string c_pr_seleciona_paginada = "pr_parametro_seleciona_paginada";
        private const string c_pr_exclui = "pr_parametro_exclui";

        #endregion


        #region Variáveis globais

        /// <summary>
        /// The constructor leaves this field null. GerarXml does not write it and Carregar does not
        /// read it.
        /// </summary>
        private string v_cd_parametro;
        /// <summary>
        /// These eighteen fields form the serialized record. Each is written by GerarXml and read
        /// by Carregar under a matching "ds_" column or attribute name.
        /// </summary>
        private string v_Caminha_Ftp_Producao;
        private string v_Usuario_Ftp_Producao;
        private string v_Senha_Usuario_Ftp_Producao;
        private string v_Caminho_Ftp_Teste;
        private string v_Usuario_Ftp_Teste;
        private string v_Senha_Usuario_Ftp_Teste;
        private string v_Caminho_Ftp_Contingencia;
        private string v_Usuario_Ftp_Contingencia;
        private string v_Senha_Usuario_Ftp_Contingencia;
        private string v_Caminho_Vss_Desenvolvimento;
        private string v_Usuario_Vss_Desenvolvimento;
        private string v_Senha_Usuario_Vss_Desenvolvimento;
        private string v_Caminho_VSS_Teste;
        private string v_Usuario_VSS_Teste;
        private string v_Senha_Usuario_VSS_Teste;
        private string v_Caminho_Vss_Producao;
        private string v_Usuario_Vss_Producao;
        private string v_Senha_Usuario_Vss_Producao;
        #endregion

        #region Propriedades

        /// <summary>
        /// Plain pass-through to v_cd_parametro with no validation.
        /// </summary>
        public string CodigoParametro
        {
            get { return v_cd_parametro; }
            set { v_cd_parametro = value; }
        }

        /// <summary>
        /// This and the following properties only get and set their backing field. A value set here
        /// reaches the database only when Inserir or Alterar is called next.
        /// </summary>
        public string CaminhaFtpProducao
        {
            get { return v_Caminha_Ftp_Producao; }
            set { v_Caminha_Ftp_Producao = value; }
        }

        public string UsuarioFtpProducao
        {
            get { return v_Usuario_Ftp_Producao; }
            set { v_Usuario_Ftp_Producao = value; }
        }

        public string SenhaUsuarioFtpProducao
        {
            get { return v_Senha_Usuario_Ftp_Producao; }
            set { v_Senha_Usuario_Ftp_Producao = value; }
        }

        public string CaminhoFtpTeste
        {
            get { return v_Caminho_Ftp_Teste; }
            set { v_Caminho_Ftp_Teste = value; }
        }

        public string UsuarioFtpTeste
        {
            get { return v_Usuario_Ftp_Teste; }
            set { v_Usuario_Ftp_Teste = value; }
        }

        public string SenhaUsuarioFtpTeste
        {
            get { return v_Senha_Usuario_Ftp_Teste; }
            set { v_Senha_Usuario_Ftp_Teste = value; }
        }

        public string Caminho_Ftp_Contingencia
        {
            get { return v_Caminho_Ftp_Contingencia; }
            set { v_Caminho_Ftp_Contingencia = value; }
        }


        public string UsuarioFtpContingencia
        {
            get { return v_Usuario_Ftp_Contingencia; }
            set { v_Usuario_Ftp_Contingencia = value; }
        }


        public string SenhaUsuarioFtpContingencia
        {
            get { return v_Senha_Usuario_Ftp_Contingencia; }
            set { v_Senha_Usuario_Ftp_Contingencia = value; }
        }


        public string CaminhoVssDesenvolvimento
        {
            get { return v_Caminho_Vss_Desenvolvimento; }
            set { v_Caminho_Vss_Desenvolvimento = value; }
        }


        public string UsuarioVssDesenvolvimento
        {
            get { return v_Usuario_Vss_Desenvolvimento; }
            set { v_Usuario_Vss_Desenvolvimento = value; }
        }


        public string SenhaUsuarioVssDesenvolvimento
        {
            get { return v_Senha_Usuario_Vss_Desenvolvimento; }
            set { v_Senha_Usuario_Vss_Desenvolvimento = value; }
        }


        public string CaminhoVSSTeste
        {
            get { return v_Caminho_VSS_Teste; }
            set { v_Caminho_VSS_Teste = value; }
        }


        public string UsuarioVSSTeste
        {
            get { return v_Usuario_VSS_Teste; }
            set { v_Usuario_VSS_Teste = value; }
        }


        public string Senha_Usuario_VSS_Teste
        {
            get { return v_Senha_Usuario_VSS_Teste; }
            set { v_Senha_Usuario_VSS_Teste = value; }
        }


        public string Caminho_Vss_Producao
        {
            get { return v_Caminho_Vss_Producao; }
            set { v_Caminho_Vss_Producao = value; }
        }


        public string Usuario_Vss_Producao
        {
            get { return v_Usuario_Vss_Producao; }
            set { v_Usuario_Vss_Producao = value; }
        }


        public string Senha_Usuario_Vss_Producao
        {
            get { return v_Senha_Usuario_Vss_Producao; }
            set { v_Senha_Usuario_Vss_Producao = value; }
        }
       

        #endregion

        #region Construtores

        /// <summary>
        /// Starting all eighteen record fields as empty strings means GerarXml receives a non-null
        /// value for each one, even if the caller sets only some properties.
        /// </summary>
        public clsParametro()
        {
            #region Variáveis da Classe

            // Campos obrigatórios, precisam ser inicializados
            v_Caminha_Ftp_Producao = string.Empty;
            v_Usuario_Ftp_Producao = string.Empty;
            v_Senha_Usuario_Ftp_Producao = string.Empty;
            v_Caminho_Ftp_Teste = string.Empty;
            v_Usuario_Ftp_Teste = string.Empty;
            v_Senha_Usuario_Ftp_Teste = string.Empty;
            v_Caminho_Ftp_Contingencia = string.Empty;
            v_Usuario_Ftp_Contingencia = string.Empty;
            v_Senha_Usuario_Ftp_Contingencia = string.Empty;
            v_Caminho_Vss_Desenvolvimento = string.Empty;
            v_Usuario_Vss_Desenvolvimento = string.Empty;
            v_Senha_Usuario_Vss_Desenvolvimento = string.Empty;
            v_Caminho_VSS_Teste = string.Empty;
            v_Usuario_VSS_Teste = string.Empty;
            v_Senha_Usuario_VSS_Teste = string.Empty;
            v_Caminho_Vss_Producao = string.Empty;
            v_Usuario_Vss_Producao = string.Empty;
            v_Senha_Usuario_Vss_Producao = string.Empty;
            #endregion                     
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Saves a new record by sending the whole current state as one XML string, plus the user
        /// code, to pr_parametro_inclui. Set the properties or call Carregar first, or empty
        /// strings are stored.
        /// </summary>
        public void Inserir(int codigoUsuario)
        {
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_inclui,
                MinValueToNull(GerarXml(), codigoUsuario));
        }

        /// <summary>
        /// Same payload as Inserir, sent to pr_parametro_alterar. All eighteen fields are written,
        /// so unset properties overwrite stored values with empty strings.
        /// </summary>
        public void Alterar(int codigoUsuario)
        {
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_altera,
                MinValueToNull(GerarXml(), codigoUsuario));
        }

        /// <summary>
        /// Builds the XML sent by Inserir and Alterar. A root "xml" element holds a single
        /// "dado_parametro" element, and each field is passed to clsUtil.EscreverAtributo under its
        /// "ds_" name.
        /// </summary>
        private string GerarXml()
        {
            StringWriter stringWriter = new StringWriter(); //armazena o xml
            // The writer targets the StringWriter, so the finished XML is read back from it as
            // text rather than from a file or stream.
            XmlWriter xmlWriter = new XmlTextWriter(stringWriter);

            // The two WriteEndElement calls below close "dado_parametro" and then "xml". Adding
            // another element means keeping the starts and ends balanced.
            xmlWriter.WriteStartElement("xml");

            xmlWriter.WriteStartElement("dado_parametro");
            clsUtil.EscreverAtributo(xmlWriter, "ds_Caminha_Ftp_Producao", v_Caminha_Ftp_Producao);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Usuario_Ftp_Producao", v_Usuario_Ftp_Producao);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Senha_Usuario_Ftp_Producao", v_Senha_Usuario_Ftp_Producao);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Caminho_Ftp_Teste", v_Caminho_Ftp_Teste);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Usuario_Ftp_Teste", v_Usuario_Ftp_Teste);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Senha_Usuario_Ftp_Teste", v_Senha_Usuario_Ftp_Teste);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Caminho_Ftp_Contingencia", v_Caminho_Ftp_Contingencia);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Usuario_Ftp_Contingencia", v_Usuario_Ftp_Contingencia);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Senha_Usuario_Ftp_Contingencia", v_Senha_Usuario_Ftp_Contingencia);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Caminho_Vss_Desenvolvimento", v_Caminho_Vss_Desenvolvimento);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Usuario_Vss_Desenvolvimento", v_Usuario_Vss_Desenvolvimento);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Senha_Usuario_Vss_Desenvolvimento", v_Senha_Usuario_Vss_Desenvolvimento);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Caminho_VSS_Teste", v_Caminho_VSS_Teste);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Usuario_VSS_Teste", v_Usuario_VSS_Teste);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Senha_Usuario_VSS_Teste", v_Senha_Usuario_VSS_Teste);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Caminho_Vss_Producao", v_Caminho_Vss_Producao);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Usuario_Vss_Producao", v_Usuario_Vss_Producao);
            clsUtil.EscreverAtributo(xmlWriter, "ds_Senha_Usuario_Vss_Producao", v_Senha_Usuario_Vss_Producao);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            // Closing the writer flushes its buffered output into the StringWriter. Reading
            // stringWriter before this could return incomplete XML.
            xmlWriter.Close();

            return stringWriter.ToString();
        }

        /// <summary>
        /// Sends only the company code and user code to pr_parametro_exclui. No field of this
        /// object is used.
        /// </summary>
        public void Excluir(int codigoEmpresa, int codigoUsuario)
        {
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_exclui,
                MinValueToNull(codigoEmpresa, codigoUsuario));
        }

        /// <summary>
        /// Calls pr_parametro_seleciona with a one-element object array whose element is null, and
        /// returns the first table of the result.
        /// </summary>
        public DataTable Pesquisar()
        {
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona,
                MinValueToNull(new object[1])).Tables[0];
        }

        /// <summary>
        /// Returns the whole DataSet for paging. The values go to pr_parametro_seleciona_paginada
        /// with pageNumber before pageSize, the reverse of this method's signature. That order must
        /// follow the procedure's parameters.
        /// </summary>
        public DataSet Pesquisar(string nomeEmpresa, int pageSize, int pageNumber, string strSortExpression)
        {
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona_paginada,
                MinValueToNull(nomeEmpresa, pageNumber, pageSize, strSortExpression));
        }

        /// <summary>
        /// Fills the eighteen record fields from the first row of the first table returned by
        /// pr_parametro_seleciona. Only one row is read. If no row comes back, Rows[0] throws
        /// before any field is assigned.
        /// </summary>
        public void Carregar()
        {
            // Uses the overload with CommandType.StoredProcedure and no parameter values, unlike
            // Pesquisar(), which passes values for the same procedure.
            DataSet dsConsultaObjeto = SqlHelper.ExecuteDataset(v_connectionstring, CommandType.StoredProcedure, c_pr_seleciona);

            // Each line turns a DBNull column into an empty string. Any other value goes through
            // ToString, so a stored NULL loads the same as an empty string.
            v_Caminha_Ftp_Producao = dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminha_Ftp_Producao"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminha_Ftp_Producao"].ToString();
            v_Usuario_Ftp_Producao = dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Ftp_Producao"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Ftp_Producao"].ToString();
            v_Senha_Usuario_Ftp_Producao = dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Ftp_Producao"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Ftp_Producao"].ToString();
            v_Caminho_Ftp_Teste = dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Ftp_Teste"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Ftp_Teste"].ToString();
            v_Usuario_Ftp_Teste = dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Ftp_Teste"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Ftp_Teste"].ToString();
            v_Senha_Usuario_Ftp_Teste = dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Ftp_Teste"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Ftp_Teste"].ToString();
            v_Caminho_Ftp_Contingencia = dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Ftp_Contingencia"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Ftp_Contingencia"].ToString();
            v_Usuario_Ftp_Contingencia = dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Ftp_Contingencia"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Ftp_Contingencia"].ToString();
            v_Senha_Usuario_Ftp_Contingencia = dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Ftp_Contingencia"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Ftp_Contingencia"].ToString();
            v_Caminho_Vss_Desenvolvimento = dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Vss_Desenvolvimento"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Vss_Desenvolvimento"].ToString();
            v_Usuario_Vss_Desenvolvimento = dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Vss_Desenvolvimento"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Vss_Desenvolvimento"].ToString();
            v_Senha_Usuario_Vss_Desenvolvimento = dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Vss_Desenvolvimento"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Vss_Desenvolvimento"].ToString();
            v_Caminho_VSS_Teste = dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_VSS_Teste"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_VSS_Teste"].ToString();
            v_Usuario_VSS_Teste = dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_VSS_Teste"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_VSS_Teste"].ToString();
            v_Senha_Usuario_VSS_Teste = dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_VSS_Teste"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_VSS_Teste"].ToString();
            v_Caminho_Vss_Producao = dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Vss_Producao"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Caminho_Vss_Producao"].ToString();
            v_Usuario_Vss_Producao = dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Vss_Producao"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Usuario_Vss_Producao"].ToString();
            v_Senha_Usuario_Vss_Producao = dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Vss_Producao"] == System.Convert.DBNull ? string.Empty : dsConsultaObjeto.Tables[0].Rows[0]["ds_Senha_Usuario_Vss_Producao"].ToString();


            // Disposed once all fields are copied, since nothing keeps a reference to the DataSet.
            dsConsultaObjeto.Dispose();
        }


        #endregion


    }
}
