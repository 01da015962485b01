// Stand-in for the standard ASAP2 scheme of the ValreRex parser core: the fixed (positional) parameters of the
// standard keywords that the callers read. Keywords not listed here, and all IF_DATA content, are parsed generically.
using System.Collections.Generic;

namespace ValreRex.ASAP2.Parser
{
    internal sealed class KeywordParam
    {
        public string Name;
        public int Kind;
        /// <summary>The parameter takes every following value of its kind (a list).</summary>
        public bool Rest;
        public KeywordParam(string name, int kind, bool rest = false) { Name = name; Kind = kind; Rest = rest; }
    }

    internal sealed class KeywordDef
    {
        public bool Blocked;
        public KeywordParam[] Params;
    }

    internal static class Keywords
    {
        const int I = ElementKind.Integer, R = ElementKind.Real, S = ElementKind.String, N = ElementKind.Ident;

        static readonly Dictionary<string, KeywordDef> table = new Dictionary<string, KeywordDef>();

        static void B(string name, params KeywordParam[] p) { table[name] = new KeywordDef { Blocked = true, Params = p }; }
        static void K(string name, params KeywordParam[] p) { table[name] = new KeywordDef { Blocked = false, Params = p }; }
        static KeywordParam P(string name, int kind) { return new KeywordParam(name, kind); }
        static KeywordParam L(string name, int kind) { return new KeywordParam(name, kind, true); }

        static Keywords()
        {
            K("ASAP2_VERSION", P("VersionNo", I), P("UpgradeNo", I));
            K("A2ML_VERSION", P("VersionNo", I), P("UpgradeNo", I));
            B("PROJECT", P("Name", N), P("LongIdentifier", S));
            B("HEADER", P("Comment", S));
            K("VERSION", P("VersionIdentifier", S));
            K("PROJECT_NO", P("ProjectNumber", N));
            B("MODULE", P("Name", N), P("LongIdentifier", S));
            B("MOD_PAR", P("Comment", S));
            B("MOD_COMMON", P("Comment", S));
            K("ADDR_EPK", P("Address", I));
            K("EPK", P("Identifier", S));
            K("CPU_TYPE", P("Cpu", S));
            K("ECU", P("ControlUnit", S));
            K("CUSTOMER_NO", P("Number", S));
            K("USER", P("UserName", S));
            K("PHONE_NO", P("TelNum", S));
            K("SUPPLIER", P("Manufacturer", S));
            K("NO_OF_INTERFACES", P("Num", I));
            K("SYSTEM_CONSTANT", P("Name", S), P("Value", S));
            B("MEMORY_SEGMENT", P("Name", N), P("LongIdentifier", S), P("PrgType", N), P("MemoryType", N), P("Attribute", N),
              P("Address", I), P("Size", I), P("Offset", I), P("Offset2", I), P("Offset3", I), P("Offset4", I), P("Offset5", I));
            B("MEMORY_LAYOUT", P("PrgType", N), P("Address", I), P("Size", I), P("Offset", I), P("Offset2", I), P("Offset3", I),
              P("Offset4", I), P("Offset5", I));
            B("CALIBRATION_METHOD", P("Method", S), P("Version", I));
            B("CALIBRATION_HANDLE", L("Handle", I));
            K("CALIBRATION_HANDLE_TEXT", P("Text", S));
            K("BYTE_ORDER", P("ByteOrder", N));
            K("ALIGNMENT_BYTE", P("AlignmentBorder", I));
            K("ALIGNMENT_WORD", P("AlignmentBorder", I));
            K("ALIGNMENT_LONG", P("AlignmentBorder", I));
            K("DEPOSIT", P("Mode", N));
            B("MEASUREMENT", P("Name", N), P("LongIdentifier", S), P("Datatype", N), P("Conversion", N), P("Resolution", I),
              P("Accuracy", R), P("LowerLimit", R), P("UpperLimit", R));
            B("CHARACTERISTIC", P("Name", N), P("LongIdentifier", S), P("Type", N), P("Address", I), P("Deposit", N),
              P("MaxDiff", R), P("Conversion", N), P("LowerLimit", R), P("UpperLimit", R));
            K("ECU_ADDRESS", P("Address", I));
            K("ECU_ADDRESS_EXTENSION", P("Extension", I));
            K("FORMAT", P("FormatString", S));
            K("BIT_MASK", P("Mask", I));
            K("ARRAY_SIZE", P("Number", I));
            K("MATRIX_DIM", L("Dim", I));
            K("DISPLAY_IDENTIFIER", P("DisplayName", N));
            K("PHYS_UNIT", P("Unit", S));
            K("NUMBER", P("Number", I));
            B("COMPU_METHOD", P("Name", N), P("LongIdentifier", S), P("ConversionType", N), P("Format", S), P("Unit", S));
            K("COEFFS", P("a", R), P("b", R), P("c", R), P("d", R), P("e", R), P("f", R));
            K("COEFFS_LINEAR", P("a", R), P("b", R));
            K("COMPU_TAB_REF", P("ConversionTable", N));
            B("GROUP", P("GroupName", N), P("GroupLongIdentifier", S));
            B("REF_MEASUREMENT", L("Identifier", N));
            B("REF_CHARACTERISTIC", L("Identifier", N));
            B("SUB_GROUP", L("Identifier", N));
            B("FUNCTION", P("Name", N), P("LongIdentifier", S));
            B("RECORD_LAYOUT", P("Name", N));
            K("FNC_VALUES", P("Position", I), P("Datatype", N), P("IndexMode", N), P("AddresType", N));
            B("AXIS_PTS", P("Name", N), P("LongIdentifier", S), P("Address", I), P("InputQuantity", N), P("DepositR", N),
              P("MaxDiff", R), P("Conversion", N), P("MaxAxisPoints", I), P("LowerLimit", R), P("UpperLimit", R));
            B("COMPU_VTAB", P("Name", N), P("LongIdentifier", S), P("ConversionType", N), P("NumberValuePairs", I));
            B("COMPU_TAB", P("Name", N), P("LongIdentifier", S), P("ConversionType", N), P("NumberValuePairs", I));
        }

        public static KeywordDef Find(string name)
        {
            KeywordDef def;
            return table.TryGetValue(name, out def) ? def : null;
        }
    }
}
