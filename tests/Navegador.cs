/*
 * Acts like a browser against ASP.NET Web Forms pages, using one HttpClient whose cookie container
 * keeps the session between requests. Every response passes through Ler, which stores the final
 * Url and Html and fails the test on a non-success status. Each post rebuilds the form from the
 * last Html with Campos, overlays the caller's values and sends them to the form action resolved
 * against Url. So Clicar, PostBack, Enviar and ClicarNoGrid only work after a Get or another post
 * has loaded a page containing the form.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace lormero.Tests
{
    /// <summary>
    /// Cliente HTTP que se comporta como o navegador diante de um Web Form: guarda os cookies,
    /// reenvia os campos do formulário (hidden, textos, selects, checkboxes marcados) e clica.
    /// </summary>
    public class Navegador
    {
        /// <summary>
        /// Page names are appended to this base with no leading slash.
        /// </summary>
        public const string Site = "http://127.0.0.1:8080/";
        private readonly HttpClient cliente;
        public string Html { get; private set; }
        public string Url { get; private set; }
        public string Charset { get; private set; }

        public Navegador()
        {
            // The cookie container carries the session and login cookies across requests. The
            // handler follows redirects by default, so Url ends up as the final address.
            cliente = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            cliente.DefaultRequestHeaders.UserAgent.ParseAdd(
                "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
            // Calls block on .Result, so a hung request fails only after two minutes.
            cliente.Timeout = TimeSpan.FromMinutes(2);
        }

        /// <summary>
        /// Logs in on a new browser and asserts the home menu is shown, so a failed login stops the
        /// calling test right here.
        /// </summary>
        public static Navegador Logado(string email = "admin@empresa.example", string senha = "lormero1")
        {
            Navegador n = new Navegador();
            n.Entrar(email, senha);
            Xunit.Assert.Contains("Administrativo", n.Html);
            return n;
        }

        public string Entrar(string email, string senha)
        {
            Get("Default.aspx");
            // The GET first loads the login form with its hidden fields, which Clicar then resends
            // with the user and password.
            return Clicar("btnConfirmar", new Dictionary<string, string> { { "txtUsuario", email }, { "txtSenha", senha } });
        }

        public string Get(string pagina)
        {
            // Blocks synchronously on the request, then records the page through Ler.
            return Ler(cliente.GetAsync(Site + pagina).Result);
        }

        public byte[] Baixar(string pagina)
        {
            // Bypasses Ler, so Html and Url keep the previous page and later posts still use its
            // form. A failure status surfaces as an exception through .Result.
            return cliente.GetByteArrayAsync(Site + pagina).Result;
        }

        /// <summary>Clica num ImageButton (nome.x e nome.y) com os campos dados.</summary>
        public string Clicar(string botao, Dictionary<string, string> campos = null)
        {
            Dictionary<string, string> valores = Campos(campos);
            // An image button click is posted as name.x and name.y coordinates, which is how
            // ASP.NET recognizes it. The value 5 is arbitrary.
            valores[botao + ".x"] = "5";
            valores[botao + ".y"] = "5";
            return Postar(valores);
        }

        /// <summary>Dispara um postback (LinkButton, comando de grid, AutoPostBack).</summary>
        public string PostBack(string alvo, string argumento = "", Dictionary<string, string> campos = null)
        {
            Dictionary<string, string> valores = Campos(campos);
            // With an empty target no control event is raised from these fields, and a submit
            // button passed in campos drives the request instead.
            valores["__EVENTTARGET"] = alvo;
            valores["__EVENTARGUMENT"] = argumento;
            return Postar(valores);
        }

        /// <summary>Clica no link do grid seguido do texto dado (cabeçalho de coluna, "&gt;" do paginador).</summary>
        public string ClicarNoGrid(string texto)
        {
            // Looks for a __doPostBack link to a dtgDados control (quotes appear as &#39;) right
            // before the given text, and posts back to that control. With no match the target is
            // empty.
            return PostBack(Regex.Match(Html, "__doPostBack\\(&#39;(dtgDados[^&]*)&#39;,&#39;&#39;\\)\">" + texto).Groups[1].Value);
        }

        /// <summary>Envia o formulário com um arquivo no campo de upload dado.</summary>
        public string Enviar(string botao, string campoArquivo, string nomeArquivo, byte[] conteudo, Dictionary<string, string> campos = null)
        {
            MultipartFormDataContent corpo = new MultipartFormDataContent();
            Dictionary<string, string> valores = Campos(campos);
            valores[botao + ".x"] = "5";
            valores[botao + ".y"] = "5";
            foreach (KeyValuePair<string, string> v in valores)
                corpo.Add(new StringContent(v.Value), v.Key);
            ByteArrayContent arquivo = new ByteArrayContent(conteudo);
            // The header is set by hand with quoted name and filename, so an empty name with zero
            // bytes looks like a blank upload field.
            arquivo.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                { Name = "\"" + campoArquivo + "\"", FileName = "\"" + nomeArquivo + "\"" };
            corpo.Add(arquivo);
            return Ler(cliente.PostAsync(Acao(), corpo).Result);
        }

        private string Postar(Dictionary<string, string> valores)
        {
            return Ler(cliente.PostAsync(Acao(), new FormUrlEncodedContent(valores)).Result);
        }

        private string Acao()
        {
            // Takes the action of the first form tag. A relative action is resolved against the
            // current Url, for example "./x.aspx?a=1" becomes x.aspx?a=1 in the same folder.
            Match m = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            return new Uri(new Uri(Url), WebUtility.HtmlDecode(m.Groups[1].Value)).ToString();
        }

        private string Ler(HttpResponseMessage resposta)
        {
            // Records the final URI after redirects, which LoginFalho_TelasMandamOLogin checks.
            Url = resposta.RequestMessage.RequestUri.ToString();
            Html = resposta.Content.ReadAsStringAsync().Result;
            // Null when the response has no Content-Type charset.
            Charset = resposta.Content.Headers.ContentType?.CharSet;
            // Runs after Html is stored, so a failing status message includes the page body.
            Xunit.Assert.True(resposta.IsSuccessStatusCode, Url + " " + (int)resposta.StatusCode + "\n" + Html);
            return Html;
        }

        /// <summary>Os campos que o navegador enviaria, com os dados sobrepostos.</summary>
        private Dictionary<string, string> Campos(Dictionary<string, string> dados)
        {
            Dictionary<string, string> valores = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                // An input with no type attribute is treated as text.
                string nome = Atributo(m.Value, "name"), tipo = (Atributo(m.Value, "type") ?? "text").ToLower();
                // Buttons are sent only when clicked through Clicar or PostBack, and file inputs
                // only through Enviar.
                if (nome == null || tipo == "image" || tipo == "submit" || tipo == "file" || tipo == "button")
                    continue;
                // Unchecked checkboxes and radios are left out, as a browser does. Any "checked"
                // text in the tag counts as checked.
                if ((tipo == "checkbox" || tipo == "radio") && !Regex.IsMatch(m.Value, "checked", RegexOptions.IgnoreCase))
                    continue;
                // A checkbox with no value sends "on", the browser default; other inputs send an
                // empty string.
                valores[nome] = Atributo(m.Value, "value") ?? (tipo == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The two alternatives cover selected before or after the value attribute. Only
                // one group takes part in a match, so joining groups 1 and 2 gives the value.
                Match opcao = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
                if (!opcao.Success)
                    opcao = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                if (opcao.Success)
                    valores[m.Groups[1].Value] = WebUtility.HtmlDecode(opcao.Groups[1].Value + opcao.Groups[2].Value);
            }
            // o script do DualListBox (setHiddenFields) grava as duas listas antes do envio
            foreach (Match m in Regex.Matches(Html, "<select[^>]*id=\"([^\"]*)_lb\""))
            {
                // Mimics the control's script, which writes both hidden list fields from the left
                // (_lb) and right (_rb) selects.
                valores[m.Groups[1].Value + "_LeftListBoxValues"] = Lista(m.Groups[1].Value + "_lb");
                valores[m.Groups[1].Value + "_RightListBoxValues"] = Lista(m.Groups[1].Value + "_rb");
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                valores[m.Groups[1].Value] = Regex.Replace(WebUtility.HtmlDecode(m.Groups[2].Value), "^\r?\n", "");
            if (dados != null)
                foreach (KeyValuePair<string, string> d in dados)
                {
                    // A null value removes the field from the post; any other value replaces it or
                    // adds it.
                    if (d.Value == null)
                        valores.Remove(d.Key);
                    else
                        valores[d.Key] = d.Value;
                }
            return valores;
        }

        private string Lista(string id)
        {
            // A missing select gives an empty group and so an empty string.
            Match lista = Regex.Match(Html, "<select[^>]*id=\"" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            List<string> itens = new List<string>();
            foreach (Match o in Regex.Matches(lista.Groups[1].Value, "<option[^>]*value=[\"']([^\"']*)[\"'][^>]*>([^<]*)</option>"))
                itens.Add(WebUtility.HtmlDecode(o.Groups[2].Value) + "|~|" + WebUtility.HtmlDecode(o.Groups[1].Value));
            // Two options A/1 and B/2 give "A|~|1|^|B|~|2".
            return string.Join("|^|", itens);
        }

        private static string Atributo(string tag, string nome)
        {
            // Only double-quoted attributes preceded by whitespace are found, so "name" does not
            // match "data-name", and single-quoted or unquoted values return null.
            Match m = Regex.Match(tag, "\\s" + nome + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
