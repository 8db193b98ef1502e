/*
 * Exercises SqlHelper and the user and company business classes against the database. Each test
 * gets a request context whose session holds the encrypted connection strings that the business
 * classes read. Tests build unique e-mails or names from a Guid so that reruns on the same data do
 * not collide. Login codes, blocking, password change, paged search and the creation of a company
 * database on both servers are checked through the values the procedures return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using lormero.AcessoDados;
using lormero.Negocio;
using MySqlConnector;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// SqlHelper e as regras das procedures, pelas classes de negócio como as páginas as chamam.
    /// </summary>
    public class BancoTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test starts with a fresh HttpContext and
        /// session.
        /// </summary>
        public BancoTests()
        {
            Ambiente.Requisicao();
        }

        /// <summary>
        /// Recreated on every run with three parameters and two result sets. The first result set
        /// echoes the arguments, so each way of passing values can be read back.
        /// </summary>
        private static void CriarProcedureDeTeste()
        {
            using (MySqlConnection cn = new MySqlConnection(Ambiente.Producao))
            {
                cn.Open();
                new MySqlCommand("DROP PROCEDURE IF EXISTS pr_teste_sqlhelper", cn).ExecuteNonQuery();
                new MySqlCommand(@"CREATE PROCEDURE pr_teste_sqlhelper(a INT, b VARCHAR(20), c INT)
                    BEGIN SELECT a, b, c; SELECT 'segunda' AS tabela; END", cn).ExecuteNonQuery();
            }
        }

        [Fact]
        public void SqlHelper_ValoresEmOrdemParametroPeloNomeNullEVariasTabelas()
        {
            CriarProcedureDeTeste();

            DataSet ds = SqlHelper.ExecuteDataset(Ambiente.Producao, "pr_teste_sqlhelper", 7, null);
            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal(7, Convert.ToInt32(ds.Tables[0].Rows[0]["a"]));
            Assert.Equal(DBNull.Value, ds.Tables[0].Rows[0]["b"]);
            Assert.Equal(DBNull.Value, ds.Tables[0].Rows[0]["c"]);
            Assert.Equal("segunda", ds.Tables[1].Rows[0]["tabela"]);

            // Named out of order. Parameter a is never named and so arrives as NULL.
            ds = SqlHelper.ExecuteDataset(Ambiente.Producao, CommandType.StoredProcedure, "pr_teste_sqlhelper",
                new SqlParameter("@c", 3), new SqlParameter("@b", "xyz"));
            Assert.Equal(DBNull.Value, ds.Tables[0].Rows[0]["a"]);
            Assert.Equal("xyz", ds.Tables[0].Rows[0]["b"]);
            Assert.Equal(3, Convert.ToInt32(ds.Tables[0].Rows[0]["c"]));

            // ExecuteScalar returns the first column of the first row, which is a, here 9.
            Assert.Equal(9, Convert.ToInt32(SqlHelper.ExecuteScalar(Ambiente.Producao, CommandType.StoredProcedure,
                "pr_teste_sqlhelper", new SqlParameter("@a", 9))));
        }

        private static clsUsuario NovoUsuario(string email)
        {
            clsUsuario u = new clsUsuario();
            u.Email = email;
            u.Senha = "inicial1";
            u.CodigoUsuario = 1;
            u.Inserir();
            return u;
        }

        /// <summary>
        /// Reads cd_retorno and ind_bloqueado from the first row the login procedure returns. The
        /// test shows 0 for success, 1 for an unknown e-mail, 2 for a wrong password and 4 for a
        /// blocked account.
        /// </summary>
        private static int Login(string email, string senha, out int bloqueado)
        {
            clsUsuario u = new clsUsuario();
            u.Email = email;
            u.SenhaAdministrador = senha;
            DataRow r = u.Login().Tables[0].Rows[0];
            bloqueado = Convert.ToInt32(r["ind_bloqueado"]);
            return Convert.ToInt32(r["cd_retorno"]);
        }

        [Fact]
        public void Login_CodigosEBloqueioNaTerceiraSenhaErrada()
        {
            int bloqueado;
            string email = "login." + Guid.NewGuid().ToString("N") + "@empresa.example";
            NovoUsuario(email);

            Assert.Equal(1, Login("ninguem@empresa.example", "x", out bloqueado));
            Assert.Equal(0, Login(email, "inicial1", out bloqueado));

            // um acerto zera a contagem de erros
            Assert.Equal(2, Login(email, "errada", out bloqueado));
            Assert.Equal(2, Login(email, "errada", out bloqueado));
            Assert.Equal(0, Login(email, "inicial1", out bloqueado));

            // From here come three wrong passwords in a row. The flag is still 0 after the first
            // and is 1 after the third, after which even the right password returns 4.
            Assert.Equal(2, Login(email, "errada", out bloqueado));
            Assert.Equal(0, bloqueado);
            Assert.Equal(2, Login(email, "errada", out bloqueado));
            Assert.Equal(2, Login(email, "errada", out bloqueado));
            Assert.Equal(1, bloqueado);
            Assert.Equal(4, Login(email, "inicial1", out bloqueado));

            // a senha nova (troca com ind_troca_senha 1) desbloqueia
            clsUsuario u = new clsUsuario();
            u.Email = email;
            u.Senha = "nova1234";
            Assert.True(u.TrocaSenha(true));
            Assert.Equal(0, Login(email, "nova1234", out bloqueado));
        }

        [Fact]
        public void TrocaSenha_ExigeASenhaAtual()
        {
            int bloqueado;
            string email = "troca." + Guid.NewGuid().ToString("N") + "@empresa.example";
            NovoUsuario(email);

            // With false, the change checks SenhaAdministradorAntiga against the stored password
            // and stores SenhaAdministrador as the new one.
            clsUsuario u = new clsUsuario();
            u.Email = email;
            u.SenhaAdministradorAntiga = "outra";
            u.SenhaAdministrador = "trocada1";
            Assert.False(u.TrocaSenha(false));

            u.SenhaAdministradorAntiga = "inicial1";
            Assert.True(u.TrocaSenha(false));
            Assert.Equal(2, Login(email, "inicial1", out bloqueado));
            Assert.Equal(0, Login(email, "trocada1", out bloqueado));

            // An e-mail with no user makes the change return false rather than throw, which is how
            // the forgotten-password page reports an unknown user.
            u = new clsUsuario();
            u.Email = "ninguem@empresa.example";
            u.Senha = "x";
            Assert.False(u.TrocaSenha(true));
        }

        [Fact]
        public void PesquisaPaginada_TrazAPaginaEOTotal()
        {
            string marca = Guid.NewGuid().ToString("N").Substring(0, 8);
            for (int i = 0; i < 3; i++)
                NovoUsuario("pagina" + i + "." + marca + "@empresa.example");

            // Sorted by e-mail descending, the three matching users are pagina2, pagina1 and
            // pagina0. Page 2 of size 2 holds only pagina0, while the second table carries the
            // total of 3.
            DataSet ds = new clsUsuario().Pesquisar(marca, int.MinValue, 2, 2, "ds_email desc");
            Assert.Equal(3, Convert.ToInt32(ds.Tables[1].Rows[0][0]));
            Assert.Single(ds.Tables[0].Rows);
            Assert.Equal("pagina0." + marca + "@empresa.example", ds.Tables[0].Rows[0]["ds_email"]);
        }

        [Fact]
        public void Empresa_InserirCriaOBancoDaEmpresaAPartirDoModelo()
        {
            string pasta = "teste_banco_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            clsEmpresa e = new clsEmpresa();
            e.NomeEmpresa = "Empresa " + pasta;
            e.Banco = pasta;
            e.NomeBanco = pasta;
            e.CodigoEmpresaModelo = 1;
            e.IPPRoducao = "127.0.0.1";
            e.UsuarioInclusao = "admin@empresa.example";
            // Inserir returns the new company's code. The three profiles found next come from the
            // model company named in CodigoEmpresaModelo.
            int codigo = e.Inserir(1);

            DataTable perfis = new clsEmpresa().PesquisarPerfil(codigo);
            Assert.Equal(3, perfis.Rows.Count);
            Assert.Contains(perfis.Select(), r => r["ds_perfil"].ToString() == "Administrador");

            // como a página, cria também na homologação com o mesmo objeto, e os dois servidores seguem com os mesmos códigos
            System.Web.HttpContext.Current.Session["v_connectionstring"] = clsBase.Encrypt(Ambiente.Homologacao, "CHAVE_SECRETA", true);
            e.IPPRoducao = "127.0.0.2";
            // Inserting the same object again under the homologation session returns the same
            // code. Banco then holds the encrypted connection string of the new database on the
            // homologation server.
            Assert.Equal(codigo, e.Inserir(1));
            Assert.Equal(3, new clsEmpresa().PesquisarPerfil(codigo).Rows.Count);
            clsEmpresa homologacao = new clsEmpresa();
            homologacao.Carregar(codigo);
            Assert.Equal("SERVER=127.0.0.2;DATABASE=" + pasta + ";Persist Security Info=false;USER ID=user_bd;PWD=SENHA_BANCO",
                clsBase.Decrypt(homologacao.Banco, "CHAVE_SECRETA", true));

            // a pasta cujo banco já existe é recusada sem deixar a empresa cadastrada
            Assert.ThrowsAny<Exception>(() => e.Inserir(1));
            using (MySqlConnection cn = new MySqlConnection(Ambiente.Homologacao))
            {
                cn.Open();
                MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM empresa_admin WHERE ds_pasta = @pasta", cn);
                cmd.Parameters.AddWithValue("@pasta", pasta);
                Assert.Equal(1, Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }
    }
}
