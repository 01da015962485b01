/*
 * Reads and writes keys in an INI file at a fixed path through the Win32 private-profile functions
 * in kernel32. The int, bool and string overloads all pass the section, key and default straight
 * to those calls.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public class IniFile
    {
        public string Path {
            get; private set;
        }

        public IniFile(string sPath)
        {
            Path = sPath;
        }

        public int GetValue(string sKeyName, string sSectionName, int nDefaultValue)
        {
            return (int)GetPrivateProfileInt(sSectionName, sKeyName, nDefaultValue, Path);
        }

        public bool GetValue(string sKeyName, string sSectionName, bool bDefaultValue)
        {
            // The value is read as text with "True" or "False" as the default, and only an exact,
            // case-sensitive "True" gives true. So "true" or "1" reads as false.
            if (GetValue(sKeyName, sSectionName, bDefaultValue.ToString()) == "True")
                return true;
            else
                return false;
        }

        public string GetValue(string sKeyName, string sSectionName, string DefaultValue)
        {
            // A value longer than the 255-character buffer comes back cut short.
            StringBuilder Value = new StringBuilder(255);
            GetPrivateProfileString(sSectionName, sKeyName, DefaultValue, Value, 255, Path);
            return Value.ToString();
        }

        public bool SetValue(string sKeyName, string sSectionName, object Value)
        {
            // In WritePrivateProfileString, a null value deletes the key and a null key deletes
            // the whole section. Callers use this to clear entries.
            string sString = Value != null ? Value.ToString() : null;
            return WritePrivateProfileString(sSectionName, sKeyName, sString, Path);
        }

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileInt")]
        static extern uint GetPrivateProfileInt(
           string sSectionName,
           string sKeyName,
           int nDefault,
           string sFileName);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern uint GetPrivateProfileString(
           string sSectionName,
           string sKeyName,
           string sDefault,
           StringBuilder sReturnedString,
           uint nSize,
           string sFileName);

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern bool WritePrivateProfileString(
           string sSectionName,
           string sKeyName,
           string sString,
           string sFileName);
    }
}
