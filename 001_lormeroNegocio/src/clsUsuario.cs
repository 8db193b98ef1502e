/*
 * Manages an admin user account. Password values set through properties are kept only as Base64
 * SHA-1 hashes. Each method builds SqlParameter arrays or positional object arrays and runs a
 * named stored procedure through SqlHelper against v_connectionstring. Inserir and Alterar turn
 * the user, its company rows (EmpresaAdmin) and its IP filters (FiltroIps) into one XML document.
 * They store that document centrally and then send it to each company's own database, reached by
 * decrypting clsEmpresa.Banco. Abilitar also spans two databases, using the connection string
 * returned by its first procedure. Callers must fill Email, Codigo and the tables before calling a
 * method that reads them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using lormero.AcessoDados;

namespace lormero.Negocio
{
    /// <summary>
    /// Classe de contrato de dados com a tabela usuario_admin_admin
    /// </summary>
    public class clsUsuario :
    /// <summary>
    /// Herda da classe clsBase
    /// </summary>
        clsBase
    {
        #region Constates

        /// <summary>
        /// Constante pr_usuario_admin_login
        /// </summary>
        private const string c_pr_login = "pr_usuario_admin_login";

        /// <summary>
        /// Constante pr_usuario_admin_libera_sessao
        /// </summary>
        private const string c_pr_logout = "pr_usuario_admin_libera_sessao";

        /// <summary>
        /// Constante pr_usuario_admin_inclui
        /// </summary>
        private const string c_pr_inclui = "pr_usuario_admin_inclui";

        /// <summary>
        /// Constante pr_usuario_admin_sistema_inclui
        /// </summary>
        private const string c_pr_sistema_inclui = "pr_usuario_admin_sistema_inclui";

        /// <summary>
        /// Constante pr_usuario_admin_altera
        /// </summary>
        private const string c_pr_altera = "pr_usuario_admin_altera";

        /// <summary>
        /// Constante pr_usuario_admin_sistema_altera
        /// </summary>
        private const string c_pr_sistema_altera = "pr_usuario_admin_sistema_altera";

        /// <summary>
        /// Constante pr_usuario_admin_seleciona
        /// </summary>
        private const string c_pr_seleciona = "pr_usuario_admin_seleciona";

        /// <summary>
        /// Constante pr_usuario_admin_exclui
        /// </summary>
        private const string c_pr_exclui = "pr_usuario_admin_exclui";

        /// <summary>
        /// Constante pr_usuario_admin_sistema_exclui
        /// </summary>
        private const string c_pr_sistema_exclui = "pr_usuario_admin_sistema_exclui";

        /// <summary>
        /// Constante pr_usuario_admin_troca_senha
        /// </summary>
        private const string c_pr_troca_senha = "pr_usuario_admin_troca_senha";

        /// <summary>
        /// Constante pr_usuario_admin_desbloqueia
        /// </summary>
        private const string c_pr_desbloqueia = "pr_usuario_admin_desbloqueia";

        /// <summary>
        /// Constanta pr_usuario_admin_seleciona_paginada
        /// </summary>
        private const string c_pr_usuario_admin_seleciona_paginada = "pr_usuario_admin_seleciona_paginada";

        /// <summary>
        /// Constanta pr_usuario_admin_habilitar
        /// </summary>
        private const string c_pr_usuario_admin_habilitar = "pr_usuario_admin_habilitar";

        /// <summary>
        /// Constanta pr_usuario_habilitar
        /// </summary>
        private const string c_pr_usuario_habilitar = "pr_usuario_habilitar";

        /// <summary>
        /// Constanta pr_usuario_seleciona
        /// </summary>
        private const string c_pr_usuario_seleciona = "pr_usuario_seleciona";

        #endregion

        #region Variáveis

        /// <summary>
        /// Variável que armazenará o campo ds_senha da tabela usuario_admin_admin
        /// na forma de hash
        /// </summary>
        private string v_ds_senha = string.Empty;

        /// <summary>
        /// Variável que armazenará o campo ds_senha_antiga da tabela usuario_admin_admin
        /// na forma de hash
        /// </summary>
        private string v_ds_senha_antiga = string.Empty;
        /// <summary>
        /// Variável que armazenará o campo ds_senha_administrador da tabela usuario_admin_admin
        /// na forma de hash
        /// </summary>
        private string v_ds_senha_administrador = string.Empty;

        /// <summary>
        /// Variável que armazenará o campo ds_senha_administrador_antiga da tabela usuario_admin_admin
        /// na forma de hash
        /// </summary>
        private string v_ds_senha_administrador_antiga = string.Empty;

        /// <summary>
        /// Variável que armazenará o campo ds_email da tabela usuario_admin_admin
        /// </summary>
        private string v_ds_email = string.Empty;

        /// <summary>
        /// Variável que armazenará o campo cd_usuario_admin_admin da tabela usuario_admin_admin
        /// </summary>
        private int v_cd_usuario_admin = int.MinValue;

        /// <summary>
        /// Variável que irá armazenar o campo fg_habilitado da tabela usuario_admin_admin
        /// </summary>
        private bool v_fg_habilitado = true;

        /// <summary>
        /// Variável que irá armazenar a lista de empresas do usuario_admin_admin
        /// é um datatable com cd_empresa_admin, ds_login, ds_senha
        /// </summary>
        private DataTable v_dt_empresa_admin = new DataTable();

        /// <summary>
        /// Variável que irá armazenar a lista de empresas do usuario_admin_admin
        /// anterior a alteração
        /// </summary>
        private DataTable v_dt_empresa_admin_anterior = new DataTable();

        /// <summary>
        /// Variável que irá armazenar a lista de filtro ips
        /// </summary>
        private DataTable v_nr_filtro_ip = new DataTable();
        #endregion

        #region Propriedades

        /// <summary>
        /// Propriedade Senha do tipo string (escrita)
        /// </summary>
        public string Senha
        {
            // The plain text is never stored. The setter keeps only the HashString result, and
            // with no getter the hash leaves this object only through TrocaSenha or the ds_senha
            // attribute written by Inserir.
            set { v_ds_senha = HashString(value); }
        }

        /// <summary>
        /// Propriedade SenhaAntiga do tipo string (escrita)
        /// </summary>
        public string SenhaAntiga
        {
            // Hashed like Senha. TrocaSenha sends it as @senha_antiga when blnNova is true.
            set { v_ds_senha_antiga = HashString(value); }
        }

        /// <summary>
        /// Propriedade SenhaAdministrador do tipo string (escrita)
        /// </summary>
        public string SenhaAdministrador
        {
            // Hashed like Senha. Login sends this value as @senha, and TrocaSenha sends it as
            // @nova_senha when blnNova is false.
            set { v_ds_senha_administrador = HashString(value); }
        }

        /// <summary>
        /// Propriedade SenhaAdministradorAntiga do tipo string (escrita)
        /// </summary>
        public string SenhaAdministradorAntiga
        {
            // Hashed like Senha. TrocaSenha sends it as @senha_antiga when blnNova is false.
            set { v_ds_senha_administrador_antiga = HashString(value); }
        }

        /// <summary>
        /// Propriedade Email do tipo string (leitura-escrita)
        /// </summary>
        public string Email
        {
            // Serves as the login in Login and as the user key in the system-side calls of
            // Abilitar, Alterar and TrocaSenha. GeraSenha also takes its letters from this value.
            get { return v_ds_email; }
            set { v_ds_email = value; }
        }

        /// <summary>
        /// Propriedade Codigo do tipo string (leitura-escrita)
        /// </summary>
        public int Codigo
        {
            // Starts as int.MinValue, which means no user is set. Abilitar, Alterar and Excluir
            // read it, so assign it before calling them.
            get { return v_cd_usuario_admin; }
            set { v_cd_usuario_admin = value; }
        }

        /// <summary>
        /// Propriedade FiltroIps do tipo DataTable (somente leitura)
        /// </summary>
        public DataTable FiltroIps
        {
            // Rows must have an nr_filtro_ip column, and Inserir and Alterar write one filtro_ip
            // element per row. The setter stores the reference it is given without copying rows.
            get { return v_nr_filtro_ip; }
            set { v_nr_filtro_ip = value; }
        }

        /// <summary>
        /// Propriedade EmpresaAdmin do tipo DataTable (somente leitura)
        /// </summary>
        public DataTable EmpresaAdmin
        {
            // Rows must have cd_empresa_admin, cd_perfil and fg_padrao columns. Each row also
            // drives one call into that company's database in Inserir and Alterar.
            get { return v_dt_empresa_admin; }
            set { v_dt_empresa_admin = value; }
        }

        /// <summary>
        /// Propriedade EmpresaAdmin do tipo DataTable (somente leitura)
        /// </summary>
        public DataTable EmpresaAdminAnterior
        {
            // Alterar matches this table against EmpresaAdmin by cd_empresa_admin and removes the
            // matched rows from it. After Alterar it holds only the dropped companies, so refill
            // it before calling Alterar again.
            get { return v_dt_empresa_admin_anterior; }
            set { v_dt_empresa_admin_anterior = value; }
        }

        /// <summary>
        /// Propriedade fg_habilitado, atualiza os campos fg_habilitado da tabela usuario_admin_admin e do banco do sistema 
        /// </summary>
        public bool Habilitado
        {
            // Abilitar sends the negation of this flag to both databases, so a value of true sends
            // a bit of 0.
            get { return v_fg_habilitado; }
            set { v_fg_habilitado = value; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor default, inicia as variáveis
        /// </summary>
        public clsUsuario()
        {
            // Sets the same defaults as the field initializers: empty hashes and e-mail,
            // int.MinValue as the unset code, enabled, and new empty tables.
            v_ds_senha = string.Empty;
            v_ds_senha_antiga = string.Empty;
            v_ds_senha_administrador = string.Empty;
            v_ds_senha_administrador_antiga = string.Empty;
            v_ds_email = string.Empty;
            v_cd_usuario_admin = int.MinValue;
            v_fg_habilitado = true;
            v_nr_filtro_ip = new DataTable();
            v_dt_empresa_admin = new DataTable();
            v_dt_empresa_admin_anterior = new DataTable();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Método de login, acessa banco guarda cd_usuario_admin_administrador na sessão
        /// </summary>
        public DataSet Login()
        {
            // Authenticates with Email and the hash set through SenhaAdministrador, not through
            // Senha. The procedure's result sets are returned unchanged for the caller to read.
            SqlParameter[] parms = new SqlParameter[2];

            parms[0] = new SqlParameter(
                "@login",
                SqlDbType.VarChar);
            parms[0].Value = this.Email;

            parms[1] = new SqlParameter(
                "@senha",
                SqlDbType.VarChar);
            parms[1].Value = v_ds_senha_administrador;

            MinValueToNull(parms);

            return SqlHelper.ExecuteDataset(
                v_connectionstring, CommandType.StoredProcedure,
                c_pr_login, parms);

        }

        /// <summary>
        /// Método que atualiza os campos fg_habilitado da tabela usuario_admin_admin e do banco do sistema 
        /// </summary>
        public void Abilitar()
        {
            // Works in two steps. The central procedure updates the user by Codigo and returns an
            // encrypted connection string. That string is decrypted and used to run a second
            // procedure, which updates the same user by e-mail.
            SqlParameter[] parms = new SqlParameter[2];

            parms[0] = new SqlParameter(
                "@cd_usuario_admin",
                SqlDbType.Int);
            parms[0].Value = v_cd_usuario_admin;

            parms[1] = new SqlParameter(
                "@fg_habilitado",
                SqlDbType.Bit);
            // Negated: with Habilitado true the bit sent is 0, and with false it is 1. The second
            // call follows the same rule.
            parms[1].Value = !v_fg_habilitado;

            MinValueToNull(parms);

            // The scalar result goes through ToString before Decrypt. If the procedure returns no
            // value, this line throws NullReferenceException and the second update never runs.
            string banco = Decrypt(SqlHelper.ExecuteScalar(
                v_connectionstring, CommandType.StoredProcedure,
                c_pr_usuario_admin_habilitar, parms).ToString(), "CHAVE_SECRETA", true);

            parms = new SqlParameter[2];

            parms[0] = new SqlParameter(
               "@ds_email",
               SqlDbType.VarChar);
            // The system-side procedure identifies the user by e-mail instead of the central code,
            // so Email must match the login stored there.
            parms[0].Value = v_ds_email;

            parms[1] = new SqlParameter(
                "@fg_habilitado",
                SqlDbType.Bit);
            parms[1].Value = !v_fg_habilitado;

            MinValueToNull(parms);

            SqlHelper.ExecuteNonQuery(
                banco, CommandType.StoredProcedure,
                c_pr_usuario_habilitar, parms);
        }

        /// <summary>
        /// Método de inclusão
        /// </summary>
        public void Inserir()
        {
            // Builds one XML document from the user, its companies and its IP filters, and stores
            // it centrally with CodigoUsuario as @cd_usuario_admin_inclusao. The same XML is then
            // sent to each company database listed in EmpresaAdmin.
            SqlParameter[] parms = new SqlParameter[2];

            parms[0] = new SqlParameter(
                "@xml_dados_usuario_admin",
                SqlDbType.NText);

            StringWriter sw = new System.IO.StringWriter();
            XmlWriter writer = new XmlTextWriter(sw);

            // The resulting shape is xml > dados_usuario_admin > dado_usuario_admin. Its
            // attributes hold the e-mail and the password hash, and its children are one
            // dado_usuario_empresa_admin per company row and one filtro_ip per IP row.
            writer.WriteStartElement("xml");
            writer.WriteStartElement("dados_usuario_admin");
            writer.WriteStartElement("dado_usuario_admin");

            // Attributes must come before the first child element, because XmlWriter throws
            // InvalidOperationException for an attribute written after element content. These two
            // calls must stay ahead of the loops.
            clsUtil.EscreverAtributo(writer, "ds_email", this.Email);
            clsUtil.EscreverAtributo(writer, "ds_senha", v_ds_senha);

            foreach (DataRow dr in v_dt_empresa_admin.Rows)
            {
                writer.WriteStartElement("dado_usuario_empresa_admin");
                // A DBNull column value is skipped by EscreverAtributo, so the attribute is just
                // left out. A missing column makes the DataRow indexer throw ArgumentException.
                clsUtil.EscreverAtributo(writer, "cd_empresa_admin", dr["cd_empresa_admin"]);
                clsUtil.EscreverAtributo(writer, "cd_perfil", dr["cd_perfil"]);
                clsUtil.EscreverAtributo(writer, "fg_padrao", dr["fg_padrao"]);
                writer.WriteEndElement();
            }

            foreach (DataRow dr in v_nr_filtro_ip.Rows)
            {
                writer.WriteStartElement("filtro_ip");
                clsUtil.EscreverAtributo(writer, "nr_filtro_ip", dr["nr_filtro_ip"]);
                writer.WriteEndElement();
            }
            
            // These three closes match the three start elements above. Close then flushes the
            // writer, so sw holds the whole document.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Close();

            parms[0].Value = sw.ToString();

            parms[1] = new SqlParameter(
                "@cd_usuario_admin_inclusao",
                SqlDbType.Int);
            // The author code comes from CodigoUsuario, which is a different value from this
            // object's Codigo.
            parms[1].Value = CodigoUsuario;

            MinValueToNull(parms);

            SqlHelper.ExecuteNonQuery(
                v_connectionstring, CommandType.StoredProcedure,
                c_pr_inclui, parms);

            // One clsEmpresa object is reused. Each Carregar call reloads it for the current row,
            // so Banco belongs to the company being processed.
            clsEmpresa objEmpresa = new clsEmpresa();

            foreach (DataRow dr in v_dt_empresa_admin.Rows)
            {
                objEmpresa.Carregar(Convert.ToInt32(dr["cd_empresa_admin"]));

                parms = new SqlParameter[2];

                parms[0] = new SqlParameter(
                    "@xml_dados_usuario_admin",
                    SqlDbType.NText);
                parms[0].Value = sw.ToString();

                parms[1] = new SqlParameter(
                    "@cd_empresa_admin",
                    SqlDbType.Int);
                parms[1].Value = dr["cd_empresa_admin"];

                // Banco holds an encrypted connection string, decrypted with the same fixed key
                // and flag used elsewhere in this class. If a company call throws, this method
                // does not undo the central insert or the earlier company inserts.
                SqlHelper.ExecuteNonQuery(
                    Decrypt(
                    objEmpresa.Banco,
                    "CHAVE_SECRETA",
                    true),
                    CommandType.StoredProcedure,
                    c_pr_sistema_inclui, parms);
            }
        }

        /// <summary>
        /// Método de alteração
        /// </summary>
        public void Alterar()
        {
            // Uses the same XML shape as Inserir, with cd_usuario_admin added. The user is updated
            // centrally, then each company database is brought in line by comparing EmpresaAdmin
            // with EmpresaAdminAnterior.
            SqlParameter[] parms = new SqlParameter[2];

            parms[0] = new SqlParameter(
                "@xml_dados_usuario_admin",
                SqlDbType.NText);

            StringWriter sw = new System.IO.StringWriter();
            XmlWriter writer = new XmlTextWriter(sw);

            writer.WriteStartElement("xml");
            writer.WriteStartElement("dados_usuario_admin");
            writer.WriteStartElement("dado_usuario_admin");

            clsUtil.EscreverAtributo(writer, "cd_usuario_admin", v_cd_usuario_admin);
            clsUtil.EscreverAtributo(writer, "ds_email", this.Email);
            // The password attribute carries the literal text remover rather than a hash. Password
            // values change only through TrocaSenha.
            clsUtil.EscreverAtributo(writer, "ds_senha", "remover");

            foreach (DataRow dr in v_dt_empresa_admin.Rows)
            {
                writer.WriteStartElement("dado_usuario_empresa_admin");
                clsUtil.EscreverAtributo(writer, "cd_empresa_admin", dr["cd_empresa_admin"]);
                clsUtil.EscreverAtributo(writer, "cd_perfil", dr["cd_perfil"]);
                clsUtil.EscreverAtributo(writer, "fg_padrao", dr["fg_padrao"]);
                writer.WriteEndElement();
            }

            foreach (DataRow dr in v_nr_filtro_ip.Rows)
            {
                writer.WriteStartElement("filtro_ip");
                clsUtil.EscreverAtributo(writer, "nr_filtro_ip", dr["nr_filtro_ip"]);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Close();

            parms[0].Value = sw.ToString();

            parms[1] = new SqlParameter(
                "@cd_usuario_admin_alteracao",
                SqlDbType.Int);
            parms[1].Value = CodigoUsuario;

            MinValueToNull(parms);

            SqlHelper.ExecuteNonQuery(
                v_connectionstring, CommandType.StoredProcedure,
                c_pr_altera, parms);

            clsEmpresa objEmpresa = new clsEmpresa();

            foreach (DataRow dr in v_dt_empresa_admin.Rows)
            {
                objEmpresa.Carregar(Convert.ToInt32(dr["cd_empresa_admin"]));

                parms = new SqlParameter[2];

                parms[0] = new SqlParameter(
                    "@xml_dados_usuario_admin",
                    SqlDbType.NText);
                parms[0].Value = sw.ToString();

                parms[1] = new SqlParameter(
                    "@cd_empresa_admin",
                    SqlDbType.Int);
                parms[1].Value = dr["cd_empresa_admin"];

                // Example: previous companies {1, 2}, current companies {2, 3}. Company 2 is found
                // in the previous table, so it is altered and its row removed. Company 3 is not
                // found, so it is inserted, and company 1 is left for the deletion loop below. The
                // filter is built as text such as cd_empresa_admin = 2, so the value must be
                // numeric.
                if (v_dt_empresa_admin_anterior.Select("cd_empresa_admin = " + dr["cd_empresa_admin"].ToString()).Length > 0)
                {
                    SqlHelper.ExecuteNonQuery(
                        Decrypt(
                        objEmpresa.Banco,
                        "CHAVE_SECRETA",
                        true),
                        CommandType.StoredProcedure,
                        c_pr_sistema_altera, parms);

                    // Removing the matched row is what leaves only dropped companies in
                    // EmpresaAdminAnterior. The removal also changes the caller's table, because
                    // the property returns this same reference.
                    v_dt_empresa_admin_anterior.Rows.Remove(
                        v_dt_empresa_admin_anterior.Select("cd_empresa_admin = " +
                        dr["cd_empresa_admin"].ToString())[0]);
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(
                    Decrypt(
                    objEmpresa.Banco,
                    "CHAVE_SECRETA",
                    true),
                    CommandType.StoredProcedure,
                    c_pr_sistema_inclui, parms);
                }
            }

            // Each company left here no longer includes this user, so the system-side delete runs
            // in its database, keyed only by Email.
            foreach (DataRow dr in v_dt_empresa_admin_anterior.Rows)
            {
                objEmpresa.Carregar(Convert.ToInt32(dr["cd_empresa_admin"]));

                parms = new SqlParameter[1];

                parms[0] = new SqlParameter(
                    "@ds_email",
                    SqlDbType.VarChar);
                parms[0].Value = this.Email;

                SqlHelper.ExecuteNonQuery(
                    Decrypt(
                    objEmpresa.Banco,
                    "CHAVE_SECRETA",
                    true),
                    CommandType.StoredProcedure,
                    c_pr_sistema_exclui, parms);
            }
        }

        /// <summary>
        /// Método de Exclusão
        /// </summary>
        public void Excluir()
        {
            // Deletes in the central database only, by Codigo, passing CodigoUsuario as
            // @cd_usuario_admin_alteracao. Unlike Alterar, it makes no calls into company
            // databases.
            SqlParameter[] parms = new SqlParameter[4];

            parms[0] = new SqlParameter(
                "@cd_usuario_admin",
                SqlDbType.Int);
            parms[0].Value = v_cd_usuario_admin;

            parms[1] = new SqlParameter(
                "@ds_email",
                SqlDbType.VarChar);
            parms[1].Value = null;

            parms[2] = new SqlParameter(
                "@cd_usuario_admin_alteracao",
                SqlDbType.Int);
            parms[2].Value = CodigoUsuario;

            parms[3] = new SqlParameter(
                "@cd_empresa_admin",
                SqlDbType.Int);
            parms[3].Value = null;

            MinValueToNull(parms);

            SqlHelper.ExecuteNonQuery(
                v_connectionstring, CommandType.StoredProcedure,
                c_pr_exclui, parms);
        }

        /// <summary>
        /// Método de pesquisa({cd_perfil}, login, nome)
        /// </summary>
        public DataSet Pesquisar(string email, int codigoEmpresa, 
            int pageSize, int pageNumber, string strSortExpression)
        {
            // The values are matched to the procedure's parameters by position. The array order,
            // with pageNumber before pageSize (unlike the method signature), must stay in step
            // with the procedure.
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_usuario_admin_seleciona_paginada,
                MinValueToNull(new object[] { email, codigoEmpresa, pageNumber, pageSize, strSortExpression }));
        }

        /// <summary>
        /// Método de pesquisa({cd_perfil}, login, nome)
        /// </summary>
        public DataSet Pesquisar(int codigoUsuario)
        {
            // Loads one user by the code passed in and ignores this object's Codigo.
            return SqlHelper.ExecuteDataset(v_connectionstring, c_pr_seleciona,
                MinValueToNull(new object[] { codigoUsuario }));
        }

        /// <summary>
        /// Reads the user's profile from one company database. banco is the encrypted connection
        /// string, and email is the second of six positional values. The first row's cd_perfil is
        /// returned. With no result table or no rows, the method returns -1.
        /// </summary>
        public int PesquisarPerfil(string email, string banco)
        {
            DataSet ds = SqlHelper.ExecuteDataset(Decrypt(
                        banco,
                        "CHAVE_SECRETA",
                        true), c_pr_usuario_seleciona,
                        MinValueToNull(new object[] { null, email, null, null, null, null }));

            return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? Convert.ToInt32(ds.Tables[0].Rows[0]["cd_perfil"]) : -1;

        }

        /// <summary>
        /// Método para gerar Hash da senha
        /// </summary>
        private string HashString(string Value)
        {
            // Hashes the UTF-8 bytes with SHA-1 and returns them as Base64. The 20 hash bytes
            // always give 28 characters, and equal inputs give equal strings. A null value makes
            // GetBytes throw ArgumentNullException.
            byte[] bytValue, bytHash;
            HashAlgorithm ha = new SHA1CryptoServiceProvider();

            bytValue = System.Text.Encoding.UTF8.GetBytes(Value);
            bytHash = ha.ComputeHash(bytValue);
            ha.Clear();

            return Convert.ToBase64String(bytHash);
        }

        /// <summary>
        /// Método para gerar senha de acordo com a aplicação
        /// </summary>
        public string GeraSenha()
        {
            string EstudadosOuDesempregados = "";
            string CaraPraBaixo = "";
            int Posicao = 0;
            string LoginDoUsuario = Email;
            Posicao = LoginDoUsuario.IndexOf("@", 0);
            // With no @, or an @ as the first character, both parts stay empty and the result is
            // just the six digits. A null Email throws at IndexOf above.
            if (Posicao > 0)
            {
                EstudadosOuDesempregados = LoginDoUsuario.Substring(0, Posicao);
                CaraPraBaixo = LoginDoUsuario.Substring(Posicao + 1);
                Posicao = CaraPraBaixo.IndexOf(".", 0);
                // A domain with no dot, or one starting with a dot, keeps all the text after the
                // @.
                if (Posicao > 0)
                {
                    CaraPraBaixo = CaraPraBaixo.Substring(0, Posicao);
                }
            }
            if (EstudadosOuDesempregados.Length > 4)
            {
                EstudadosOuDesempregados = EstudadosOuDesempregados.Substring(0, 2) +
                    EstudadosOuDesempregados.Substring
                    (EstudadosOuDesempregados.Length - 2);
            }
            if (CaraPraBaixo.Length > 4)
            {
                CaraPraBaixo = CaraPraBaixo.Substring(0, 2) + CaraPraBaixo.Substring
                    (CaraPraBaixo.Length - 2);
            }
            string Nrandom = "";
            byte[] bytAleatorio = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytAleatorio);
            }
            // Four random bytes are read as an unsigned integer, taken modulo 1000000 and
            // zero-padded. For example, 42 becomes 000042, so this block is always six characters.
            Nrandom = (BitConverter.ToUInt32(bytAleatorio, 0) % 1000000).ToString("000000");
            Nrandom = CaraPraBaixo + Nrandom + EstudadosOuDesempregados;
            // Domain part (up to 4) plus digits (6) plus local part (up to 4) is at most 14
            // characters. The cut keeps the domain part, the digits, and at most the start of the
            // local part.
            if (Nrandom.Length > 10)
            {
                return Nrandom.Substring(0, 10);
            }
            else
            {
                return Nrandom;
            }
        }
        /// <summary>
        /// Método de troca de senha RP_007 e RP_013
        /// </summary>
        public bool TrocaSenha(bool blnNova)
        {
            // Parâmetros
            SqlParameter[] parms = new SqlParameter[6];
            // blnNova picks the pair of hashes. True sends the Senha and SenhaAntiga hashes with
            // @ind_troca_senha 1, and false sends the SenhaAdministrador pair with 0. In both
            // cases the user is identified by Email and @fg_admin is 1.
            parms[0] = new SqlParameter
                (
                "@nova_senha",
                SqlDbType.VarChar
                );
            if (blnNova)
            {
                parms[0].Value = v_ds_senha;
            }
            else
            {
                parms[0].Value = v_ds_senha_administrador;
            }

            parms[1] = new SqlParameter
                (
                "@senha_antiga",
                SqlDbType.VarChar
                );
            if (blnNova)
            {
                parms[1].Value = this.v_ds_senha_antiga;
            }
            else
            {
                parms[1].Value = v_ds_senha_administrador_antiga;
            }

            parms[2] = new SqlParameter
                (
                "@ds_email",
                SqlDbType.VarChar
                );
            parms[2].Value = Email;

            parms[3] = new SqlParameter
                (
                "@ind_troca_senha",
                SqlDbType.Bit
                );

            if (blnNova)
                parms[3].Value = 1;
            else
                parms[3].Value = 0;

            parms[4] = new SqlParameter
                (
                "@ds_lembrete",
                SqlDbType.VarChar
                );
            parms[4].Value = "";

            parms[5] = new SqlParameter
                (
                "@fg_admin",
                SqlDbType.Bit
                );
            parms[5].Value = 1;
            // Converte valores para DBNull.Value
            MinValueToNull(parms);
            // Chama Procedure
            DataSet ds = SqlHelper.ExecuteDataset(
                v_connectionstring,
                CommandType.StoredProcedure,
                c_pr_troca_senha,
                parms);
            // Verifica se os dados da consulta estão preenchidos
            if (ds.Tables.Count > 0)
            {
                // cd_retorno is read from the first row: any nonzero value gives true and 0 gives
                // false. A missing table or an empty table also gives false, so a rejected change
                // and an empty result look the same to the caller.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return Convert.ToBoolean((Convert.ToInt32(ds.Tables[0].Rows[0]["cd_retorno"])));
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion

    }
}
