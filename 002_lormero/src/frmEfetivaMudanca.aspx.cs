/*
 * Lets the user pick a request code and an origin and destination environment, lists the request's
 * files in a dual list box, and copies the files moved to the right box from the origin folder to
 * the destination folder. BtnSeleciona_Click fills the list; btnProcessar_Click queries again for
 * the folders and uses the right box only to choose rows.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using lormero.Web.Controls.UI;
using System.Net.Mail;
using System.Data.SqlClient;

public partial class padraoEfetivaMudanca :  IPadraoPaginaCadastroAdmin
{
    #region Pesquisar
    // Os arquivos da solicitação entre os ambientes escolhidos (pastas do registro de parâmetros).
    private DataTable Pesquisar()
    {
        lormero.Negocio.clsEfetivaMudanca cls = new lormero.Negocio.clsEfetivaMudanca();
        return cls.Pesquisar(Convert.ToInt32(txtCodigoSolicitacao.Text),
                             Convert.ToInt32(rbtlOrigem.SelectedValue),
                             Convert.ToInt32(rbtlDestino.SelectedValue));
    }
    #endregion

    // Com a mesma pasta de origem e de destino, cada arquivo seria copiado sobre ele mesmo.
    private bool MesmoAmbiente()
    {
        if (rbtlOrigem.SelectedValue != rbtlDestino.SelectedValue)
            return false;
        this.litEdita.Text = "Favor informar um destino diferente da origem.";
        return true;
    }

    protected void BtnSeleciona_Click(object sender, EventArgs e)
    {
        this.litEdita.Text = "";
        this.txtlistaArquivo.Text = "";
        // SelectedIndex below zero means no radio button was chosen in that list.
        if (txtCodigoSolicitacao.Text.Trim() == "" || rbtlOrigem.SelectedIndex < 0 || rbtlDestino.SelectedIndex < 0)
        {
            this.litEdita.Text = "Favor informar a solicitação, a origem e o destino.";
            return;
        }
        if (MesmoAmbiente())
            return;

        try
        {
            DataTable arquivos = Pesquisar();
            // An empty result still goes on to rebind, so the old list is cleared.
            if (arquivos.Rows.Count == 0)
                this.litEdita.Text = "Nenhum arquivo encontrado para a solicitação.";

            // A nova lista substitui a anterior nos dois lados.
            dlbEfitivacao.RightBoxItems.Clear();
            dlbEfitivacao.DataSourceLeft = arquivos;
            dlbEfitivacao.DataBind();
        }
        catch (Exception ex)
        {
            this.litEdita.Text = ex.Message;
        }
    }

    /// <summary>
    /// An empty or non-numeric request code makes Convert.ToInt32 in Pesquisar throw, which lands
    /// in the catch below.
    /// </summary>
    protected void btnProcessar_Click(object sender, ImageClickEventArgs e)
    {
        this.litEdita.Text = "";
        this.txtlistaArquivo.Text = "";
        if (MesmoAmbiente())
            return;
        try
        {
            // Cada arquivo levado para a direita é copiado da pasta de origem para a de destino.
            foreach (DataRow dr in Pesquisar().Rows)
            {
                string arquivo = dr["ds_arquivo"].ToString();
                if (dlbEfitivacao.RightBoxItems.FindByValue(arquivo) == null)
                    continue;

                // Overwrites an existing destination file. The first failing copy ends the loop;
                // files already copied stay copied and stay listed, e.g. "a.dll; b.dll; ".
                File.Copy(Path.Combine(dr["ds_origem"].ToString(), arquivo), Path.Combine(dr["ds_destino"].ToString(), arquivo), true);
                this.txtlistaArquivo.Text += arquivo + "; ";
            }
        }
        catch (Exception ex)
        {
            this.litEdita.Text = "Falha copiando os arquivos: " + ex.Message;
        }
    }
}
