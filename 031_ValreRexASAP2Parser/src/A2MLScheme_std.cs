/*
 * Wraps raw pointers to parser-owned native definition records in small value types, and formats
 * float and double values so they parse back to the same number. The wrappers only store a pointer
 * and never free it, so each one is usable only while the memory it points at stays allocated. A
 * symbol name is read by treating the start of a record as a SymbolData, so the symbol must be the
 * record's first field. Comments come from NativeParser.GetComment and are copied into managed
 * strings with Marshal.PtrToStringUni, which returns null for a null pointer.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ValreRex.ASAP2.Parser;

namespace ValreRex.ASAP2.Parser
{
    public struct A2MLBlockDef
    {
        unsafe internal A2MLBlockDef(BlockDefinition* pDef) { this.pDef = pDef; }
        /// <summary>
        /// Reinterprets the first bytes of the block definition as a SymbolData and wraps a copy,
        /// so this works only while the name symbol sits at offset zero of BlockDefinition.
        /// </summary>
        public unsafe Asap2Symbol Name { get { return new Asap2Symbol(*(SymbolData*)pDef); } }

        private unsafe BlockDefinition* pDef;
    };

    public struct A2MLEnumTDMember : IA2MLMemberBase
    {
        unsafe internal A2MLEnumTDMember(EnumTDMemberDefinition* pTypeDef) { this.pTypeDef = pTypeDef; }
        /// <summary>
        /// Each read builds a new managed string from the native UTF-16 comment and caches nothing;
        /// a null comment pointer yields null.
        /// </summary>
        public unsafe string Comment { get { return Marshal.PtrToStringUni((IntPtr)((void*)NativeParser.GetComment((NativeTypes.TypeDefinitionBase*)this.pTypeDef))); } }
        private unsafe EnumTDMemberDefinition* pTypeDef;
    };

    public struct A2MLStructMember : IA2MLMemberBase
    {
        unsafe internal A2MLStructMember(StructMemberDefinition* pTypeDef) { this.pTypeDef = pTypeDef; }
        public unsafe string Comment { get { return Marshal.PtrToStringUni((IntPtr)((void*)NativeParser.GetComment((NativeTypes.TypeDefinitionBase*)this.pTypeDef))); } }
        private unsafe StructMemberDefinition* pTypeDef;
    };

    public struct A2MLTaggedStructMember : IA2MLMemberBase
    {
        unsafe internal A2MLTaggedStructMember(TaggedStructMemberDefinition* pTypeDef) { this.pTypeDef = pTypeDef; }
        public unsafe string Comment { get { return Marshal.PtrToStringUni((IntPtr)((void*)NativeParser.GetComment((NativeTypes.TypeDefinitionBase*)this.pTypeDef))); } }
        private unsafe TaggedStructMemberDefinition* pTypeDef;
    };

    /// <summary>
    /// These wrappers carry only the pointer and expose no members, so callers can tell them apart
    /// only by their struct type and interface.
    /// </summary>
    public struct A2MLPredefTypeDef : IA2MLTypeDef { unsafe internal A2MLPredefTypeDef(PredefTypeDefinition* pTypeDef) { this.pTypeDef = pTypeDef; } private unsafe PredefTypeDefinition* pTypeDef; };
    public struct A2MLStructTypeDef : IA2MLUserTypeDef { unsafe internal A2MLStructTypeDef(StructTypeDefinition* pTypeDef) { this.pTypeDef = pTypeDef; } private unsafe StructTypeDefinition* pTypeDef; };
    public struct A2MLEnumTypeDef : IA2MLUserTypeDef { unsafe internal A2MLEnumTypeDef(EnumTypeDefinition* pTypeDef) { this.pTypeDef = pTypeDef; } private unsafe EnumTypeDefinition* pTypeDef; };
    public struct A2MLTaggedStructTypeDef : IA2MLUserTypeDef { unsafe internal A2MLTaggedStructTypeDef(TaggedStructTypeDefinition* pTypeDef) { this.pTypeDef = pTypeDef; } private unsafe TaggedStructTypeDefinition* pTypeDef; };
    public struct A2MLTaggedUnionTypeDef : IA2MLUserTypeDef { unsafe internal A2MLTaggedUnionTypeDef(TaggedUnionTypeDefinition* pTypeDef) { this.pTypeDef = pTypeDef; } private unsafe TaggedUnionTypeDefinition* pTypeDef; };

    public struct A2MLDeclaration
    {
        unsafe internal A2MLDeclaration(DeclarationDefinition* pDecl) { this.pDecl = pDecl; }
        /// <summary>
        /// Reads the first int of the declaration record: any non-zero value counts as a block
        /// definition, and zero counts as anything else.
        /// </summary>
        public unsafe bool IsBlockDef { get { return *(int*)this.pDecl != 0; } }
        private unsafe DeclarationDefinition* pDecl;
    }

    public static class StringTools
    {
        public static string ToStringR(float number, IFormatProvider formatProvider)
        {
            // "R" produces a text that parses back to the same float, formatted with the given
            // provider.
            return number.ToString("R", formatProvider);
        }

        public static string ToStringR(float number)
        {
            // Without a provider the current culture is used, so the decimal separator can differ
            // from the double overload's invariant output.
            return number.ToString("R");
        }
        public static string ToStringR(double number, IFormatProvider formatProvider)
        {
            // In a 32-bit process "R" is used directly; in a 64-bit process the value is formatted
            // with G15 and then G17 below, keeping the shorter text when it parses back to the
            // same value.
            if (IntPtr.Size != 8)
            {
                return number.ToString("R", formatProvider);
            }
            string text = number.ToString("G15", formatProvider);
            double left;
            // TryParse is used so that a G15 text that does not parse just falls through to G17;
            // for example 0.1 gives "0.1", which parses back exactly and is returned.
            bool condition = (double.TryParse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, formatProvider, out left) && left == number);
            string result;
            if (!condition)
            {
                // Reached when G15 loses precision, e.g. 0.1+0.2 gives "0.3" at G15 but
                // "0.30000000000000004" at G17, which parses back equal; NaN also lands here
                // because NaN == NaN is false.
                text = number.ToString("G17", formatProvider);
                double d = double.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, formatProvider);
                // The G17 text is kept when it parses back equal, when the input is NaN, or when
                // the parsed value is infinite; only a different finite parse result throws.
                result = ((d == number || double.IsNaN(number)) ? text : ((!double.IsInfinity(d)) ? throw new InvalidOperationException("The following double has no round-trip convertable representation: " + text) : text));
            }
            else
            {
                result = text;
            }

            return result;
        }

        public static string ToStringR(double number)
        {
            // Uses the invariant culture, so the decimal point is always '.' whatever the thread
            // culture is.
            return ToStringR(number, CultureInfo.InvariantCulture);
        }
    }


}
