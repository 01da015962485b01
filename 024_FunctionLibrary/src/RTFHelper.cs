using System;
using System.Windows.Forms;

namespace FunctionLibrary
{
  public static class RTFHelper
  {
    #region STATIC FIELDS

    private static string currentCultureName;

    private static bool initialized;
    #endregion

    static RTFHelper()
    {
      initialized = false;
    }

    #region PUBLIC METHODS
    /// <summary>
    /// Caches the culture name once; until then both lookups return null.
    /// </summary>
    public static void Initialize()
    {
      if (initialized == false)
      {
        currentCultureName = DorsavelGeneralDll.CurrentCultureInfo.Name;
        initialized = true;
      }
    }
    #endregion

    #region STATIC METHODS
    /// <summary>
    /// Korean and any unmapped culture yield null here and in GetFontString, which callers must
    /// handle.
    /// </summary>
    public static String GetCharacterSet()
    {
      switch (currentCultureName)
      {
        case "en-US":
        case "de-DE":
        case "de-CH":
        case "fr-FR":
          {
            return "0";
          }

        case "ja-JP":
          {
            return "128";
          }

        case "zh-CN":
          {
            return "134";
          }

        case "ko-KR":
        default:
          {
            return null;
          }
      }
    }

    public static String GetFontString()
    {
      switch (currentCultureName)
      {
        case "en-US":
        case "de-DE":
        case "de-CH":
        case "fr-FR":
          {
            return @"\fnil";
          }

        case "ja-JP":
          {
            return @"\froman\fprq1";
          }

        case "zh-CN":
          {
            return @"\fmodern\fprq6";
          }

        case "ko-KR":
        default:
          {
            return null;
          }
      }
    }

    public static String GetRtfText(String inputText)
    {
      var rtf = new RichTextBox { Text = inputText }.Rtf;

      // Adding 5 skips the "\fs17" control word itself. The text is cut at the last paragraph
      // mark, and before a "\f1" that a second font put right in front of it.
      var start = rtf.IndexOf(@"\fs17") + 5;

      var end = rtf.LastIndexOf(@"\par");

      //Find the end index if lan is Chinese or Korean
      if (end >= start + 3 && rtf.Substring(end - 3, 3) == @"\f1")
      {
        end -= 3;
      }

      int length = end - start;
      return rtf.Substring(start, length);
    }
    #endregion
  }
}
