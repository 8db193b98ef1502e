using System;
using System.Collections;
using System.Web.UI.WebControls;

namespace lormero.Web.Controls.UI
{
	/// <summary>
	/// DropDownList cujo primeiro item, depois do DataBind, é um item vazio de valor int.MinValue ("nenhum").
	/// </summary>
	public class ComboBox : DropDownList
	{
		protected override void PerformDataBinding(IEnumerable dataSource)
		{
			if (dataSource != null && !AppendDataBoundItems)
			{
				Items.Clear();
				Items.Add(new ListItem(string.Empty, int.MinValue.ToString()));
				AppendDataBoundItems = true;
				base.PerformDataBinding(dataSource);
				AppendDataBoundItems = false;
			}
			else
				base.PerformDataBinding(dataSource);
		}
	}
}
