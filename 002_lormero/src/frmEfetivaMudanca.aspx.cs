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
}
