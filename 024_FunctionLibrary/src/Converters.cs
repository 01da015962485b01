using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace FunctionLibrary
{
  public static class Converters
  {
    #region CONSTANTS
    public static readonly uint INVALID_VERSION = UInt32.MaxValue;
    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// The low byte becomes the first part and the next byte the second. The upper two bytes are
    /// read with their order swapped. On a little-endian machine 0x01000201 gives "1.2.1".
    /// </summary>
    public static string GetVersionString(uint version)
    {
      byte[] versionArray = BitConverter.GetBytes(version);
      StringBuilder sb = new StringBuilder();
      sb.Append(versionArray[0]);
      sb.Append(".");
      sb.Append(versionArray[1]);
      sb.Append(".");
      Array.Reverse(versionArray, 2, 2);
      UInt16 secondVersion = BitConverter.ToUInt16(versionArray, 2);
      sb.Append(secondVersion);
      return sb.ToString();
    }

    /// <summary>
    /// Only a lowercase "0x" prefix selects hex, and every "0x" in the string is removed before
    /// parsing. A null input throws rather than returning false.
    /// </summary>
    public static bool TryGetULongValue(string input, out ulong val)
    {
      if (input.StartsWith("0x"))
      {
        return ulong.TryParse(input.Replace("0x", ""), NumberStyles.HexNumber, null, out val);
      }
      return ulong.TryParse(input, out val);
    }

    //
    // Function generic method TryGetValue
    // Used principally to test if the value is of the given type and valid.
    //
    public static bool TryGetValue<T>(string input, out T val)
    {
      val = default(T);

      // get the type converter and determine if the value is valid
      TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
      if (converter == null || !converter.IsValid(input))
      {
        return false;
      }

      // get the value and return true
      val = (T)converter.ConvertFrom(input);
      return true;
    }
    public static bool TryGetUIntValue(string input, out uint val)
    {
      if (input.StartsWith("0x"))
      {
        return UInt32.TryParse(input.Replace("0x", ""), NumberStyles.HexNumber, null, out val);
      }
      return UInt32.TryParse(input, out val);
    }

    public static bool TryGetIntValue(string input, out int val)
    {
      if (input.StartsWith("0x"))
      {
        return Int32.TryParse(input.Replace("0x", ""), NumberStyles.HexNumber, null, out val);
      }
      return Int32.TryParse(input, out val);
    }

    public static bool TryGetByteValue(string input, out byte val)
    {
      if (input.StartsWith("0x"))
      {
        return Byte.TryParse(input.Replace("0x", ""), NumberStyles.HexNumber, null, out val);
      }
      return Byte.TryParse(input, out val);
    }

    //
    // Function GetUlongValue
    // Intended to use to convert from a string that contains a valid 64 bit integer number that can begin with the prefix 0x 
    // if - and only if - the number is given in hexadecimal format.
    //
    public static ulong GetUlongValue(string text)
    {
      // Unlike the TryGet methods, this prefix check ignores case. Convert.ToUInt64 with base 16
      // accepts the prefix itself, and invalid text throws.
      if (text.ToLower().StartsWith("0x"))
      {
        return Convert.ToUInt64(text, 16);
      }
      else
      {
        return UInt64.Parse(text);
      }
    }

    //
    // Function GetUintValue
    // Intended to use to convert from a string to an 32 bit unsigned integer number.
    //
    public static uint GetUintValue(string text)
    {
      if (text.ToLower().StartsWith("0x"))
      {
        return Convert.ToUInt32(text, 16);
      }
      else
      {
        return UInt32.Parse(text);
      }
    }


    /// <summary>
    /// Parses with the invariant culture, so "1.5" is read the same on every system. Null or
    /// unparsable input returns 0, which callers cannot tell apart from a parsed "0".
    /// </summary>
    public static double StringToDouble(string value)
    {
      double result = 0;
      try
      {
        result = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
      }

      // the value was null
      catch (ArgumentNullException)
      {
        return result;
      }

      // the value was not a number
      catch (FormatException)
      {
        return result;
      }
      catch (Exception)
      {
        return result;
      }
      return result;
    }
    public static void TransformToHex(string filename)
    {
      XmlDocument doc = new XmlDocument();
      // With no resolver, no external DTD or entity is fetched during Load. The file is rewritten
      // in place.
      doc.XmlResolver = null;
      doc.Load(filename);
      TransformNodeToHex(doc.DocumentElement);
      doc.Save(filename);
    }
    private static void TransformNodeToHex(XmlNode node)
    {
      ulong number;
      // Only leaf nodes are checked, so the text of an element whose only content is a number is
      // rewritten. Values up to 0xff stay decimal, while 4096 becomes "0x1000".
      if (!node.HasChildNodes && TryGetULongValue(node.InnerText, out number))
      {
        // try to transform it to Hex only when it is big enough
        if (number > 0xff)
        {
          node.InnerText = string.Format("0x{0}", number.ToString("X"));
        }
      }
      foreach (XmlNode subnode in node)
      {
        TransformNodeToHex(subnode);
      }
    }

    public static string ValueToHexString(string value)
    {
      int startbase = 10;
      if (value.StartsWith("0x"))
      {
        value = value.Substring(2);
        startbase = 16;
      }
      return "0x" + Convert.ToUInt64(value, startbase).ToString("X");
    }

    public static string ValueToHexString<T>(T value) where T : IConvertible
    {
      return "0x" + Convert.ToUInt64(value).ToString("X");
    }

    /// <summary>
    /// Compares numerically, so "16" equals "0x10". The int pass lets signed values match, so "-1"
    /// equals "0xFFFFFFFF". Non-numeric strings never compare equal, even when identical.
    /// </summary>
    public static bool StringValuesEqual(string desired, string actual)
    {
      uint desiredUintVal = 0;
      uint actualUintVal = 0;
      bool thisIsUint = TryGetUIntValue(desired, out desiredUintVal);
      bool otherIsUint = TryGetUIntValue(actual, out actualUintVal);
      if (thisIsUint && otherIsUint)
      {
        return (desiredUintVal == actualUintVal);
      }

      int desiredIntVal = 0;
      int actualIntVal = 0;
      bool thisIsInt = TryGetIntValue(desired, out desiredIntVal);
      bool otherIsInt = TryGetIntValue(actual, out actualIntVal);
      return (thisIsInt && otherIsInt && desiredIntVal == actualIntVal);
    }

    public static string CleanupXmlStringFromA2LFile(string xmlData)
    {
      // fix a bug in some versions of the demo software where some XML data
      // in the A2L file is already "escaped" - this code can be romeved
      // if no longer needed for some software version      
      return xmlData.Replace("&lt;", "<").Replace("&gt;", ">");
    }

    /// <summary>
    /// "3.2.1" gives 0x030201 (197121) and "1.2" gives 0x0102 (258). Parts above 255 or non-numeric
    /// parts throw. Any other part count returns INVALID_VERSION.
    /// </summary>
    public static uint VersionStringToValue(string version)
    {
      var versionParts = version.Split(new char[] { '.' });

      if (versionParts.Length == 3)
      {
        byte niceVersion = Byte.Parse(versionParts[0]);
        byte internalVersion = Byte.Parse(versionParts[1]);
        byte patchLevel = Byte.Parse(versionParts[2]);
        return ((uint)niceVersion << 16) + ((uint)internalVersion << 8) + patchLevel;
      }
      else if (versionParts.Length == 2)
      {
        byte niceVersion = Byte.Parse(versionParts[0]);
        byte internalVersion = Byte.Parse(versionParts[1]);
        return ((uint)niceVersion << 8) + internalVersion;
      }
      else
      {
        return INVALID_VERSION;
      }
    }
    #endregion
  }
}
