/*
 * Stores the values of one data-freeze feature and validates them through a type-specific info
 * object. The first list entry decides whether the feature is enabled. InitializeFromModel must
 * run before values are set, because it picks the DataFreezeFeatureInfo subclass whose
 * DefaultValue seeds the list and whose CheckValue checks and normalizes each new value. The
 * subclasses accept free text, decimal or hexadecimal numbers, or hexadecimal values with a
 * required prefix, and they report errors through ThrowError.
 */
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
  public class DataFreezeFeature : IDataFreezeFeature, IModifiable
  {
    private ModificationController modificationController;
    private string key;
    /// <summary>
    /// Always holds at least one entry, because the constructor adds one and RemoveEmptyValues
    /// re-adds an empty one, so values[0] can be read.
    /// </summary>
    private List<string> values;
    private bool isMultiple;
    private DataFreezeFeatureInfo featureInfo;
    /// <summary>
    /// True from InitializeFromModel until the first SetValue, so the first AppendValue overwrites
    /// the default.
    /// </summary>
    private bool holdsDefault;

    public DataFreezeFeature(IModifiable parent)
    {
      values = new List<string>();
      values.Add("");
      isMultiple = false;
      modificationController = new ModificationController();
      modificationController.Owner = this;
      modificationController.Parent = parent;
    }

    public IModificationController ModificationController
    {
      get { return modificationController; }
    }

    public void InitializeFromModel(DORSAVEL.XCT.BLC.Model.IDataFreezeFeatureModel model)
    {
      key = model.Key;
      isMultiple = model.IsMultiple;
      featureInfo = DataFreezeFeatureInfo.GetFeatureInfo(model.FeatureType);
      // The string default is empty, so string features start disabled, while the other types
      // start enabled with their default.
      values[0] = featureInfo.DefaultValue;
      holdsDefault = true;
    }

    public string Key
    {
      get { return key; }
    }

    public string Value
    {
      get
      {
        if (Enabled)
        {
          return values[0];
        }

        return null;
      }
    }

    public string[] Values
    {
      get
      {
        if (Enabled)
        {
          return values.ToArray();
        }

        return new string[0];
      }
    }

    public bool IsMultipleUsage
    {
      get { return isMultiple; }
    }

    public bool Enabled
    {
      // A null or empty first entry means disabled, and Value and Values then return null and an
      // empty array.
      get { return !String.IsNullOrEmpty(values[0]); }
    }

    public void SetValue(string newValue)
    {
      SetValue(newValue, 0);
    }

    public void SetValue(string newValue, int index)
    {
      // Single-use features throw for any index above 0; the list is padded with empty entries up
      // to index, and the value is checked only when it differs from the stored one.
      CheckMultipleUsageAllowed(index);
      EnlargeValuesList(index);
      if (values[index] != newValue)
      {
        newValue = featureInfo.CheckValue(newValue);
        values[index] = newValue;
        // Compacting drops padding and cleared entries: setting index 5 on [a] to x leaves [a, x],
        // and clearing index 1 of [a, b, c] leaves [a, c].
        RemoveEmptyValues();
        modificationController.Modified = true;
      }
      // Cleared even when the value was unchanged.
      holdsDefault = false;
    }

    private void CheckMultipleUsageAllowed(int index)
    {
      if (0 < index && false == isMultiple)
      {
        DataFreezeFeatureInfo.ThrowError("Text.DataFreeze.ValueCheck.MultipleUseOfSingleFeature", key);
      }
    }

    public void AppendValue(string value)
    {
      // The first appended value replaces the empty placeholder or the model default rather than
      // going after it, so loading starts at index 0.
      if (holdsDefault || (1 == values.Count && String.IsNullOrEmpty(values[0])))
      {
        SetValue(value);
        return;
      }

      // Later values go after the last one; for a single-use feature this index is above 0 and
      // throws.
      SetValue(value, values.Count);
    }

    private void EnlargeValuesList(int index)
    {
      while (index >= values.Count)
      {
        values.Add("");
      }
    }

    private void RemoveEmptyValues()
    {
      while (-1 != values.IndexOf(""))
      {
        values.Remove("");
      }

      if (0 == values.Count)
      {
        values.Add("");
      }
    }
  }

  internal abstract class DataFreezeFeatureInfo
  {
    internal static DataFreezeFeatureInfo GetFeatureInfo(DORSAVEL.XCT.BLC.Model.DataFreezeFeatureType type)
    {
      switch (type)
      {
        case DORSAVEL.XCT.BLC.Model.DataFreezeFeatureType.Address:
          return new DfAddressFeatureInfo();

        case DORSAVEL.XCT.BLC.Model.DataFreezeFeatureType.Version:
          return new DfVersionFeatureInfo();

        case DORSAVEL.XCT.BLC.Model.DataFreezeFeatureType.Time:
          return new DfTimeFeatureInfo();

        case DORSAVEL.XCT.BLC.Model.DataFreezeFeatureType.String:
          return new DfStringFeatureInfo();

        default:
          // Any other type gets no info object.
          return null;
      }
    }

    internal abstract string DefaultValue { get; }

    internal abstract string CheckValue(string value);

    public static void ThrowError(string resourceId, params object[] args)
    {
      string text = string.Format(ServiceProxy.ResourceService.LoadString(resourceId), args);
      throw new ApplicationException(text);
    }

    /// <summary>
    /// The prefix test is case-sensitive, so callers lower-case the value first.
    /// </summary>
    protected bool IsHexValue(string value)
    {
      return value.StartsWith("0x");
    }
  }

  internal class DfStringFeatureInfo : DataFreezeFeatureInfo
  {
    internal override string DefaultValue
    {
      get { return ""; }
    }

    internal override string CheckValue(string value)
    {
      return value;
    }
  }

  internal class DfAddressFeatureInfo : DataFreezeFeatureInfo
  {
    internal override string DefaultValue
    {
      get { return "0x00000000"; }
    }

    internal override string CheckValue(string value)
    {
      // Null or empty passes through unchecked, which lets callers clear a value.
      if (String.IsNullOrEmpty(value))
      {
        return value;
      }

      value = value.ToLower();
      ulong number = 0;
      if (IsHexValue(value))
      {
                // Each 0x is removed and the rest must parse as a hexadecimal ulong; unprefixed
                // values must parse as a decimal ulong, so anything beyond the ulong range is
                // rejected.
                if (!ulong.TryParse(value.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out number))
        {
          ThrowError(CheckErrorId, value);
        }
      }
      else
      {
        if (!ulong.TryParse(value, out number))
        {
          ThrowError(CheckErrorId, value);
        }
      }
      // Digits return in upper case with a lower-case prefix, so 0XFF becomes 0xFF and decimal 123
      // stays 123.
      value = value.ToUpper().Replace("0X", "0x");
      return value;
    }

    internal virtual string CheckErrorId
    {
      get { return "Text.DataFreeze.ValueCheck.NoValidAddress"; }
    }
  }

  /// <summary>
  /// Parses like an address but has its own default and error text.
  /// </summary>
  internal class DfTimeFeatureInfo : DfAddressFeatureInfo
  {
    internal override string DefaultValue
    {
      get { return "0"; }
    }

    internal override string CheckErrorId
    {
      get { return "Text.DataFreeze.ValueCheck.NoValidTime"; }
    }
  }

  internal class DfVersionFeatureInfo : DataFreezeFeatureInfo
  {
    private const string MAGICAL_VERSION_PATTERN_LOW = "0x4d3";
    private const string MAGICAL_VERSION_PATTERN_UP = "0x4D3";

    internal override string DefaultValue
    {
      get { return "0x4D310100"; }
    }

    internal override string CheckValue(string value)
    {
      if (String.IsNullOrEmpty(value))
      {
        return value;
      }

      value = value.ToLower();
      // Versions must be hexadecimal and start with the pattern constant, compared in lower case,
      // so 0x4d3abc passes and returns as 0x4D3ABC.
      if (false == IsHexValue(value))
      {
        ThrowError("Text.DataFreeze.ValueCheck.NoValidVersion", value);
      }

      if (false == HasMagicalVersionPattern(value))
      {
        ThrowError("Text.DataFreeze.ValueCheck.NoMagicalPatternInVersion", value, MAGICAL_VERSION_PATTERN_UP);
      }

      ulong number = 0;
      if (false == ulong.TryParse(value.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out number))
      {
        ThrowError("Text.DataFreeze.ValueCheck.NoValidVersion", value);
      }

      value = value.ToUpper().Replace("0X", "0x");
      return value;
    }

    private bool HasMagicalVersionPattern(string value)
    {
      return (value.StartsWith(MAGICAL_VERSION_PATTERN_LOW));
    }
  }
}
