/*
 * Maps each grid item's expanded flag onto the owner's ExpandedClientIDs string, which lists the
 * ClientIDs of the items' "Icon" image controls separated by ", "; reading and writing through the
 * indexer only touch that string.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace lormero.Web.Controls.UI
{
  /// <summary>
  /// Class to control items expanded/collapsed
  /// </summary>
  public class RowStates
  {
    #region Fields

    HierarGrid _owner;

    #endregion

    #region Indexer
    /// <summary>
    /// Indexer of row states.
    /// </summary>
    public bool this[int counter]
    {
      get
      {
        // An index past the item count, or an item without an Icon control, reads as collapsed,
        // and the setter ignores such rows.
        if (_owner.Items.Count > counter)
        {
          Image icon = (Image)_owner.Items[counter].FindControl("Icon");
          if (icon != null && _owner.ExpandedClientIDs != String.Empty)
          {
            if (_owner.ExpandedClientIDs.IndexOf(icon.ClientID) >= 0)
              return true;
          }
        }

        return false;
      }
      set
      {
        if (_owner.Items.Count > counter)
        {
          Image icon = (Image)_owner.Items[counter].FindControl("Icon");
          if (icon != null)
          {
            // Collapsing removes only the ID text and leaves its separator, so "x, y" becomes "x,
            // " after y is removed.
            if (value)
            {
              // Appends with a leading separator, so on an empty string, expanding an item whose
              // icon ID is x gives ", x"; an ID already present is not added twice.
              if (_owner.ExpandedClientIDs.IndexOf(icon.ClientID) < 0)
                _owner.ExpandedClientIDs = _owner.ExpandedClientIDs + ", " + icon.ClientID;
            }
            else
              _owner.ExpandedClientIDs = _owner.ExpandedClientIDs.Replace(icon.ClientID, String.Empty);
          }
        }
      }
    }
    #endregion

    #region Construcor
    public RowStates(HierarGrid hierarGrid)
    {
      _owner = hierarGrid;
    }
    #endregion

    #region Public Methods
    public void CollapseAll()
    {
      SetAll(false);
    }

    public void ExpandAll()
    {
      SetAll(true);
    }
    #endregion

    #region Private Methods
    private void SetAll(bool expanded)
    {
      for (int i = 0; i < _owner.Items.Count; i++)
        this[i] = expanded;
    }
    #endregion
  }
}
