// Managed shell of the ValreRex ASAP2 parser: the life cycle and parse entry points, beside the members in
// Asap2Parser.cs. Parsing goes to the native core (stand-in: stubs/ValreRex.ASAP2.Parser.Native);
// the licence state set by SetKey is kept there and never reports a licence.
using System;
using System.Text;

namespace ValreRex.ASAP2.Parser
{
    public partial class Asap2Parser
    {
        private SchemeVersion schemeVersion;
        private ParserManagedCallback callback;

        public unsafe Asap2Parser()
        {
            memoryManager = NativeParser.CreateMemoryManager();
            licenseState = NativeParser.CreateLicenseState(memoryManager);
            parserStateA = (ParserStateA*)NativeParser.Allocate(memoryManager, sizeof(ParserStateA));
            parserStateB = (ParserStateB*)NativeParser.Allocate(memoryManager, sizeof(ParserStateB));
            parserStateB->CodePage = 28591;
            callback = new ParserManagedCallback();
            callback.OnErrorInternal += OnErrorInternal;
            callback.OnProgressInternal += OnProgressInternal;
        }

        ~Asap2Parser()
        {
            Destruct();
        }

        /// <summary>Hands the product key to the native licence state.</summary>
        public unsafe void SetKey(string sKey)
        {
            NativeParser.SetKey(licenseState, sKey);
        }

        /// <summary>Selects the ASAP2 scheme version; the second flag keeps optional elements of the scheme.</summary>
        public unsafe void UseScheme(SchemeVersion eVersion, bool bKeepOptional)
        {
            schemeVersion = eVersion;
            parserStateA->SchemeVersion = (int)eVersion;
            keepOptionalElements = bKeepOptional;
        }

        /// <summary>
        /// Parses the file into a new data tree. Errors go to OnError; after a fatal error, or when a handler
        /// asks to stop, the result is the empty DataAccess.
        /// </summary>
        public unsafe DataAccess ParseFile(string sFileName)
        {
            if (sFileName == null || !System.IO.File.Exists(sFileName))
            {
                throw new Asap2ParserException(ErrorCodes.A2PARSER_E_FILE_NOT_FOUND, "File not found: " + sFileName);
            }
            if (symbolTable == null)
            {
                symbolTable = NativeParser.CreateSymbolTable(memoryManager);
            }
            BlockScheme* root;
            BlockData* data;
            FileInfoHandle* file;
            Encoding encoding = Encoding.GetEncoding((int)parserStateB->CodePage);
            bool ok = NativeParser.Parse(sFileName, encoding, memoryManager, symbolTable,
                (p, l, c, s, n, t) => callback.Error(p, l, c, (MessageSeverity)(s + 1), n, t),
                (p, l) => callback.Progress(p, l),
                out root, out data, out file);
            DataAccess result = default(DataAccess);
            if (!ok)
            {
                return result;
            }
            result.SetSchemeRoot(root);
            result.SetInstanceRoot((byte*)data);
            result.SetFileInfoRoot(file);
            result.SetSymbols(symbolTable);
            result.SetMemoryManager(memoryManager);
            result.SetComments(commentTable);
            result.SetCodePage(parserStateB->CodePage);
            result.SetParser(this);
            result.IndentString = "  ";
            return result;
        }

        private unsafe void ReleaseNativeResources()
        {
            if (memoryManager == null)
            {
                return;
            }
            NativeParser.FreeSymbolTable(symbolTable);
            NativeParser.FreeMemoryManager(memoryManager);
            memoryManager = null;
            symbolTable = null;
            licenseState = null;
            parserStateA = null;
            parserStateB = null;
        }
    }
}
