// Managed shell types of the ValreRex ASAP2 parser that the other files name but do not hold
// (error codes, callback delegates, A2ML interfaces, writer helpers). Written from their uses.
namespace ValreRex.ASAP2.Parser
{
    public enum ErrorCodes
    {
        A2PARSER_E_FILE_NOT_FOUND = 1,
        A2PARSER_E_PARSING_FAILED = 2,
        A2PARSER_E_WRITER_NOT_LICENSED = 3
    }

    /// <summary>Severity of a parser message; same order as the handler's ParseErrorSeverity.</summary>
    public enum MessageSeverity
    {
        Warning = 1,
        Error,
        FatalError
    }

    /// <summary>Returning true asks the parser to stop.</summary>
    public delegate bool ErrorDelegate(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity,
        uint dwErrorNumber, string sErrorText);

    /// <summary>Returning true asks the parser to stop.</summary>
    public delegate bool ProgressDelegate(string sPathName, uint dwLineNumber);

    public interface IA2MLMemberBase
    {
        string Comment { get; }
    }

    public interface IA2MLTypeDef
    {
    }

    public interface IA2MLUserTypeDef : IA2MLTypeDef
    {
    }

    internal static class Placeholders
    {
        internal enum ElementKind
        {
            Enum,
            Struct,
            TaggedStruct,
            TaggedUnion
        }
    }

    /// <summary>A type already declared in the A2ML output: its kind and name.</summary>
    internal struct TTypeIdent
    {
        internal Placeholders.ElementKind typeKind;
        internal Asap2Symbol typeName;

        internal TTypeIdent(Placeholders.ElementKind eType, ref Asap2Symbol symIdent)
        {
            typeKind = eType;
            typeName = symIdent;
        }
    }
}
