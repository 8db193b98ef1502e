public partial class padraoUsuario
{
    protected System.Web.UI.HtmlControls.HtmlForm Form1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected lormero.Paginas.padraoMenu PadraoMenu1;
    protected System.Web.UI.HtmlControls.HtmlTable pnlCadastro;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.TextBox txtemail;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.Label Label9;
    protected lormero.Web.Controls.UI.BaseGrid dtgEmpresa;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox txtFiltroIp;
    protected System.Web.UI.WebControls.LinkButton lnkFiltroIps;
    protected lormero.Web.Controls.UI.BaseGrid dtgFiltroIps;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdnValue;
    protected System.Web.UI.WebControls.Label litEdita;
    protected System.Web.UI.WebControls.ImageButton btnConfirmar;
    protected System.Web.UI.WebControls.ImageButton btnCancelar;
    protected System.Web.UI.HtmlControls.HtmlTable pnlPesquisa;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox txtemailPesq;
    protected System.Web.UI.WebControls.Label Label2;
    protected lormero.Web.Controls.UI.ComboBox cbdEmpresaPesq;
    protected System.Web.UI.WebControls.Label litPesquisa;
    protected System.Web.UI.WebControls.ImageButton btnPesquisar;
    protected System.Web.UI.WebControls.ImageButton btnIncluir;
    protected System.Web.UI.HtmlControls.HtmlTable pnlGrid;
    protected lormero.Web.Controls.UI.BaseGrid dtgDados;
    protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
}
