/*
 * Registers a change request with a script and puts that script in the test folder. It then drives
 * the effectuation page to select and process the script, checking the copy in the production
 * folder and the page's refusals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lormero.Negocio;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// Tela de efetivação de mudança (padraoEfetivaMudanca.aspx).
    /// </summary>
    public class EfetivacaoTests
    {
        [Fact]
        public void SelecionaEProcessa_CopiaOScriptDeTesteParaProducao()
        {
            // A random seven-digit code keeps each run's request and file name apart from earlier
            // runs.
            int codigo = new Random().Next(1000000, 9999999);
            string arquivo = "efetiva_" + codigo + ".sql";
            Ambiente.Requisicao();
            clsSolicitacaoMudanca s = new clsSolicitacaoMudanca();
            s.Codigo = codigo;
            s.DescricaoArquivoScript = arquivo;
            s.Empresas.Add(1);
            s.Inserir(1);
            File.WriteAllText("/var/tmp/lormero/vss/teste/" + arquivo, "SELECT 1;");
            // Removing any production copy first means the later content check can only pass
            // through this processing.
            File.Delete("/var/tmp/lormero/vss/producao/" + arquivo);

            Navegador n = Navegador.Logado();
            n.Get("padraoEfetivaMudanca.aspx");
            Assert.Contains("Favor informar", n.PostBack("", "", new Dictionary<string, string> { { "BtnSeleciona", "Seleciona" } }));
            Dictionary<string, string> campos = new Dictionary<string, string> {
                { "txtCodigoSolicitacao", codigo.ToString() }, { "rbtlOrigem", "2" }, { "rbtlDestino", "3" } };
            string r = n.PostBack("", "", new Dictionary<string, string>(campos) { { "BtnSeleciona", "Seleciona" } });
            Assert.Contains(">" + arquivo + "</option>", r);

            // The file goes in the right-hand list, which is what btnProcessar processes. Its name
            // must then appear in txtlistaArquivo.
            r = n.Clicar("btnProcessar", new Dictionary<string, string> {
                { "dlbEfitivacao_LeftListBoxValues", "" }, { "dlbEfitivacao_RightListBoxValues", arquivo + "|~|" + arquivo } });
            Assert.Contains(arquivo, System.Text.RegularExpressions.Regex.Match(r, "<input[^>]*id=\"txtlistaArquivo\"[^>]*>").Value);
            Assert.Equal("SELECT 1;", File.ReadAllText("/var/tmp/lormero/vss/producao/" + arquivo));

            // origem e destino iguais são recusados, e o arquivo fica como está
            campos["rbtlDestino"] = "2";
            Assert.Contains("destino diferente da origem", n.PostBack("", "", new Dictionary<string, string>(campos) { { "BtnSeleciona", "Seleciona" } }));
            r = n.Clicar("btnProcessar", new Dictionary<string, string>(campos) {
                { "dlbEfitivacao_LeftListBoxValues", "" }, { "dlbEfitivacao_RightListBoxValues", arquivo + "|~|" + arquivo } });
            Assert.Contains("destino diferente da origem", r);
            Assert.Equal("SELECT 1;", File.ReadAllText("/var/tmp/lormero/vss/teste/" + arquivo));
            campos["rbtlDestino"] = "3";

            // With request code 1, the selection finds no file.
            campos["txtCodigoSolicitacao"] = "1";
            Assert.Contains("Nenhum arquivo encontrado", n.PostBack("", "", new Dictionary<string, string>(campos) { { "BtnSeleciona", "Seleciona" } }));
        }
    }
}
