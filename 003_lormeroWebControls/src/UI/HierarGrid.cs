using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Security.Permissions;

namespace lormero.Web.Controls.UI
{
	/// <summary>
	/// Possible caching mechanisms for container controls. Not currently user configurable.
	/// </summary>
	public enum CachingBases
	{
		/// <summary>
		/// No caching should be performed.
		/// </summary>
		None = 0,
		/// <summary>
		/// Performs caching on table name and column values returned for initialized
		/// HierarGrid that have tablename as a template property and column values as
		/// child relations mapped.
		/// </summary>
		Tablename = 1,
		/// <summary>
		/// Performs caching on table name, column values, and what column value
		/// is associated with the supplied HierarGrid the last time it was rendered. This 
		/// way if one person does a foreach loop through the data values to build the 
		/// aggregate result, we're far more efficient about it.
		/// </summary>
		Column = 2
	}

	/// <summary>
	/// Determines whether or not the control should manage dynamic controls.
	/// </summary>
	enum HandleDynamicControls
	{
		/// <summary>
		/// Don't worry about it.
		/// </summary>
		DontPersist=0,
		/// <summary>
		/// Manage it, you should be doing dynamic control creation correctly so
		/// we should be able to handle the recreation of the controls.
		/// </summary>
		Persist=1,
		/// <summary>
		/// Manage it; when the dynamic controls are rebuilt (due to the aggregate relation
		/// changing) yell like hell that the dynamically created controls are messing this up.
		/// </summary>
		ThrowException=2
	}

	/// <summary>
	/// Determines whether we're looking at single row data mode or table data mode.
	/// </summary>
	public enum TemplateDataModes
	{
		/// <summary>
		/// All items in the List are of the name and have the same footprint
		/// </summary>
		Table=0,
		/// <summary>
		/// Items in the list are not of the same name or identical footprint. The
		/// only real safety that we have is they both come from templates or the
		/// same HierarGrid instance.
		/// </summary>
		SingleRow=1,
		/// <summary>
		/// Determine whether our source items are a list (Table) or simple objects (SingleRow).
		/// </summary>
		RunTime=2 
	}

	/// <summary>
	/// The method by which the control loads instances of templated controls.
	/// </summary>
	public enum LoadControlModes
	{
		/// <summary>
		/// LoadControl using virtual path, controls must extend System.Web.UI.UserControl.
		/// </summary>
		Template=0,
		/// <summary>
		/// LoadControl using Type, controls must extend lormero.Web.Controls.UI.TemplateControl
		/// </summary>
		UserControl=1
	}


	/// <summary>
	/// Delegate prototype for dynamic controls.
	/// </summary>
	/// <param name="sender">Who raised the event, could be the page or a control (i.e. IPostBackEventHandler)</param>
	/// <param name="e">Event arguments, custom class to supply the control and the name/value encapsulated in a control instance.</param>
	[Serializable]
	internal delegate void DynamicControlEventHandler(object sender, DynamicControlEventArgs e);

	/// <summary>
	/// Event handler for template data mode selection.
	/// </summary>
	/// <param name="sender">What object is raising the event?</param>
	/// <param name="e">What were the event arguments?</param>
	[Serializable]
	public delegate void HierarGridTemplateDataModeSelectionEventHandler(object sender, HierarGridTemplateDataModeSelectionEventArgs e);

	/// <summary>
	/// Event handler for selecting repeater templates.
	/// </summary>
	/// <param name="sender">Object raising the event.</param>
	/// <param name="e">Event's arguments.</param>
	[Serializable]
	public delegate void HierarGridTemplateSelectionEventHandler(object sender, HierarGridTemplateSelectionEventArgs e);
}
