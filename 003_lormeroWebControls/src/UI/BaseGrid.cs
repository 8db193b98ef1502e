/*
 * Declares BaseGrid, a DataGrid subclass that adds no members, so it behaves as DataGrid does.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Security.Permissions;

namespace lormero.Web.Controls.UI
{
	/// <summary>
	/// Summary description for BaseGrid.
	/// </summary>
	public class BaseGrid : System.Web.UI.WebControls.DataGrid
	{
		public BaseGrid()
		{
		}
	}
}
