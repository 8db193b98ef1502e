/*
 * Drives the parameter, planning-generation and mailing pages as a logged-in user. It checks their
 * effects on the HTML, on the internal database and on the downloaded CSV. Each test logs in on
 * its own, and the planning test counts rows in the internal database before and after each post.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MySqlConnector;
using Xunit;

namespace lormero.Tests
{
    /// <summary>
    /// Telas de parâmetros, de geração do planejamento e de mailling.
    /// </summary>
    public class ConfiguracaoTests
    {
        [Fact]
        public void Parametros_CarregaEGrava()
        {
            Navegador n = Navegador.Logado();
            string r = n.Get("padraoParametro.aspx");
            Assert.Contains("value=\"/var/tmp/lormero/vss/producao/\"", r);
            // A random user name proves the reloaded value came from this save. The path checked
            // again after reloading shows that posting one field leaves the others as they were.
            string usuario = "ftp" + Guid.NewGuid().ToString("N").Substring(0, 6);
            r = n.Clicar("btnConfirmar", new Dictionary<string, string> { { "txtUsuarioFtpProducao", usuario } });
            Assert.Contains("Gravação efetuada com sucesso.", r);
            r = n.Get("padraoParametro.aspx");
            Assert.Contains("value=\"" + usuario + "\"", r);
            Assert.Contains("value=\"/var/tmp/lormero/vss/producao/\"", r);
        }

        /// <summary>
        /// Counts the previsao rows of one supplier in the internal database, the one the planning
        /// page writes to.
        /// </summary>
        private static int Previsoes(int fornecedor)
        {
            using (MySqlConnection cn = new MySqlConnection(Ambiente.Producao.Replace("DATABASE=lormero", "DATABASE=lormero_interno")))
            {
                cn.Open();
                return Convert.ToInt32(new MySqlCommand("SELECT COUNT(*) FROM previsao WHERE cd_fornecedor = " + fornecedor, cn).ExecuteScalar());
            }
        }

        [Fact]
        public void Planejamento_GeraEExcluiPrevisoes()
        {
            Navegador n = Navegador.Logado("planejamento.um@empresa.example");
            string r = n.Get("padraoGeracaoPlanejamento.aspx");
            Assert.Contains(">Bruno Lima</option>", r);
            Dictionary<string, string> campos = new Dictionary<string, string> {
                { "dtpEmissaoDePesq", "15/01/2027" }, { "dtpEmissaoAtePesq", "31/03/2027" }, { "cboFornecedor", "2" },
                { "cboCentroCusto", "1" }, { "cboTipoDocumentoPesq", "1" }, { "txtValorBase", "1.500,00" },
                { "txtValorAjudaCusto", "200,00" }, { "txtValorVR", "300,00" } };
            int antes = Previsoes(2);

            // The same form with an empty end date must be refused before anything is written, so
            // the count stays where it was.
            Dictionary<string, string> semData = new Dictionary<string, string>(campos);
            semData["dtpEmissaoAtePesq"] = "";
            r = n.Clicar("btnConfirmar", semData);
            Assert.Contains("Informe a data final.", r);
            Assert.Equal(antes, Previsoes(2));

            r = n.Clicar("btnConfirmar", campos);
            Assert.Contains("Geração CLT efetuada com sucesso: Bruno Lima", r);
            // A successful generation for supplier 2 over this period adds exactly nine rows.
            Assert.Equal(antes + 9, Previsoes(2));

            // Selects option value 4 of the radio list by postback, then confirms with only the
            // period and supplier. Afterwards supplier 2 has no rows left.
            n.PostBack("RadioButtonList1$3", "", new Dictionary<string, string> { { "RadioButtonList1", "4" } });
            r = n.Clicar("btnConfirmar", new Dictionary<string, string> {
                { "dtpEmissaoDePesq", "15/01/2027" }, { "dtpEmissaoAtePesq", "31/03/2027" }, { "cboFornecedor", "2" } });
            Assert.Equal(0, Previsoes(2));
        }

        [Fact]
        public void Mailling_GeraOCsvEBaixa()
        {
            Navegador n = Navegador.Logado();
            n.Get("padraoGeracaoMailling.aspx");
            // Option 3 needs a start date, so posting it without one returns the validation
            // message.
            Assert.Contains("Favor informar a Data inicial.", n.Clicar("btnConfirmar", new Dictionary<string, string> { { "RadioButtonList1", "3" } }));

            string r = n.Clicar("btnConfirmar", new Dictionary<string, string> { { "RadioButtonList1", "1" }, { "cboEmpresa", "1" } });
            Assert.Contains("id=\"lBtnEntrada\"", r);
            // outro usuário gera, ao mesmo tempo, um mailling sem ninguém; cada um baixa o seu
            Navegador outro = Navegador.Logado();
            outro.Get("padraoGeracaoMailling.aspx");
            outro.Clicar("btnConfirmar", new Dictionary<string, string> {
                { "RadioButtonList1", "3" }, { "dtpEmissaoDePesq", "01/01/2000" }, { "dtpEmissaoAtePesq", "02/01/2000" } });
            // The other user's CSV, from a period with nobody, holds only the header line. The
            // first user's CSV still holds its known lines, so the two downloads do not share one
            // file.
            outro.PostBack("lBtnEntrada");
            Assert.Equal("nome;email", outro.Html.Trim());
            n.PostBack("lBtnEntrada");
            string[] linhas = n.Html.Replace("\r", "").TrimEnd().Split('\n');
            Assert.Equal("nome;email", linhas[0]);
            Assert.Contains("Empresa Modelo;admin@empresa.example", linhas);
            Assert.Contains("Empresa Modelo;planejamento.um@empresa.example", linhas);
        }
    }
}
