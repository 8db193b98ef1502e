/*
 * Streams a file under the configured lormero.caminho.fisico folder as an attachment; the file is
 * chosen by the complemento and arquivo query values. EstaDentroDaPasta keeps the resolved path
 * inside that folder.
 */
namespace lormero.Paginas
{
    public class padraoDownloadArquivo : Ipadraopagina {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, System.EventArgs e) 
        {
            System.Configuration.AppSettingsReader sAsr = new System.Configuration.AppSettingsReader();
            if (Request.QueryString["complemento"] != null && Request.QueryString["complemento"] != "" &&
                                Request.QueryString["arquivo"] != null && Request.QueryString["arquivo"] != "")
            {
                
                string sCaminhoBase = sAsr.GetValue("lormero.caminho.fisico", typeof(string)).ToString();
                // The three parts are joined with no separator added, so separators must come from
                // the config value or the query values; GetFullPath resolves any .. segments
                // before the check.
                string sCaminhoArquivo = System.IO.Path.GetFullPath(sCaminhoBase + Request.QueryString["complemento"] + Request.QueryString["arquivo"]);
                // Paths resolving outside the base folder, or to no file, return with no file and no
                // message.
                if (!EstaDentroDaPasta(sCaminhoBase, sCaminhoArquivo) || !System.IO.File.Exists(sCaminhoArquivo))
                {
                    return;
                }

                System.IO.FileInfo file = new System.IO.FileInfo(sCaminhoArquivo);
                
                Response.Clear();
                Response.AddHeader("Content-Disposition", "attachment;filename=" + Request.QueryString["arquivo"]);
                Response.AddHeader("Content-Length", file.Length.ToString());
                Response.ContentType = "application/octet-stream";
                Response.WriteFile(file.FullName);
                Response.Flush();
                // Response.End stops the page so that no markup follows the file bytes.
                Response.End();
            }

        }

        private static bool EstaDentroDaPasta(string sCaminhoBase, string sCaminhoArquivo)
        {
            // An empty base means the current directory. The separator is appended so that a base
            // of C:\dados does not accept C:\dadosX\a.txt; the comparison ignores case.
            string sRaiz = System.IO.Path.GetFullPath(sCaminhoBase.Length == 0 ? "." : sCaminhoBase);
            if (!sRaiz.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                sRaiz += System.IO.Path.DirectorySeparatorChar;
            }
            return sCaminhoArquivo.StartsWith(sRaiz, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
