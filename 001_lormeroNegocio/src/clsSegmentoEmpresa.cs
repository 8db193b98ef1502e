using System;
using System.Data;
using System.Xml;
using System.IO;
using lormero.AcessoDados;

namespace lormero.Negocio
{
    /// <summary>
    ///     Regras de negócio referente ao segmento de empresa
    /// </summary>
    public class clsSegmentoEmpresa : clsBase
    {

        #region Constantes

        private const string c_pr_inclui = "pr_admin_segmento_empresa_inclui";
        private const string c_pr_altera = "pr_admin_segmento_empresa_altera";
        private const string c_pr_seleciona = "pr_admin_segmento_empresa_seleciona";
        private const string c_pr_seleciona_paginada = "pr_admin_segmento_empresa_seleciona_paginada";
        private const string c_pr_exclui = "pr_admin_segmento_empresa_exclui";

        #endregion

        #region Variáveis Locais

        private int v_cd_admin_segmento_empresa;
        private string v_ds_segmento_empresa;
        private string v_ds_pasta;

        #endregion

        #region Propriedades

        /// <summary>
        /// Código da empresa admin
        /// </summary>
        public int CodigoEmpresaAdmin
        {
            set { v_cd_admin_segmento_empresa = value; }
            get { return v_cd_admin_segmento_empresa; }
        }

        /// <summary>
        /// Nome da empresa admin
        /// </summary>
        public string NomeEmpresa
        {
            set { v_ds_segmento_empresa = value; }
            get { return v_ds_segmento_empresa; }
        }

        /// <summary>
        /// Pasta da empresa admin
        /// </summary>
        public string Pasta
        {
            set { v_ds_pasta = value; }
            get { return v_ds_pasta; }
        }
        #endregion

        /// <summary>
        /// Inicializa um novo objeto da classe clsSegmentoEmpresa
        /// </summary>
        public clsSegmentoEmpresa()
        {
            // int.MinValue marks the code as not set. Carregar also uses it when the column is
            // DBNull.
            v_cd_admin_segmento_empresa = int.MinValue;
            v_ds_segmento_empresa = string.Empty;
            v_ds_pasta = string.Empty;
        }

        /// <summary>
        /// Insere novo empresa admin
        /// </summary>
        /// <param name="codigoUsuario">Código do usuário</param>
        public void Inserir(int codigoUsuario)
        {
            // Parameters are positional: the XML document first, then the user code.
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_inclui, MinValueToNull(GerarXml(), codigoUsuario));
        }

        /// <summary>
        /// Altera os dados da empresa admin
        /// </summary>
        /// <param name="codigoUsuario">Código do usuário</param>
        public void Alterar(int codigoUsuario)
        {
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_altera, MinValueToNull(GerarXml(), codigoUsuario));
        }

        /// <summary>
        /// Gera o XMl de entrada para as stored procedures
        /// </summary>
        private string GerarXml()
        {
            StringWriter sw = new StringWriter();
            XmlWriter xmlWriter = new XmlTextWriter(sw);
            // These element and attribute names are what the inclui and altera procedures receive,
            // so renaming any of them changes the input those procedures see.
            xmlWriter.WriteStartElement("xml");
            xmlWriter.WriteStartElement("dados_empresa_admin");
            xmlWriter.WriteStartElement("dado_empresa_admin");
            clsUtil.EscreverAtributo(xmlWriter, "cd_admin_segmento_empresa", v_cd_admin_segmento_empresa);
            clsUtil.EscreverAtributo(xmlWriter, "ds_segmento_empresa", v_ds_segmento_empresa);
            clsUtil.EscreverAtributo(xmlWriter, "ds_pasta", v_ds_pasta);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Close flushes the writer into sw. ToString before this could return incomplete XML.
            xmlWriter.Close();

            return sw.ToString();
        }
        /// <summary>
        /// Exclui os dados da empresa admin
        /// </summary>
        /// <param name="codigoEmpresa">Código da empresa admin</param>
        /// <param name="codigoUsuario">Código do usuário</param>
        public void Excluir(int codigoEmpresa, int codigoUsuario)
        {
            // Parameters are positional: the segment code first, then the user code.
            SqlHelper.ExecuteNonQuery(v_connectionstring, c_pr_exclui, MinValueToNull(codigoEmpresa, codigoUsuario));
        }

        /// <summary>
        ///  Seleciona as informaões das empresas admin
        /// </summary>
        public DataTable Pesquisar()
        {
            // This calls the same procedure as Carregar, but its single parameter is null instead
            // of a segment code.
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona, MinValueToNull(new object[1])).Tables[0];
        }

        /// <summary>
        /// Seleciona as informaões do empresa admin
        /// </summary>
        /// <param name="codigoEmpresa">Código da empresa admin</param>
        public void Carregar(int codigoEmpresa)
        {
            DataSet ds = SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona, MinValueToNull(new object[] { codigoEmpresa }));

            // If the procedure returns no row, Rows[0] throws after this line, so the code changes
            // while the name and folder keep their previous values.
            v_cd_admin_segmento_empresa = codigoEmpresa;
            v_ds_segmento_empresa = ds.Tables[0].Rows[0]["ds_segmento_empresa"] == Convert.DBNull ? string.Empty : ds.Tables[0].Rows[0]["ds_segmento_empresa"].ToString();
            v_ds_pasta = ds.Tables[0].Rows[0]["ds_pasta"] == Convert.DBNull ? string.Empty : ds.Tables[0].Rows[0]["ds_pasta"].ToString();
            // This overwrites the code set above with the value read from the row.
            v_cd_admin_segmento_empresa = ds.Tables[0].Rows[0]["cd_admin_segmento_empresa"] == Convert.DBNull ? int.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["cd_admin_segmento_empresa"]);
            // Dispose runs only when every read above succeeds.
            ds.Dispose();
        }
    }
}
