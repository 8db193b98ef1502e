/*
 * Site-level tests through Navegador covering login and the per-user menu, rejected logins, the
 * UTF-8 charset, redirection to the login page, session end, password change and forgotten
 * password. NovoUsuario inserts a fresh user through the business class, so tests that change
 * passwords use their own account. The forgotten-password test reads the sent mail through
 * Ambiente to get the new password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using lormero.Negocio;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// Login, home com o menu, troca de senha e esqueci a senha, pelo site como o navegador.
    /// </summary>
    public class SiteTests
    {
        /// <summary>Um usuário administrador novo, só para o teste.</summary>
        public static string NovoUsuario(string senha)
        {
            // Runs before the business class is used directly.
            Ambiente.Requisicao();
            clsUsuario u = new clsUsuario();
            // The first 10 hex digits of a GUID make the login differ on each run.
            u.Email = "site." + Guid.NewGuid().ToString("N").Substring(0, 10) + "@empresa.example";
            u.Senha = senha;
            u.Inserir();
            return u.Email;
        }

        [Fact]
        public void Login_ChegaNaHomeComOMenu()
        {
            // The default account's home must show every listed menu item but not the planning
            // item, which the second account must see.
            string home = Navegador.Logado().Html;
            foreach (string item in new[] { "Administrativo", "Mudanças", "Marketing", "Usuários", "Empresa",
                "Solicitação de Mudança", "Parâmetros de Configuração", "Geração de mailling" })
                Assert.Contains(item, home);
            Assert.DoesNotContain("Geração Planejamento", home);

            Assert.Contains("Geração Planejamento", Navegador.Logado("planejamento.um@empresa.example").Html);
        }

        [Fact]
        public void Login_SenhaErradaVaziaEUsuarioDesconhecido()
        {
            Navegador n = new Navegador();
            // One browser is reused. Each Entrar loads the login page again, so every attempt
            // posts a fresh form.
            Assert.Contains("Senha informada incorreta.", n.Entrar(SiteTests.NovoUsuario("certa123"), "errada"));
            Assert.Contains("Usuário não encontrado", n.Entrar("ninguem@empresa.example", "x"));

            // An empty password must be rejected with a message and no menu.
            string vazia = n.Entrar("admin@empresa.example", "");
            Assert.Contains("Informe a senha.", vazia);
            Assert.DoesNotContain("Administrativo", vazia);
        }

        [Fact]
        public void Pagina_ChegaComoUtf8()
        {
            Navegador n = new Navegador();
            Assert.Contains("Administração", n.Get("Default.aspx"));
            // Read from the response Content-Type header by Ler.
            Assert.Equal("utf-8", n.Charset);
        }

        [Fact]
        public void LoginFalho_TelasMandamOLogin()
        {
            Navegador n = new Navegador();
            // After a failed login no session exists, so each screen must redirect to the login
            // page with ErrorNumber=1 instead of rendering.
            n.Entrar("ninguem@empresa.example", "x");
            foreach (string tela in new[] { "Home.aspx", "padraoUsuario.aspx" })
            {
                // o servidor manda para o login sem montar a tela
                Assert.DoesNotContain("btnPesquisar", n.Get(tela));
                Assert.EndsWith("Default.aspx?ErrorNumber=1", n.Url);
            }
        }

        [Fact]
        public void SessaoExpiradaESair()
        {
            // A brand-new browser asks for the expired-session message directly.
            Assert.Contains("Sessão do usuário expirou", new Navegador().Get("Default.aspx?ErrorNumber=1"));

            Navegador n = Navegador.Logado();
            // Ends the session, after which Home must show the expired message instead of the
            // menu.
            n.Get("Default.aspx?FecharSessao=S");
            string home = n.Get("Home.aspx");
            Assert.DoesNotContain("Administrativo", home);
            Assert.Contains("Sessão do usuário expirou", home);
        }

        [Fact]
        public void TrocaDeSenha_SoASenhaNovaEntra()
        {
            string email = NovoUsuario("antiga12");
            Navegador n = Navegador.Logado(email, "antiga12");
            n.Get("padraoTrocaSenha.aspx");
            // Current, new and confirmation passwords are posted together through the confirm
            // image button.
            string r = n.Clicar("btnConfirmar", new Dictionary<string, string> {
                { "txtSenhaAtual", "antiga12" }, { "txtNovaSenha", "nova5678" }, { "txtConfirma", "nova5678" } });
            Assert.Contains("Senha alterada com sucesso.", r);

            // A new browser must be refused with the old password and logged in with the new one,
            // since Logado asserts the menu.
            Assert.Contains("Senha informada incorreta.", new Navegador().Entrar(email, "antiga12"));
            Navegador.Logado(email, "nova5678");

            n.Get("padraotrocasenha.aspx");
            // A wrong current password must be refused with the page's own message text.
            Assert.Contains("Senha atual informanda não é válida.", n.Clicar("btnConfirmar", new Dictionary<string, string> {
                { "txtSenhaAtual", "errada" }, { "txtNovaSenha", "x1" }, { "txtConfirma", "x1" } }));
        }

        [Fact]
        public void EsqueciSenha_EnviaUmaSenhaNovaQueEntra()
        {
            string email = NovoUsuario("esquecida1");
            // The window starts one second before the request, so the mail it sends falls after
            // the start time.
            DateTime inicio = DateTime.UtcNow.AddSeconds(-1);
            Navegador n = new Navegador();
            n.Get("Default.aspx");
            Assert.Contains("Uma nova senha foi enviada", n.Clicar("btnEsqueciSenha",
                new Dictionary<string, string> { { "txtUsuario", email } }));

            // Single requires exactly one captured message mentioning this user.
            string mensagem = Ambiente.Mensagens(inicio).Single(m => m.Contains(email));
            // The new password is the run of non-space characters after "é: " in the mail body.
            string senha = Regex.Match(Ambiente.Corpo(mensagem), "é: (\\S+)").Groups[1].Value;
            Assert.NotEmpty(senha);
            Navegador.Logado(email, senha);

            n.Get("Default.aspx");
            // An unknown user must get the not-found message instead of a new password.
            Assert.Contains("Usuário não encontrado", n.Clicar("btnEsqueciSenha",
                new Dictionary<string, string> { { "txtUsuario", "ninguem@empresa.example" } }));
        }
    }
}
