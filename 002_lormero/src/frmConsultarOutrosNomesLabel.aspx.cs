/*
 * Holds one found label's name, VSS path, physical path and file name as four read-write string
 * properties over plain backing fields.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;



public class clsLabelEncontrado
{
    /// <summary>
    /// Only this field is protected, so a derived class can set the label without going through
    /// NomeLabel.
    /// </summary>
    protected string v_str_label;
    private string v_str_caminho_vss;
    private string v_str_caminho_fisico;
    private string v_str_nome_arquivo;

    /// <summary>
    /// No setter checks its value, so any property never assigned stays null.
    /// </summary>
    public string NomeLabel
    {
        get { return v_str_label; }
        set { v_str_label = value; }
    }

    public string CaminhoVSS
    {
        get { return v_str_caminho_vss; }
        set { v_str_caminho_vss = value; }
    }

    public string CaminhoFisico
    {
        get { return v_str_caminho_fisico; }
        set { v_str_caminho_fisico = value; }
    }


    public string NomeArquivo
    {
        get { return v_str_nome_arquivo; }
        set { v_str_nome_arquivo = value; }
    }
}
