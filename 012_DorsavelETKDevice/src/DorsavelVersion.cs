/*
 * Parses and compares three-part versions written as Vmajor.minor.revision or as a bare integer.
 * Comparison goes field by field with major first, and <= and >= are the negations of > and <.
 */
using System;

namespace Dorsavel.ETKDevice
{
  public class DorsavelVersion
  {
    uint majorVersion;
    uint minorVersion;
    uint revision;

    public DorsavelVersion()
    {
    }

    public DorsavelVersion(string version)
    {
      Parse(version);
    }

    /// <summary>
    /// A plain unsigned integer is taken as the major version, so "2" becomes V2.0.0. Otherwise
    /// every V is removed and the text is split at the first two dots, so "V1.2.3" gives 1, 2 and
    /// 3. This form needs three dot-separated numeric parts, or Substring or uint.Parse throws.
    /// </summary>
    public void Parse(string version)
    {
      if (uint.TryParse(version, out var i))
      {
        majorVersion = i;
        minorVersion = 0;
        revision = 0;
      }
      else
      {
        version = version.Replace("V", "");
        var index = version.IndexOf(".");
        majorVersion = uint.Parse(version.Substring(0, index));
        index++;
        var nextIndex = version.IndexOf(".", index);
        minorVersion = uint.Parse(version.Substring(index, nextIndex - index));
        nextIndex++;
        revision = uint.Parse(version.Substring(nextIndex));
      }
    }

    public override string ToString()
    {
      return string.Format("V{0}.{1}.{2}", majorVersion, minorVersion, revision);
    }

    /// <summary>
    /// Both operands must be non-null, because their fields are read directly; equality means all
    /// three fields match.
    /// </summary>
    public static bool operator ==(DorsavelVersion lhs, DorsavelVersion rhs)
    {
      if (lhs.majorVersion != rhs.majorVersion)
      {
        return false;
      }
      if (lhs.minorVersion != rhs.minorVersion)
      {
        return false;
      }
      if (lhs.revision != rhs.revision)
      {
        return false;
      }
      return true;
    }

    public static bool operator !=(DorsavelVersion lhs, DorsavelVersion rhs)
    {
      return (lhs == rhs) == false;
    }

    /// <summary>
    /// The first differing field decides, so V1.10.0 is greater than V1.9.5, and equal versions
    /// give false.
    /// </summary>
    public static bool operator <(DorsavelVersion lhs, DorsavelVersion rhs)
    {
      if (lhs.majorVersion != rhs.majorVersion)
      {
        return lhs.majorVersion < rhs.majorVersion;
      }
      else if(lhs.minorVersion != rhs.minorVersion)
      {
        return lhs.minorVersion < rhs.minorVersion;
      }
      else if(lhs.revision != rhs.revision)
      {
        return lhs.revision < rhs.revision;
      }
      return false;
    }

    public static bool operator >(DorsavelVersion lhs, DorsavelVersion rhs)
    {
      if (lhs.majorVersion != rhs.majorVersion)
      {
        return lhs.majorVersion > rhs.majorVersion;
      }
      else if (lhs.minorVersion != rhs.minorVersion)
      {
        return lhs.minorVersion > rhs.minorVersion;
      }
      else if (lhs.revision != rhs.revision)
      {
        return lhs.revision > rhs.revision;
      }
      return false;
    }

    public static bool operator <=(DorsavelVersion lhs, DorsavelVersion rhs)
    {
      return (lhs > rhs) == false;
    }

    public static bool operator >=(DorsavelVersion lhs, DorsavelVersion rhs)
    {
      return (lhs < rhs) == false;
    }
  }
}
