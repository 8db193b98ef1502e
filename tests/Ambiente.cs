using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lormero.Tests
{
    /// <summary>
    /// O que os testes precisam do ambiente que scripts/testar.sh sobe.
    /// </summary>
    public static class Ambiente
    {
        public const string Producao = "SERVER=127.0.0.1;DATABASE=lormero;Persist Security Info=false;USER ID=lormero;PWD=SENHA_PRODUCAO";
        public const string Homologacao = "SERVER=127.0.0.2;DATABASE=lormero;Persist Security Info=false;USER ID=lormero;PWD=SENHA_HOMOLOGACAO";

        public static string Dados
        {
            get
            {
                return Environment.GetEnvironmentVariable("LORMERO_DADOS")
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.dados");
            }
        }

        /// <summary>
        /// Um HttpContext com sessão, como o de uma requisição: as classes de negócio leem dela a
        /// conexão (criptografada, como no Web.config).
        /// </summary>
        public static void Requisicao()
        {
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext contexto = new HttpContext(new HttpRequest("", Navegador.Site, ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(contexto, new HttpSessionStateContainer("teste",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = contexto;
            contexto.Session["v_connectionstring"] = lormero.Negocio.clsBase.Encrypt(Producao, "CHAVE_SECRETA", true);
            contexto.Session["v_connectionstring_interno"] = lormero.Negocio.clsBase.Encrypt(
                Producao.Replace("DATABASE=lormero", "DATABASE=lormero_interno"), "CHAVE_SECRETA", true);
        }

        /// <summary>O corpo de uma mensagem, decodificado do base64 em que o SmtpClient o envia.</summary>
        public static string Corpo(string mensagem)
        {
            int i = mensagem.IndexOf("\n\n");
            string cabecalho = mensagem.Substring(0, i), corpo = mensagem.Substring(i + 2);
            if (cabecalho.IndexOf("base64", StringComparison.OrdinalIgnoreCase) >= 0)
                return Encoding.UTF8.GetString(Convert.FromBase64String(corpo.Trim()));
            return corpo;
        }

        /// <summary>As mensagens que o SMTP de teste recebeu desde o instante dado.</summary>
        public static string[] Mensagens(DateTime desde)
        {
            string pasta = Path.Combine(Dados, "correio/new");
            return Directory.GetFiles(pasta).Where(f => File.GetLastWriteTimeUtc(f) >= desde)
                .Select(File.ReadAllText).ToArray();
        }
    }
}
