/*
 * Sorts list view rows by a number kept in each row's Tag: the comparer reads VisibilityValue from
 * the ErrorWarningItemInfo attached to each ListViewItem and orders the rows ascending by it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using FunctionLibrary;

namespace DORSAVEL.XCT.GUI.Tabbing
{
  internal class ErrorWarningsSorter : IComparer
  {
    int IComparer.Compare(object x, object y)
    {
      // Both arguments must be ListViewItems whose Tag is an ErrorWarningItemInfo; anything else
      // yields null and the member access throws.
      int xValue = ((((x as ListViewItem).Tag as ErrorWarningItemInfo)).VisibilityValue);
      int yValue = ((((y as ListViewItem).Tag as ErrorWarningItemInfo)).VisibilityValue);
      return xValue.CompareTo(yValue);
    }
  }

 
  internal class ErrorWarningItemInfo
  {
    #region - Properties -
    public int VisibilityValue { get; set; }
    public Categories LoggingCategory { get; set; }
    #endregion //Properties


    public ErrorWarningItemInfo(int visibilityValue, Categories loggingCategory)
    {
      VisibilityValue = visibilityValue;
      LoggingCategory = loggingCategory;
    }
  }
}
