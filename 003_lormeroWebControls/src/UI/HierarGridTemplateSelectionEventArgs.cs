using System;
using System.Web;
using System.Data;

namespace lormero.Web.Controls.UI
{
  /// <summary>
  /// EventArgs for TemplateSelection event.
  /// </summary>
  public class HierarGridTemplateSelectionEventArgs : EventArgs
  {
    /// <summary>
    /// Row is fixed at construction. Only the template filename can be changed by handlers.
    /// </summary>
    private DataRow _row;
    private string _templateFilename;

    /// <summary>
    /// Gets the current row.
    /// </summary>
    public DataRow Row { get { return _row; } }

    /// <summary>
    /// Gets or sets the template filename.
    /// </summary>
    public string TemplateFilename { set { _templateFilename = value; } get { return _templateFilename; } }

    /// <summary>
    /// Without a filename the template filename starts empty, and a TemplateSelection handler is
    /// expected to set TemplateFilename.
    /// </summary>
    public HierarGridTemplateSelectionEventArgs(DataRow row) : this(row, string.Empty) { }
    public HierarGridTemplateSelectionEventArgs(DataRow row, string templateFilename)
    {
      _row = row;
      _templateFilename = templateFilename;
    }
  }

  /// <summary>
  /// EventArgs for TemplateDataModeSelection event.
  /// </summary>
  public class HierarGridTemplateDataModeSelectionEventArgs : EventArgs
  {
    private DataRelation _relation;
    private TemplateDataModes _templateDataMode;

    /// <summary>
    /// Gets the current relation.
    /// </summary>
    public DataRelation Relation { get { return _relation; } }

    /// <summary>
    /// Gets or sets the template data mode.
    /// </summary>
    public TemplateDataModes TemplateDataMode { set { _templateDataMode = value; } get { return _templateDataMode; } }

    /// <summary>
    /// Defaults to TemplateDataModes.RunTime. A handler may overwrite TemplateDataMode to choose
    /// another mode for this relation.
    /// </summary>
    public HierarGridTemplateDataModeSelectionEventArgs(DataRelation relation) : this(relation, TemplateDataModes.RunTime) { }
    public HierarGridTemplateDataModeSelectionEventArgs(DataRelation relation, TemplateDataModes templateDataMode)
    {
      _relation = relation;
      _templateDataMode = templateDataMode;
    }
  }
}
