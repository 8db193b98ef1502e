/*
 * A TextBox whose AutoTab, Upper and Lower flags live in ViewState and read as false until set.
 * The case flags change only what Text returns.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace lormero.Web.Controls.UI
{
	/// <summary>
	/// TextBox base dos controles de edição: salto automático de campo e texto em maiúsculas ou minúsculas.
	/// </summary>
	public class BaseTextBox : TextBox
	{
		[Bindable(true), Category("Behavior"), DefaultValue(false)]
		public virtual bool AutoTab
		{
			get { return ViewState["AutoTab"] != null && (bool)ViewState["AutoTab"]; }
			set { ViewState["AutoTab"] = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(false)]
		public virtual bool Upper
		{
			get { return ViewState["Upper"] != null && (bool)ViewState["Upper"]; }
			set { ViewState["Upper"] = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(false)]
		public virtual bool Lower
		{
			get { return ViewState["Lower"] != null && (bool)ViewState["Lower"]; }
			set { ViewState["Lower"] = value; }
		}

		public override string Text
		{
			// The stored text stays as typed. Upper wins when both flags are set, and the
			// conversion uses the current culture.
			get
			{
				string texto = base.Text;
				if (Upper)
					return texto.ToUpper();
				if (Lower)
					return texto.ToLower();
				return texto;
			}
			set { base.Text = value; }
		}
	}
}
