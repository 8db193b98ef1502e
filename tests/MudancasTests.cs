/*
 * Drives the change-request page end to end through Navegador, which replays Web Form posts over
 * HTTP. NovaSolicitacao logs in, opens the insert form, fills the fields, moves ticket 101 to the
 * right side of the dual list, picks segment 1 and optionally selects every company, then hands
 * back the browser so each test can confirm or vary from that state. Pesquisar reloads the page
 * and searches by change code, so saved requests can be found and reopened for editing. Change
 * codes are drawn at random per test, and the file tests also check the stored file on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// Tela de solicitação de mudança (padraoSolicitacaoMudanca.aspx).
    /// </summary>
    public class MudancasTests
    {
        /// <summary>
        /// One static generator shared by every test in the class for the random change and ticket
        /// codes.
        /// </summary>
        private static readonly Random sorteio = new Random();

        /// <summary>Abre a inclusão e preenche a solicitação até antes de confirmar.</summary>
        public static Navegador NovaSolicitacao(int codigo, bool comEmpresas = true)
        {
            // Every later post rebuilds its fields from the HTML of the previous response, so the
            // page must be loaded and switched to insert mode before the form is filled.
            Navegador n = Navegador.Logado();
            n.Get("padraoSolicitacaoMudanca.aspx");
            n.Clicar("btnIncluir");
            Dictionary<string, string> campos = new Dictionary<string, string> {
                { "txtIdMudanca", codigo.ToString() }, { "cboStatusSolicitacao", "2" },
                { "txtTituloEmailClientes", "Título " + codigo }, { "txtdescricaomudanca", "Descrição da mudança" },
                { "rblTipoMudancao", "2" }, { "chkInclusaoClasse", "on" }, { "txtIdSolicitacaoPrincipal", "555" },
                { "cboStatus", "1" }, { "cboResponsavel", "1" }, { "cboAprovador", "2" } };
            // The event target is empty, so the click comes from the btnSeleciona name and value
            // in the posted data; the response must offer ticket 101 but not 102.
            string r = n.PostBack("", "", new Dictionary<string, string>(campos) { { "btnSeleciona", "Seleciona" } });
            Assert.Contains("101 - Erro ao emitir nota fiscal", r);
            Assert.DoesNotContain("102 - Relatório", r);
            // o usuário passa o chamado 101 para a direita
            campos["dlbChamados_LeftListBoxValues"] = "103 - Novo campo no cadastro de clientes|~|103";
            // Dual list values use the format "text|~|value". Because campos is reused, the
            // following posts send these values instead of the ones Navegador would read from the
            // page.
            campos["dlbChamados_RightListBoxValues"] = "101 - Erro ao emitir nota fiscal|~|101";
            // Simulates the AutoPostBack of the segment combo with value 1, after which the
            // company list must appear.
            n.PostBack("cboSegmento", "", new Dictionary<string, string>(campos) { { "cboSegmento", "1" } });
            Assert.Contains("Empresa Modelo", n.Html);
            // With comEmpresas false no company is marked, which is the state
            // Incluir_SemEmpresaERecusado needs for its rejection message.
            if (comEmpresas)
                n.PostBack("", "", new Dictionary<string, string> { { "btnSelecionatodos", "Selecionar todos" } });
            return n;
        }

        private static string Pesquisar(Navegador n, int codigo)
        {
            // A fresh GET starts the search from a clean form, so only the code filter given below
            // is set.
            n.Get("padraoSolicitacaoMudanca.aspx");
            return n.Clicar("btnPesquisar", new Dictionary<string, string> { { "txtCodigoMudancaPesq", codigo.ToString() } });
        }

        [Fact]
        public void Incluir_PesquisarEEditar()
        {
            // Random.Next excludes the upper bound, so the code falls between 100000 and 999998.
            int codigo = sorteio.Next(100000, 999999);
            Navegador n = NovaSolicitacao(codigo);
            // Overriding txtIdMudanca with an empty string for this post alone must produce the
            // required-code message while leaving the form in place.
            Assert.Contains("Informe o código da mudança.", n.Clicar("btnConfirmar", new Dictionary<string, string> { { "txtIdMudanca", "" } }));
            // o código chega como o navegador o deixa depois do onblur do EditBox, com separador de milhar
            n.Clicar("btnConfirmar", new Dictionary<string, string> { { "txtIdMudanca", codigo.ToString("#,0", new System.Globalization.CultureInfo("pt-BR")) } });
            // After a successful save the litEdita text must be empty. The regex captures
            // everything between that tag and the next "<". In pt-BR the code 123456 was sent as
            // "123.456".
            Assert.Equal("", Regex.Match(n.Html, "id=\"litEdita\"[^>]*>([^<]*)<").Groups[1].Value);

            string r = Pesquisar(n, codigo);
            Assert.Contains("Título " + codigo, r);
            // Status 2 and approver 2 match the values NovaSolicitacao posted, so the request must
            // still be listed; status 4 on the next line must exclude it.
            Assert.Contains("Título " + codigo, n.Clicar("btnPesquisar", new Dictionary<string, string> { { "cboStatusPesq0", "2" }, { "cboAprovadorPesq", "2" } }));
            Assert.DoesNotContain("Título " + codigo, n.Clicar("btnPesquisar", new Dictionary<string, string> { { "cboStatusPesq0", "4" } }));

            Pesquisar(n, codigo);
            // Finds the edit button on the grid row that shows this code and clicks it as an image
            // button.
            r = n.Clicar(UsuariosTests.CampoDaLinha(n.Html, codigo.ToString(), "btnEditar"));
            Assert.Contains("value=\"Título " + codigo + "\"", r);
            // In edit mode ticket 101 must come back in the right list (dlbChamados_rb), and the
            // company must come back checked.
            Assert.Matches("<select[^>]*id=\"dlbChamados_rb\"[^>]*>\\s*<option value=.101.", r);
            Assert.Matches("checked=\"checked\"[^>]*/><label[^>]*>Empresa Modelo", r);
            // o chamado que já é da mudança não volta à lista da esquerda
            r = n.PostBack("", "", new Dictionary<string, string> { { "btnSeleciona", "Seleciona" } });
            // Singleline lets .*? span lines, and the lazy match stops at the first closing
            // select, so each assertion looks at one list only.
            Assert.DoesNotMatch("value=.101.", Regex.Match(r, "id=\"dlbChamados_lb\".*?</select>", RegexOptions.Singleline).Value);
            Assert.Matches("value=.101.", Regex.Match(r, "id=\"dlbChamados_rb\".*?</select>", RegexOptions.Singleline).Value);
            // Only the title changes; every other field is resent from the edit form as loaded.
            r = n.Clicar("btnConfirmar", new Dictionary<string, string> { { "txtTituloEmailClientes", "Alterado " + codigo } });
            Assert.Contains("Alteração efetuada com sucesso.", r);
            Assert.Contains("Alterado " + codigo, Pesquisar(n, codigo));
        }

        [Fact]
        public void Tela_MenuSemScriptQueQuebraOScriptManager()
        {
            // The page must still render its ScriptManager but not emit the Menu initialization
            // script.
            string r = Navegador.Logado().Get("padraoSolicitacaoMudanca.aspx");
            Assert.Contains("ScriptManager", r);
            Assert.DoesNotContain("new Sys.WebForms.Menu", r);
        }

        [Fact]
        public void Grade_SegundaPagina()
        {
            // The ticket is six digits and the codes go up to 2000000000. Even codigo + 10 =
            // 2000000009 stays below int.MaxValue (2147483647).
            int chamado = sorteio.Next(100000, 999999), codigo = sorteio.Next(1000000, 2000000000);
            // Runs before the business objects are used directly.
            Ambiente.Requisicao();
            // Eleven requests (i = 0..10) share one ticket number. The test expects the last one,
            // codigo + 10, to be missing from the first grid page.
            for (int i = 0; i <= 10; i++)
            {
                lormero.Negocio.clsSolicitacaoMudanca s = new lormero.Negocio.clsSolicitacaoMudanca();
                s.Codigo = codigo + i;
                s.CodigoBug = chamado;
                s.Empresas.Add(1);
                s.Inserir(1);
            }
            Navegador n = Navegador.Logado();
            n.Get("padraoSolicitacaoMudanca.aspx");
            // Searches by ticket number, so the grid lists the rows just inserted.
            string r = n.Clicar("btnPesquisar", new Dictionary<string, string> { { "txtCodigoSolicitacaoPesq", chamado.ToString() } });
            Assert.DoesNotContain("<td>" + (codigo + 10) + "</td>", r);
            // "&gt;<" is the escaped ">" followed by the start of the closing tag, which matches
            // the pager link whose whole text is ">", the next-page link.
            r = n.ClicarNoGrid("&gt;<");
            Assert.Contains("<td>" + (codigo + 10) + "</td>", r);
        }

        [Fact]
        public void Incluir_SemEmpresaERecusado()
        {
            // Builds the request without selecting companies, so confirming must be refused.
            Navegador n = NovaSolicitacao(sorteio.Next(100000, 999999), false);
            Assert.Contains("Favor informar ao menos uma empresa para atualização.", n.Clicar("btnConfirmar"));
        }

        [Fact]
        public void Arquivo_AnexarBaixarERemover()
        {
            // The first 8 hex digits of a GUID give a file name that differs on each run.
            string nome = "script_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".sql";
            byte[] conteudo = Encoding.UTF8.GetBytes("UPDATE tabela SET campo = 1;");
            Navegador n = NovaSolicitacao(sorteio.Next(100000, 999999));
            // An empty file name with zero bytes stands for an upload field left blank.
            Assert.Contains("Nenhum arquivo selecionado.", n.Enviar("btnEditarArquivo", "FileArquivo", "", new byte[0]));

            string r = n.Enviar("btnEditarArquivo", "FileArquivo", nome, conteudo);
            Assert.Contains(">" + nome + "</a>", r);
            // The link postback answers with a window.open script. The captured path leaves out
            // the leading slash because Site already ends with one, and HtmlDecode undoes entities
            // such as &amp;.
            r = n.PostBack("lbtnArquivo");
            string url = WebUtility.HtmlDecode(Regex.Match(r, "window.open\\('/([^']*)'").Groups[1].Value);
            // The downloaded bytes must equal the uploaded bytes exactly.
            Assert.Equal(conteudo, n.Baixar(url));

            r = n.Clicar("btnExcluirArquivo");
            Assert.DoesNotContain(">" + nome + "</a>", r);
            // The stored file name ends in "_" followed by the upload name, so no match in the
            // folder means removal also deleted it from disk.
            Assert.Empty(Directory.GetFiles("/var/tmp/lormero/arquivos/script", "*_" + nome));
        }

        [Fact]
        public void Arquivo_IncluidoBaixaDepoisERemove()
        {
            int codigo = sorteio.Next(100000, 999999);
            // Putting the code in the name makes the stored file predictable, for example
            // 123456_script_123456.sql.
            string nome = "script_" + codigo + ".sql";
            byte[] conteudo = Encoding.UTF8.GetBytes("DELETE FROM tabela WHERE campo = 2;");
            Navegador n = NovaSolicitacao(codigo);
            n.Enviar("btnEditarArquivo", "FileArquivo", nome, conteudo);
            // Saves the request together with the attached file before it is reopened through
            // search and edit.
            n.Clicar("btnConfirmar");

            Pesquisar(n, codigo);
            string r = n.Clicar(UsuariosTests.CampoDaLinha(n.Html, codigo.ToString(), "btnEditar"));
            Assert.Contains(">" + nome + "</a>", r);
            r = n.PostBack("lbtnArquivo");
            Assert.Equal(conteudo, n.Baixar(WebUtility.HtmlDecode(Regex.Match(r, "window.open\\('/([^']*)'").Groups[1].Value)));
            n.Clicar("btnExcluirArquivo");
            // Removal in edit mode must delete the stored file named code_name.
            Assert.False(File.Exists("/var/tmp/lormero/arquivos/script/" + codigo + "_" + nome));
        }
    }
}
