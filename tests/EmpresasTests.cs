/*
 * Drives the company page through search, grid paging and sorting, inclusion, editing, exclusion
 * and the contracts list. It checks the results on both database servers, in the list files and in
 * the test mailbox. Helpers reach the data directly: Consultar writes or reads on both servers so
 * their codes stay in step, Perfis calls a company's own database, and ListaSharePoint locates a
 * list file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// Tela de empresas (padraoEmpresa.aspx).
    /// </summary>
    public class EmpresasTests
    {
        /// <summary>O arquivo em que o substituto do SharePoint guarda uma lista.</summary>
        public static string ListaSharePoint(string site, string lista)
        {
            // Builds the same path as ClientContext from the temp folder, the escaped site URL and
            // the escaped list title, so tests read what the pages wrote.
            return Path.Combine(Path.GetTempPath(), "sharepoint", Uri.EscapeDataString(site), Uri.EscapeDataString(lista) + ".txt");
        }

        /// <summary>
        /// Opens the page, starts an inclusion and confirms it with segment, user limit,
        /// implementer and company 1. Returns the resulting HTML.
        /// </summary>
        private static string Incluir(Navegador n, string nome)
        {
            n.Get("padraoEmpresa.aspx");
            n.Clicar("btnIncluir");
            return n.Clicar("btnConfirmar", new Dictionary<string, string> {
                { "txtNome", nome }, { "cboSegmentoEmpresa", "1" }, { "txtNumeroMaximoUsuario", "5" },
                { "cboSegmentoEmpresaModelo", "1" }, { "txtImplantador", "implantador@empresa.example" }, { "cboEmpresa", "1" } });
        }

        private static string Pesquisar(Navegador n, string nome)
        {
            n.Get("padraoEmpresa.aspx");
            return n.Clicar("btnPesquisar", new Dictionary<string, string> { { "txtNomePesq", nome } });
        }

        /// <summary>Roda nos dois servidores, que seguem com os mesmos códigos; devolve o da produção.</summary>
        private static object Consultar(string sql, object valor)
        {
            object retorno = null;
            // Homologation runs first and production last, so the value returned is production's.
            foreach (string conexao in new[] { Ambiente.Homologacao, Ambiente.Producao })
                using (MySqlConnection cn = new MySqlConnection(conexao))
                {
                    cn.Open();
                    MySqlCommand cmd = new MySqlCommand(sql, cn);
                    cmd.Parameters.AddWithValue("@valor", valor);
                    retorno = cmd.ExecuteScalar();
                }
            return retorno;
        }

        private static int Perfis(string ip, string banco)
        {
            // Connects straight to the company's own database, named by its folder, on the given
            // server.
            using (MySqlConnection cn = new MySqlConnection("SERVER=" + ip + ";DATABASE=" + banco + ";USER ID=user_bd;PWD=SENHA_BANCO"))
            {
                cn.Open();
                MySqlCommand cmd = new MySqlCommand("pr_perfil_seleciona", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // With both filters NULL, the procedure lists every profile, and the rows are
                // counted.
                cmd.Parameters.AddWithValue("cd_perfil", DBNull.Value);
                cmd.Parameters.AddWithValue("ds_perfil", DBNull.Value);
                int linhas = 0;
                using (MySqlDataReader r = cmd.ExecuteReader())
                    while (r.Read()) linhas++;
                return linhas;
            }
        }

        [Fact]
        public void Pesquisar_PorParteDoNome()
        {
            Navegador n = Navegador.Logado();
            Assert.Contains("Empresa Modelo", Pesquisar(n, "Modelo"));
            Assert.DoesNotContain("Empresa Modelo", Pesquisar(n, "NenhumaAssim"));
        }

        [Fact]
        public void Grade_PaginaEOrdenaPelaColuna()
        {
            string marca = Guid.NewGuid().ToString("N").Substring(0, 8);
            for (int i = 0; i <= 10; i++)
                Consultar("INSERT INTO empresa_admin (ds_empresa, ds_pasta) VALUES (CONCAT('Grade " + marca + " ', @valor), CONCAT('p" + marca + "', 10 - @valor))", i.ToString("00"));
            try
            {
                Navegador n = Navegador.Logado();
                string r = Pesquisar(n, marca);
                Assert.Equal("00", Regex.Match(r, "<td>Grade " + marca + " (\\d\\d)</td>").Groups[1].Value);

                // The next-page link must show row 10 and no longer row 00.
                r = n.ClicarNoGrid("&gt;<");
                Assert.Contains("<td>Grade " + marca + " 10</td>", r);
                Assert.DoesNotContain("<td>Grade " + marca + " 00</td>", r);

                // Sorting by the Pasta column puts Grade 10 first, since its folder is the one
                // ending in 0.
                r = n.ClicarNoGrid("Pasta<");
                Assert.Equal("10", Regex.Match(r, "<td>Grade " + marca + " (\\d\\d)</td>").Groups[1].Value);
            }
            finally
            {
                // sem banco, elas não podem ficar para as outras telas
                Consultar("DELETE FROM empresa_admin WHERE ds_empresa LIKE @valor", "Grade " + marca + " %");
            }
        }

        [Fact]
        public void Incluir_CriaNosDoisServidoresAvisaESharePoint()
        {
            string marca = Guid.NewGuid().ToString("N").Substring(0, 8);
            string nome = "Nova Empresa " + marca, pasta = "NovaEmpresa" + marca;
            // Starts one second early, as a margin for messages written in the same second the
            // test starts.
            DateTime inicio = DateTime.UtcNow.AddSeconds(-1);
            Navegador n = Navegador.Logado();
            Assert.Contains("Inclusão efetuada com sucesso.", Incluir(n, nome));

            // The folder is the name without its space, and the model's three profiles exist in
            // the new database on both servers.
            Assert.Equal(3, Perfis("127.0.0.1", pasta));
            Assert.Equal(3, Perfis("127.0.0.2", pasta));
            Assert.Contains(Uri.EscapeDataString(nome), File.ReadAllText(ListaSharePoint("http://127.0.0.1/sharepoint/", "Empresas")));
            // Exactly one notification for this company must have arrived, naming the three
            // recipients.
            string aviso = Ambiente.Mensagens(inicio).Single(m => m.Contains("Nova empresa criada: " + nome));
            foreach (string destino in new[] { "implantador@empresa.example", "operacao@empresa.example", "admin@empresa.example" })
                Assert.Contains(destino, aviso);

            // Names containing Demo or Teste get a message citing that word in quotes. Replacing
            // the quotes makes the check hold whether or not the page encoded them.
            Assert.Contains("literal &#39;DEMO&#39;", Incluir(n, "Loja Demo " + marca).Replace("'", "&#39;"));
            Assert.Contains("literal &#39;TESTE&#39;", Incluir(n, "Teste " + marca).Replace("'", "&#39;"));
        }

        [Fact]
        public void EditarEExcluir()
        {
            string marca = Guid.NewGuid().ToString("N").Substring(0, 8);
            Navegador n = Navegador.Logado();
            Incluir(n, "Editavel " + marca);

            Pesquisar(n, marca);
            string r = n.Clicar(UsuariosTests.CampoDaLinha(n.Html, "Editavel " + marca, "btnEditar"));
            Assert.Contains("value=\"Editavel " + marca + "\"", r);
            // The edit form shows the name and the folder, which is the name without the space.
            Assert.Contains("value=\"Editavel" + marca + "\"", r);
            r = n.Clicar("btnConfirmar", new Dictionary<string, string> { { "txtNome", "Editada " + marca } });
            Assert.Contains("Alteração efetuada com sucesso.", r);
            // After renaming, the parent company code is still 1, the company chosen at inclusion.
            Assert.Equal(1, Convert.ToInt32(Consultar("SELECT cd_empresa_admin_matriz FROM empresa_admin WHERE ds_empresa = @valor", "Editada " + marca)));

            Pesquisar(n, marca);
            Assert.Contains("Editada " + marca, n.Html);
            r = n.Clicar(UsuariosTests.CampoDaLinha(n.Html, "Editada " + marca, "btnExcluir"));
            Assert.Contains("Empresa excluído com sucesso.", r);
            Assert.DoesNotContain("Editada " + marca, Pesquisar(n, marca));
        }

        [Fact]
        public void Contratos_LeEIncluiNaListaDoSharePoint()
        {
            string arquivo = ListaSharePoint("http://portal.empresa.example:3030/", "Contratos");
            int antes = File.Exists(arquivo) ? File.ReadAllLines(arquivo).Length : 0;
            Navegador n = Navegador.Logado();
            n.Get("padraoEmpresa.aspx");
            // Each Contratos click appends one item to the list file, so two clicks add two lines,
            // the last titled with the test contract.
            n.PostBack("", "", new Dictionary<string, string> { { "Button1", "Contratos" } });
            n.PostBack("", "", new Dictionary<string, string> { { "Button1", "Contratos" } });
            string[] itens = File.ReadAllLines(arquivo);
            Assert.Equal(antes + 2, itens.Length);
            Assert.Contains("Title=TESTE%20CONTRATO", itens.Last());
        }
    }
}
