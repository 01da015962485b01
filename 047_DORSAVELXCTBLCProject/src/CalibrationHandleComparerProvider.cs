/*
 * Supplies the sort order for each column of the calibration handles table. The provider fills the
 * base class's _comparers table with one IComparer per column, keyed by the column enum value cast
 * to int. Each column comparer orders two handles by a single property. CalibrationHandlesComparer
 * orders by handle number and uses the original address only to break ties.
 */
using DORSAVEL.XCT.BLC.Model;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
  public class CalibrationHandleComparerProvider : ComparerProviderBase<ICalibrationHandle>, ICalibrationHandleComparerProvider
  {
    public CalibrationHandleComparerProvider()
    {
      // Keys are the integer values of CalibrationHandlesTableColumn, so a lookup by column index
      // finds the matching comparer.
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnStatus, new CalibrationHandleStatusComparer());
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnName, new CalibrationHandleNameComparer());
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnHandle, new CalibrationHandleHandleNumberComparer());
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnOrigAddress, new CalibrationHandleOriginalAddressComparer());
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnSize, new CalibrationHandleSizeComparer());
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnEmuAddress, new CalibrationHandleEmulatedAddressComparer());
      _comparers.Add((int)CalibrationHandlesTableColumn.calibrationHandlesColumnUsage, new CalibrationHandleUsageComparer());
    }
  }

  class CalibrationHandleStatusComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      // Compares the enum names as strings, so the order is alphabetical by member name rather
      // than by the numeric enum value.
      return x.Status.ToString().CompareTo(y.Status.ToString());
    }
  }

  class CalibrationHandleNameComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      // Null names are treated as empty strings, so they sort before any non-empty name;
      // string.CompareTo compares using the current culture.
      string xName = x.Name ?? string.Empty;
      string yName = y.Name ?? string.Empty;
      return xName.CompareTo(yName);
    }
  }

  class CalibrationHandleHandleNumberComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      // Unsigned numeric comparison of the handle numbers.
      return x.Handle.CompareTo(y.Handle);
    }
  }

  class CalibrationHandleOriginalAddressComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      return x.OriginalAddress.CompareTo(y.OriginalAddress);
    }
  }

  class CalibrationHandleSizeComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      return x.Size.CompareTo(y.Size);
    }
  }

  class CalibrationHandleEmulatedAddressComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      return x.EmulatedAddress.CompareTo(y.EmulatedAddress);
    }
  }

  class CalibrationHandleUsageComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      // Uses the same name-based string ordering as the status comparer.
      return x.Usage.ToString().CompareTo(y.Usage.ToString());
    }
  }

  class CalibrationHandlesComparer : IComparer<ICalibrationHandle>
  {
    public int Compare(ICalibrationHandle x, ICalibrationHandle y)
    {
      // For example, handles 3 at 0x100 and 3 at 0x80 tie on handle number, so the address decides
      // and 0x80 sorts first; handle 2 at 0x100 sorts before both.
      if (x.Handle != y.Handle)
      {
        return x.Handle.CompareTo(y.Handle);
      }
      else
      {
        return x.OriginalAddress.CompareTo(y.OriginalAddress);
      }
    }
  }
}
