/*
 * Drives the user-management page end to end through a Navegador session, covering search with
 * sorting and paging, inclusion, editing, password reset, enable toggling, deletion and input
 * validation. Helpers find grid field names by regex over the returned HTML, fill the inclusion
 * form, and read the empresa_modelo database directly to check what the page stored. Each test
 * that creates a user builds a unique e-mail from a Guid fragment, and the edit test relies on the
 * IP filter and company row chosen inside Incluir.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// Tela de usuários (padraoUsuario.aspx).
    /// </summary>
    public class UsuariosTests
    {
        /// <summary>
        /// Connection string for the company database that the tests read to confirm what the page
        /// wrote.
        /// </summary>
        private const string BancoModelo = "SERVER=127.0.0.1;DATABASE=empresa_modelo;USER ID=user_bd;PWD=SENHA_BANCO";

        /// <summary>O nome do campo (ou botão) da linha do grid que tem o texto dado.</summary>
        public static string CampoDaLinha(string html, string texto, string campo)
        {
            // Each match is one table row: the tempered (?!<tr) group keeps a match from running
            // into the next row, and Singleline lets the dot cross line breaks.
            foreach (Match linha in Regex.Matches(html, "<tr[^>]*>((?:(?!<tr).)*?)</tr>", RegexOptions.Singleline))
                if (linha.Value.Contains(">" + texto + "<"))
                    return Regex.Match(linha.Value, "name=\"([^\"]*\\$" + campo + ")\"").Groups[1].Value;
            // Reached only when no row contains the text.
            throw new Exception("linha com " + texto + " não encontrada");
        }

        private static object PerfilNaEmpresa(string email)
        {
            using (MySqlConnection cn = new MySqlConnection(BancoModelo))
            {
                cn.Open();
                MySqlCommand cmd = new MySqlCommand("SELECT cd_perfil FROM usuario WHERE ds_email = @e", cn);
                cmd.Parameters.AddWithValue("@e", email);
                // ExecuteScalar returns null when no usuario row has this e-mail, and the edit
                // test relies on that to detect removal.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Inclui pela tela um usuário na empresa modelo com o perfil dado; devolve a senha.</summary>
        private static string Incluir(Navegador n, string email, string perfil)
        {
            n.Get("padraoUsuario.aspx");
            n.Clicar("btnIncluir");
            string chk = CampoDaLinha(n.Html, "Empresa Modelo", "chkSelecionado");
            // Keeps everything up to and including the last '$'. This row prefix builds the names
            // of sibling fields in the same row, such as ddlPerfil and rdbEmpresaPadrao.
            string linha = chk.Substring(0, chk.LastIndexOf('$') + 1);
            n.PostBack("lnkFiltroIps", "", new Dictionary<string, string> { { "txtFiltroIp", "10.1.2.3" } });
            Assert.Contains("10.1.2.3", n.Html);
            string r = n.Clicar("btnConfirmar", new Dictionary<string, string> {
                { "txtemail", email }, { chk, "on" }, { linha + "ddlPerfil", perfil },
                { linha + "rdbEmpresaPadrao", "rdbEmpresaPadrao" } });
            // The password is the confirmation text up to the next single quote, or an empty
            // string if the message is absent.
            return Regex.Match(r, "Senha do usuário é: ([^']+)'").Groups[1].Value;
        }

        private static string Pesquisar(Navegador n, string email)
        {
            n.Get("padraoUsuario.aspx");
            return n.Clicar("btnPesquisar", new Dictionary<string, string> { { "txtemailPesq", email } });
        }

        [Fact]
        public void Pesquisar_PorEmailEEmpresa()
        {
            Navegador n = Navegador.Logado();
            n.Get("padraoUsuario.aspx");
            // Searching by e-mail fragment and company 1 must list a planning user but not admin.
            string r = n.Clicar("btnPesquisar", new Dictionary<string, string> { { "txtemailPesq", "planejamento" }, { "cbdEmpresaPesq", "1" } });
            Assert.Contains("planejamento.um@empresa.example", r);
            Assert.DoesNotContain(">admin@empresa.example<", r);

            // ordenado pelo e-mail (o cabeçalho da coluna) e paginado de 10 em 10 (o link ">")
            for (int i = 0; i < 11; i++)
                SiteTests.NovoUsuario("zz" + i);
            // The eleven extra users guarantee more than one page of ten results.
            n.Clicar("btnPesquisar", new Dictionary<string, string> { { "txtemailPesq", "empresa.example" }, { "cbdEmpresaPesq", "-2147483648" } });
            r = n.ClicarNoGrid("E-mail");
            // After sorting by the E-mail header, the first e-mail cell on the page must be
            // admin's.
            Assert.Matches("^<td>admin@empresa.example</td>", Regex.Match(r, "<td>[^<]*@empresa.example</td>").Value);
            // "&gt;<" matches the encoded ">" text of the next-page link.
            r = n.ClicarNoGrid("&gt;<");
            Assert.DoesNotContain(">admin@empresa.example<", r);
            Assert.Contains("@empresa.example</td>", r);

            // depois de ordenar decrescente, uma nova pesquisa pagina na ordem padrão (e-mail crescente)
            n.ClicarNoGrid("E-mail");
            // The grid was left sorted descending; a fresh search must page in ascending e-mail
            // order again.
            n.Clicar("btnPesquisar");
            r = n.ClicarNoGrid("&gt;<");
            List<string> emails = new List<string>();
            foreach (Match m in Regex.Matches(r, "<td>([^<]*@empresa.example)</td>"))
                emails.Add(m.Groups[1].Value.ToUpperInvariant());
            Assert.True(emails.Count > 1);
            List<string> ordenados = new List<string>(emails);
            ordenados.Sort(StringComparer.Ordinal);
            // The second page is correct only if it is already ascending, that is, equal to its
            // own sorted copy.
            Assert.Equal(ordenados, emails);
        }

        [Fact]
        public void Incluir_CriaOUsuarioNaEmpresaComOPerfilEEleEntra()
        {
            Navegador n = Navegador.Logado();
            string email = "usuario." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            string senha = Incluir(n, email, "2");
            Assert.NotEmpty(senha);
            // The profile value "2" chosen in ddlPerfil must be stored as cd_perfil 2.
            Assert.Equal(2, Convert.ToInt32(PerfilNaEmpresa(email)));
            // Logging in with the returned password proves the new account works.
            Navegador.Logado(email, senha);
        }

        [Fact]
        public void Editar_LevaAsMudancasDeEmpresaAoBancoDaEmpresa()
        {
            Navegador n = Navegador.Logado();
            string email = "edicao." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            Incluir(n, email, "2");

            Pesquisar(n, email);
            string r = n.Clicar(CampoDaLinha(n.Html, email, "btnEditar"));
            Assert.Contains("10.1.2.3", r);
            string chk = CampoDaLinha(r, "Empresa Modelo", "chkSelecionado");
            string linha = chk.Substring(0, chk.LastIndexOf('$') + 1);
            // Rewrites the other attribute order into this one, so the check passes whichever
            // order the markup uses.
            Assert.Contains("selected=\"selected\" value=\"2\"", Regex.Replace(r, "value=\"2\" selected=\"selected\"", "selected=\"selected\" value=\"2\""));
            n.Clicar("btnConfirmar", new Dictionary<string, string> { { linha + "ddlPerfil", "3" } });
            Assert.Contains("Alteração efetuada com sucesso.", n.Html);
            Assert.Equal(3, Convert.ToInt32(PerfilNaEmpresa(email)));

            Pesquisar(n, email);
            n.Clicar(CampoDaLinha(n.Html, email, "btnEditar"));
            // Sends the company checkbox with a null value; afterwards no usuario row may remain
            // in the company database.
            n.Clicar("btnConfirmar", new Dictionary<string, string> { { chk, null } });
            Assert.Null(PerfilNaEmpresa(email));
        }

        [Fact]
        public void Excluir_ResetarEHabilitar()
        {
            Navegador n = Navegador.Logado();
            string email = "acoes." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@empresa.example";
            Incluir(n, email, "1");

            Pesquisar(n, email);
            string r = n.Clicar(CampoDaLinha(n.Html, email, "btnResetar"));
            // Reset returns the new password in its message, read up to the next quote.
            string senha = Regex.Match(r, "Nova senha é: ([^']+)'").Groups[1].Value;
            Navegador.Logado(email, senha);

            // The first toggle disables the user: the grid shows False and login is refused.
            r = n.Clicar(CampoDaLinha(n.Html, email, "btnAbilitar"));
            Assert.Contains(">False<", r);
            Assert.Contains("Login do usuário bloquado", new Navegador().Entrar(email, senha));
            using (MySqlConnection cn = new MySqlConnection(BancoModelo))
            {
                cn.Open();
                Assert.False(Convert.ToBoolean(new MySqlCommand("SELECT fg_habilitado FROM usuario WHERE ds_email = '" + email + "'", cn).ExecuteScalar()));
            }
            // Toggling again re-enables the user, so the same password logs in.
            n.Clicar(CampoDaLinha(n.Html, email, "btnAbilitar"));
            Navegador.Logado(email, senha);

            Pesquisar(n, email);
            r = n.Clicar(CampoDaLinha(n.Html, email, "btnExcluir"));
            Assert.Contains("Usuário Excluído com sucesso.", r);
            // After deletion, login reports the user as not found.
            Assert.Contains("Usuário não encontrado", new Navegador().Entrar(email, senha));
        }

        [Fact]
        public void IpVazioEEmailVazioSaoRecusados()
        {
            Navegador n = Navegador.Logado();
            n.Get("padraoUsuario.aspx");
            n.Clicar("btnIncluir");
            // An empty IP filter is rejected with its own message.
            Assert.Contains("Favor preencher o campo IP!", n.PostBack("lnkFiltroIps", "", new Dictionary<string, string> { { "txtFiltroIp", "" } }));
            string r = n.Clicar("btnConfirmar", new Dictionary<string, string> { { "txtemail", "" } });
            Assert.Contains("Informe o e-mail.", r);
            // An empty e-mail must block inclusion entirely, not only show the warning.
            Assert.DoesNotContain("Inclusão efetuada", r);
        }
    }
}
