public partial class padraoEfetivaMudanca
{
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnValue;
    protected global::lormero.Paginas.padraoMenu PadraoMenu1;
    protected global::System.Web.UI.HtmlControls.HtmlTable pnlPesquisa;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtlOrigem;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtlDestino;
    protected global::System.Web.UI.WebControls.Button Button2;
    protected global::lormero.Web.Controls.UI.BaseTextBox txtCodigoSolicitacao;
    protected global::System.Web.UI.WebControls.Button BtnSeleciona;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::lormero.Web.Controls.UI.DualListBox dlbEfitivacao;
    protected global::lormero.Web.Controls.UI.EditBox txtlistaArquivo;
    protected global::System.Web.UI.WebControls.Label litEdita;
    protected global::System.Web.UI.WebControls.ImageButton btnProcessar;
}
