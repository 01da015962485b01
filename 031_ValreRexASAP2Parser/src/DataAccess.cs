/*
 * Turns a parsed ASAP2 tree, held as unmanaged pointers for the scheme, instance data, file info,
 * symbols, comments and declarations, back into ASAP2 text and writes A2ML-style type definitions
 * for its block schemes. The internal Set methods fill in the pointers, and the public properties
 * wrap them in value types on demand. Every text path builds the whole result in the shared output
 * StringBuilder: WriteFile, ToString and BuildText reach WriteAll and WriteBlockElements for data,
 * and the type writers go from WriteTypeDefinition through WriteTypeDeclarations and
 * WriteBlockTypeBody, using declaredTypes so that each named type body is written only once. Since
 * output, writer, isFirstBlock and declaredTypes are fields, one value should run only one
 * serialization at a time.
 */
using System;

namespace ValreRex.ASAP2.Parser
{
	/// <summary>
	/// Provides access to the ASAP2 data.
	/// </summary>
	public partial struct DataAccess
	{
		private unsafe BlockScheme* schemeRoot;
		/// <summary>
		/// Root of the instance data; it is also the identity used by ==, != and GetHashCode.
		/// </summary>
		private unsafe byte* instanceRoot;
		private unsafe FileInfoHandle* fileInfoRoot;
		/// <summary>
		/// Appended once per indent level by WriteIndent, and once per nesting level for data
		/// blocks.
		/// </summary>
		private string indentString;
		private unsafe NativeSymbolTable* symbols;
		private unsafe MemoryManager* memoryManager;
		private unsafe NativeCommentTable* comments;
		private uint codePage;
		private bool sortOutput;
		private bool sortRecordLayoutsByPosition;
		private bool sortIfDataSectionsByName;
		private unsafe NativeDeclarationTable* declarations;
		private Asap2Parser parser;
		/// <summary>
		/// Non-null only while BuildText or ToString(ref) is running; every writer method appends
		/// to it.
		/// </summary>
		private System.Text.StringBuilder output;
		/// <summary>
		/// Holds the open file only inside a WriteFile call; the finally blocks dispose it and set
		/// it back to null.
		/// </summary>
		private System.IO.StreamWriter writer;
		/// <summary>
		/// Names and kinds of types already written in the current WriteTypeDefinition call; null
		/// outside that call.
		/// </summary>
		private System.Collections.Generic.List<TTypeIdent> declaredTypes;
		/// <summary>
		/// Lets WriteEmbeddedBlock leave out the leading line break when the first block starts an
		/// empty output.
		/// </summary>
		private bool isFirstBlock;
		/// <summary>
		/// Once EmbedTypesForAmlExport sets it, WriteTypeDefinition no longer writes separate
		/// declarations in advance.
		/// </summary>
		private bool embedTypes;

		/// <summary>
		/// The root schema block.
		/// </summary>
		public unsafe Asap2Block RootBlock
		{
			get
			{
				// Each get builds a new Asap2Block that points at the current memory manager,
				// scheme root and instance root.
				Asap2Block asap2Block = default(Asap2Block);
				asap2Block.memoryManager = memoryManager;
				asap2Block.schemeHandle = schemeRoot;
				asap2Block.dataPointer = instanceRoot;
				return asap2Block;
			}
		}

		/// <summary>
		/// The root schema block type.
		/// </summary>
		public unsafe Asap2BlockType RootBlockType => new Asap2BlockType(schemeRoot);

		/// <summary>
		/// Indicates the Code Page that was used for text conversion.
		/// </summary>
		/// <returns>
		/// The Code Page that was used for text conversion.
		/// </returns>
		public uint GetUsedCodePage()
		{
			return codePage;
		}

		/// <summary>
		/// Requests that type definitions are written embedded in the block definitions
		/// instead of being declared separately in advance.
		/// </summary>
		public void EmbedTypesForAmlExport()
		{
			embedTypes = true;
		}

		/// <summary>
		/// Information extracted from the ASAP2 file.
		/// </summary>
		public unsafe FileInfo RootFileInfo => new FileInfo(fileInfoRoot);

		/// <summary>
		/// The string that is used for indentation.
		/// </summary>
		/// <remarks>
		/// The property gives full control over the indentation in the output
		/// of the ToString() method and the WriteFile functions.
		/// </remarks>
		public string IndentString
		{
			get
			{
				return indentString;
			}
			set
			{
				indentString = value;
			}
		}

		/// <summary>
		/// Requests that all output is sorted before it is written.
		/// </summary>
		public bool SortOutput
		{
			get
			{
				return sortOutput;
			}
			set
			{
				sortOutput = value;
			}
		}

		/// <summary>
		/// Requests the output of RECORD_LAYOUT blocks sorted by the contents of the address relative position attribute.
		/// </summary>
		public bool SortRecordLayoutsByPosition
		{
			get
			{
				return sortRecordLayoutsByPosition;
			}
			set
			{
				sortRecordLayoutsByPosition = value;
			}
		}

		/// <summary>
		/// Sorts conditional sections of the input file by the names of the sections.
		/// </summary>
		public bool SortIfDataSectionsByName
		{
			get
			{
				return sortIfDataSectionsByName;
			}
			set
			{
				sortIfDataSectionsByName = value;
			}
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file using the indicated code page.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <param name="dwCodePage">The code page in which the output file is to be encoded</param>
		public void WriteFile(string sFileName, uint dwCodePage)
		{
			// The uint is cast to int unchecked, so a code page above int.MaxValue becomes
			// negative and GetEncoding throws; this happens before the file is opened.
			System.Text.Encoding encoding = System.Text.Encoding.GetEncoding((int)dwCodePage);
			try {
				// Passing false for append truncates any existing file; the last argument is a 256
				// KiB buffer size.
				writer = new System.IO.StreamWriter(sFileName, false, encoding, 262144);
				// The whole text is built in memory before anything is written, so an exception
				// from BuildText leaves the file created but empty.
				string text = BuildText((System.Collections.Generic.List<string>)null);
				writer.Write(text);
			}
			finally {
				// Disposing flushes the buffered text and closes the file; clearing the field
				// keeps writer null between calls.
				System.IO.StreamWriter streamWriter = writer;
				if (streamWriter != null) {
					streamWriter.Dispose();
					writer = null;
				}
			}
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file using the indicated encoding.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <param name="asCommentLines">The file contents that are written before the actual ASAP2 data.</param>
		/// <param name="encoder">The encoding in which the output file is to be encoded</param>
		public void WriteFile(string sFileName, System.Collections.Generic.List<string> asCommentLines, System.Text.Encoding encoder)
		{
			try {
				// The caller chooses the encoding here, so characters that cannot be encoded are
				// handled according to that Encoding object.
				writer = new System.IO.StreamWriter(sFileName, false, encoder, 262144);
				string text = BuildText(asCommentLines);
				writer.Write(text);
			}
			finally {
				System.IO.StreamWriter streamWriter = writer;
				if (streamWriter != null) {
					streamWriter.Dispose();
					writer = null;
				}
			}
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <param name="asCommentLines">The file contents that are written before the actual ASAP2 data.</param>
		/// <remarks>
		/// The output file is encoded in code page 28591 (ISO-8859-1).
		/// </remarks>
		public void WriteFile(string sFileName, System.Collections.Generic.List<string> asCommentLines)
		{
			System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(28591);
			try {
				writer = new System.IO.StreamWriter(sFileName, false, encoding, 262144);
				// Comment lines, if any, come before the file header that WriteAll adds.
				string text = BuildText(asCommentLines);
				writer.Write(text);
			}
			finally {
				System.IO.StreamWriter streamWriter = writer;
				if (streamWriter != null) {
					streamWriter.Dispose();
					writer = null;
				}
			}
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file using the indicated encoding.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <param name="encoder">The encoding in which the output file is to be encoded</param>
		public void WriteFile(string sFileName, System.Text.Encoding encoder)
		{
			try {
				writer = new System.IO.StreamWriter(sFileName, false, encoder, 262144);
				string text = BuildText((System.Collections.Generic.List<string>)null);
				writer.Write(text);
			}
			finally {
				System.IO.StreamWriter streamWriter = writer;
				if (streamWriter != null) {
					streamWriter.Dispose();
					writer = null;
				}
			}
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <remarks>
		/// The output file is encoded in code page 28591 (ISO-8859-1).
		/// </remarks>
		public void WriteFile(string sFileName)
		{
			System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(28591);
			try {
				writer = new System.IO.StreamWriter(sFileName, false, encoding, 262144);
				string text = BuildText((System.Collections.Generic.List<string>)null);
				writer.Write(text);
			}
			finally {
				System.IO.StreamWriter streamWriter = writer;
				if (streamWriter != null) {
					streamWriter.Dispose();
					writer = null;
				}
			}
		}

		/// <summary>
		/// Builds the full output text: a "// " line for each comment line, then the file header
		/// and root elements through WriteAll. It throws the not-licensed writer error when
		/// Module1.emi returns false for the memory manager.
		/// </summary>
		internal unsafe string BuildText(System.Collections.Generic.List<string> asCommentLines)
		{
			if (!Module1.emi(memoryManager)) {
				throw new Asap2ParserException(ErrorCodes.A2PARSER_E_WRITER_NOT_LICENSED);
			}
			output = new System.Text.StringBuilder();
			// Reset for each run so that, with no comment lines and an empty header, the first
			// embedded block starts at offset zero with no line break.
			isFirstBlock = true;
			if (asCommentLines != null) {
				// A null list adds nothing, and an empty list behaves the same. For example,
				// ["generated"] adds "// generated" and a line break.
				for (int i = 0; i < asCommentLines.Count; i++) {
					output.Append("// ");
					output.Append(asCommentLines[i]);
					// AppendLine uses Environment.NewLine, whereas the rest of the output uses a
					// literal "\r\n"; the two differ on non-Windows systems.
					output.AppendLine();
				}
			}
			WriteAll();
			string result = output.ToString();
			// Dropping the builder lets the text be collected once the caller is done with the
			// returned string.
			output = null;
			return result;
		}

		/// <summary>
		/// Returns a string representation of a single ASAP2 block.
		/// </summary>
		/// <param name="block">The block to serialize.</param>
		/// <returns>The serialized block.</returns>
		public unsafe string ToString(ref Asap2Block block)
		{
			// It applies the same Module1.emi check as BuildText before any output is built.
			if (!Module1.emi(memoryManager)) {
				throw new Asap2ParserException(ErrorCodes.A2PARSER_E_WRITER_NOT_LICENSED);
			}
			output = new System.Text.StringBuilder();
			isFirstBlock = true;
			// The scheme handle decides both the keyword and whether the block is wrapped in
			// /begin and /end.
			Asap2BlockType blockType = new Asap2BlockType(block.schemeHandle);
			Asap2Symbol typeName = blockType.TypeName;
			string text = typeName.String;
			Asap2BlockType beginType = new Asap2BlockType(block.schemeHandle);
			if (beginType.IsBlocked) {
				output.Append("/begin ");
			}
			output.Append(text);
			// Child elements get indentString as their first indent level. Unlike
			// WriteEmbeddedBlock, no line break is written before /begin.
			WriteBlockElements(indentString, ref block);
			Asap2BlockType endType = new Asap2BlockType(block.schemeHandle);
			if (endType.IsBlocked) {
				output.Append("\r\n");
				output.Append("/end ");
				output.Append(text);
			}
			string result = output.ToString();
			output = null;
			return result;
		}

		/// <summary>
		/// Returns a string representation of the complete ASAP2 data.
		/// </summary>
		/// <returns>The serialized ASAP2 data.</returns>
		public override string ToString()
		{
			// Returns the same text that WriteFile would write with no comment lines, and throws
			// the same not-licensed error.
			return BuildText((System.Collections.Generic.List<string>)null);
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file using the indicated code page.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <param name="dwCodePage">The code page in which the output file is to be encoded</param>
		public void WriteFileWithOriginalFormatting(string sFileName, uint dwCodePage)
		{
			// Resolves the code page and hands off to the Encoding overload; an invalid code page
			// throws here before that overload runs.
			System.Text.Encoding encoder = System.Text.Encoding.GetEncoding((int)dwCodePage);
			WriteFileWithOriginalFormatting(sFileName, encoder);
		}

		/// <summary>
		/// Saves the ASAP2 data of this DataAccess object to the specified file.
		/// </summary>
		/// <param name="sFileName">The name and path of the output file.</param>
		/// <remarks>
		/// The output file is encoded in code page 28591 (ISO-8859-1).
		/// </remarks>
		public void WriteFileWithOriginalFormatting(string sFileName)
		{
			System.Text.Encoding encoder = System.Text.Encoding.GetEncoding(28591);
			WriteFileWithOriginalFormatting(sFileName, encoder);
		}

		/// <summary>
		/// Returns the hash code for this DataAccess.
		/// </summary>
		/// <returns>A 32-bit signed integer that is the hash code for this DataAccess.</returns>
		public override unsafe int GetHashCode()
		{
			// Casting the pointer to int keeps only the low 32 bits on 64-bit processes, so
			// distinct roots can share a hash. Equal roots always give equal hashes, which matches
			// ==.
			return (int)instanceRoot;
		}

		/// <summary>
		/// Tests for equality.
		/// </summary>
		/// <param name="x">The value of x.</param>
		/// <param name="y">The value of y.</param>
		/// <returns>True if the references are equal; otherwise, false.</returns>
		public static unsafe bool operator ==(DataAccess x, DataAccess y)
		{
			// Two DataAccess values are equal when they point at the same instance data, whatever
			// their indent or sort settings.
			return x.instanceRoot == y.instanceRoot;
		}

		/// <summary>
		/// Tests for inequality.
		/// </summary>
		/// <param name="x">The value of x.</param>
		/// <param name="y">The value of y.</param>
		/// <returns>True if the references are not equal; otherwise, false.</returns>
		public static unsafe bool operator !=(DataAccess x, DataAccess y)
		{
			// Gives the exact negation of == on instanceRoot.
			int result;
			if (x.instanceRoot == y.instanceRoot) {
				result = 0;
			} else {
				result = 1;
			}
			return (byte)result != 0;
		}

		/// <summary>
		/// The Set methods are how the parser wires this value. RootBlock, WriteAll and the
		/// Module1.emi check read these pointers, so they must be set before any output call.
		/// </summary>
		internal unsafe void SetSchemeRoot(BlockScheme* pSchemeRoot)
		{
			schemeRoot = pSchemeRoot;
		}

		internal unsafe void SetInstanceRoot(byte* pbyInstanceRoot)
		{
			instanceRoot = pbyInstanceRoot;
		}

		internal unsafe void SetFileInfoRoot(FileInfoHandle* pFileInfoRoot)
		{
			fileInfoRoot = pFileInfoRoot;
		}

		internal unsafe void SetSymbols(NativeSymbolTable* pSymbols)
		{
			symbols = pSymbols;
		}

		internal unsafe void SetMemoryManager(MemoryManager* pMemMan)
		{
			memoryManager = pMemMan;
		}

		internal void SetParser(Asap2Parser pParser)
		{
			parser = pParser;
		}

		internal unsafe void SetComments(NativeCommentTable* pComments)
		{
			comments = pComments;
		}

		internal void SetCodePage(uint dwCodePage)
		{
			codePage = dwCodePage;
		}

		internal unsafe NativeSymbolTable* GetSymbols()
		{
			return symbols;
		}

		internal unsafe void SetDeclarations(NativeDeclarationTable* pDeclarations)
		{
			declarations = pDeclarations;
		}

		private void WriteIndent(int nIndent)
		{
			// Zero or negative levels append nothing; for example, nIndent 2 with indentString
			// "\t" appends "\t\t".
			for (int level = nIndent; level > 0; level--) {
				output.Append(indentString);
			}
		}

		private void WriteElementTypeName(Asap2ElementType elemType, bool bNamed)
		{
			// Integer widths without a listed name write nothing.
			if (elemType.IsInteger) {
				bool isSigned = elemType.IsSigned;
				int byteSize = (int)elemType.ByteSize;
				string text = null;
				if (isSigned) {
					switch (byteSize) {
					case 1:
						text = "char";
						break;
					case 2:
						text = "int";
						break;
					case 4:
						text = "long";
						break;
					case 8:
						text = "int64";
						break;
					}
				} else {
					switch (byteSize) {
					case 1:
						text = "uchar";
						break;
					case 2:
						text = "uint";
						break;
					case 4:
						text = "ulong";
						break;
					case 8:
						text = "uint64";
						break;
					}
				}
				if (text != null) {
					if (elemType.HasHexFormatting) {
						text = text + "/*fmt:x*/";
					} else if (elemType.HasUnsignedFormatting) {
						text = text + "/*fmt:u*/";
					} else if (elemType.HasDecimalFormatting) {
						text = text + "/*fmt:d*/";
					}
					output.Append(text);
				}
			} else if (elemType.IsReal) {
				if (elemType.ByteSize == 4) {
					output.Append("float");
				} else {
					output.Append("double");
				}
			} else if (elemType.IsString) {
				output.Append("char");
			} else if (elemType.IsIdent) {
				if (bNamed) {
					output.Append("key_ident");
				} else {
					output.Append("ident");
				}
			}
		}

		/// <summary>
		/// Checks by kind and name with a linear search. An empty name never counts as declared, so
		/// anonymous types are always written in full.
		/// </summary>
		private bool IsTypeDeclared(Placeholders.ElementKind eType, ref Asap2Symbol symIdent)
		{
			if (symIdent.String.Length > 0) {
				for (int i = 0; i < declaredTypes.Count; i++) {
					if (declaredTypes[i].typeKind == eType && declaredTypes[i].typeName.IsEqual(ref symIdent)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when the caller should write the body. An empty name returns true without
		/// being recorded. A name already recorded under the same kind returns false, and a new one
		/// is added to the list.
		/// </summary>
		private bool TryDeclareType(Placeholders.ElementKind eType, ref Asap2Symbol symIdent)
		{
			if (symIdent.String.Length > 0) {
				for (int i = 0; i < declaredTypes.Count; i++) {
					if (declaredTypes[i].typeKind == eType && declaredTypes[i].typeName.IsEqual(ref symIdent)) {
						return false;
					}
				}
				declaredTypes.Add(new TTypeIdent(eType, ref symIdent));
			}
			return true;
		}

		/// <summary>
		/// Always writes "enum Name". The brace body with members follows only the first time this
		/// name is seen in the current definition; later uses write just the reference.
		/// </summary>
		private void WriteEnumType(Asap2ElementType elem, int nIndent)
		{
			Asap2EnumType enumType = elem.EnumType;
			output.Append("enum ");
			output.Append(enumType.TypeName.String);
			Asap2Symbol typeName = enumType.TypeName;
			if (TryDeclareType(Placeholders.ElementKind.Enum, ref typeName)) {
				output.Append("{\r\n");
				int memberIndent = nIndent + 1;
				// With indentString "  ", nIndent 1 and members A=0 and B=1, this writes members
				// at two levels as "\"A\" = 0," and then "\"B\" = 1", followed by "}" at one
				// level.
				for (uint memberIndex = 0; memberIndex < enumType.CountMembers; memberIndex++) {
					Asap2EnumMember enumMember = enumType.GetEnumMember(memberIndex);
					WriteIndent(memberIndent);
					output.Append('"');
					Asap2Symbol memberName = enumMember.MemberName;
					output.Append(memberName.String);
					output.Append("\" = ");
					string text = enumMember.MemberValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
					output.Append(text);
					if (memberIndex + 1 >= enumType.CountMembers) {
						output.Append("\r\n");
					} else {
						output.Append(",\r\n");
					}
				}
				WriteIndent(nIndent);
				output.Append('}');
			}
		}

		/// <summary>
		/// Writes one block type as A2ML. Mandatory elements form a struct, and optional elements
		/// form taggedstruct or taggedunion sections. The main loop alternates between a run of
		/// mandatory elements and a run of optional ones until every element index is used. A type
		/// already recorded in declaredTypes has its runs skipped, so only its name is written.
		/// </summary>
		private void WriteBlockTypeBody(ref Asap2BlockType block, int nIndent)
		{
			uint elementIndex = 0;
			bool bSubBlockMode = false;
			bool bHasFixedPart = false;
			bool bIsStruct = false;
			bool bStructDeclared = false;
			bool bFixedPartWritten = false;
			bool bNamed = block.IsNamed;
			bool bHasFixedArray = false;
			// The pre-scan finds whether any mandatory, non-list element is an array
			// (bHasFixedArray) and whether any mandatory element or sub-block exists
			// (bHasFixedPart). It stops early once both are true.
			for (uint scanIndex = 0; scanIndex < block.Count; scanIndex++) {
				Asap2ElementType scannedType = block.GetElementType(scanIndex);
				if (!scannedType.IsOptional && scannedType.IsArray && !scannedType.IsList) {
					bHasFixedArray = true;
					if (bHasFixedPart) {
						break;
					}
				}
				if (!scannedType.IsOptional || scannedType.IsSubBlock) {
					bHasFixedPart = true;
					if (bHasFixedArray) {
						break;
					}
				}
			}
			if (bHasFixedPart) {
				Asap2Symbol typeName = block.TypeName;
				string text = typeName.String;
				// A struct wrapper is written for more than one element, for a blocked type with a
				// fixed array, or for any non-empty type name. For example, type RANGE with two
				// mandatory ulongs gives "struct RANGE{", then "ulong;" twice, then "}".
				if (block.Count > 1 || (block.IsBlocked && bHasFixedArray) || !string.IsNullOrEmpty(text)) {
					bIsStruct = true;
					output.Append("struct ");
					char[] anyOf = new char[4]
					{
						' ',
						'\t',
						'\r',
						'\n'
					};
					// A type name containing a space, tab, CR or LF is written in quotes so that
					// it stays one token.
					if (text.IndexOfAny(anyOf) != -1) {
						output.Append('"');
						output.Append(text);
						output.Append('"');
					} else {
						output.Append(text);
					}
				}
				typeName = block.TypeName;
				// The name is recorded even when no struct wrapper is written, so that a repeat of
				// the same type skips its mandatory run.
				bStructDeclared = TryDeclareType(Placeholders.ElementKind.Struct, ref typeName);
				if (bStructDeclared && bIsStruct) {
					output.Append("{\r\n");
					nIndent++;
				}
			}
			while (elementIndex < block.Count) {
				if (bHasFixedPart) {
					if (bStructDeclared) {
						bool bNestedList = false;
						while (elementIndex < block.Count) {
							Asap2ElementType elementType = block.GetElementType(elementIndex);
							if (elementType.IsOptional) {
								break;
							}
							if (bIsStruct) {
								WriteIndent(nIndent);
							}
							if (!bNestedList) {
								// A list element followed by another mandatory element opens an
								// anonymous "struct{...}[*]" around the rest of the run. A list
								// that is last, or that is followed by an optional element, is
								// written as "(type)*" instead.
								if (elementType.IsList && elementIndex < block.Count - 1 && !block.GetElementType(elementIndex + 1).IsOptional) {
									bNestedList = true;
									output.Append("struct{\r\n");
									nIndent++;
									WriteIndent(nIndent);
								} else if (elementType.IsList) {
									output.Append('(');
								}
							}
							if (elementType.IsEnum) {
								WriteEnumType(elementType, nIndent);
							} else if (elementType.IsSubBlock) {
								Asap2BlockType subBlockType = elementType.BlockType;
								WriteBlockTypeReference(ref subBlockType, nIndent, null);
							} else {
								WriteElementTypeName(elementType, bNamed);
							}
							// Only the first element written in this body can become key_ident.
							bNamed = false;
							if (elementType.IsArray) {
								// An array size of zero means open length and is written as "[*]".
								if (elementType.ArraySize == 0) {
									output.Append("[*]");
								} else {
									output.Append('[');
									uint arraySize = elementType.ArraySize;
									output.Append(arraySize.ToString(System.Globalization.CultureInfo.InvariantCulture));
									output.Append(']');
								}
							}
							if (!bNestedList && elementType.IsList) {
								output.Append(")*");
							}
							if (bIsStruct) {
								output.Append(";\r\n");
							}
							elementIndex++;
						}
						if (bNestedList) {
							nIndent--;
							WriteIndent(nIndent);
							output.Append("}[*];\r\n");
						}
					} else {
						// When the struct was declared before, only the element index advances
						// past the mandatory run.
						while (elementIndex < block.Count && !block.GetElementType(elementIndex).IsOptional) {
							elementIndex++;
						}
					}
					bFixedPartWritten = true;
				}
				if (elementIndex >= block.Count) {
					break;
				}
				// Optional elements are written when the block starts with one, or when this body
				// declared the fixed part.
				if ((block.Count > 0 && block.GetElementType(0).IsOptional) || bStructDeclared) {
					bSubBlockMode = true;
					bool bWriteHeader = true;
					bool bWriteName = !bHasFixedPart;
					// A union always opens a "taggedunion" brace. In other cases, the first
					// optional element decides: if it is not a sub-block, a pure-optional block
					// opens a named "taggedstruct", while a block with a fixed part suppresses the
					// header. If it is a sub-block, sub-block mode is kept, and those sub-blocks
					// are written without a wrapper.
					if (block.IsUnion) {
						if (bFixedPartWritten) {
							WriteIndent(nIndent);
						}
						output.Append("taggedunion ");
						bSubBlockMode = false;
					} else {
						for (uint optionalIndex = 0; optionalIndex < block.Count; optionalIndex++) {
							Asap2ElementType firstOptional = block.GetElementType(optionalIndex);
							if (firstOptional.IsOptional) {
								if (!firstOptional.IsSubBlock) {
									if (bHasFixedPart) {
										bWriteHeader = false;
									} else {
										if (bFixedPartWritten) {
											WriteIndent(nIndent);
										}
										output.Append("taggedstruct ");
										bSubBlockMode = false;
										bWriteName = true;
									}
								}
								break;
							}
						}
					}
					bool bDeclared = true;
					if (bWriteHeader) {
						if (bWriteName) {
							Asap2Symbol blockTypeName = block.TypeName;
							output.Append(blockTypeName.String);
							blockTypeName = block.TypeName;
							// The header name is recorded under the union or tagged-struct kind.
							// If it was seen before, the optional run is skipped below.
							Placeholders.ElementKind kind = block.IsUnion ? Placeholders.ElementKind.TaggedUnion : Placeholders.ElementKind.TaggedStruct;
							bDeclared = TryDeclareType(kind, ref blockTypeName);
						}
						if (bDeclared && !bSubBlockMode) {
							output.Append("{\r\n");
							nIndent++;
						}
					}
					if (bDeclared) {
						while (elementIndex < block.Count) {
							Asap2ElementType optionalType = block.GetElementType(elementIndex);
							if (!optionalType.IsOptional) {
								break;
							}
							// These two checks switch modes inside the run: a non-sub-block option
							// after sub-blocks opens "taggedstruct {", and a sub-block after
							// tagged entries closes that brace with "};".
							if (!optionalType.IsSubBlock && bSubBlockMode) {
								bSubBlockMode = false;
								WriteIndent(nIndent);
								output.Append("taggedstruct {\r\n");
								nIndent++;
							}
							if (optionalType.IsSubBlock && !bSubBlockMode) {
								nIndent--;
								WriteIndent(nIndent);
								output.Append("};\r\n");
							}
							bool bSkipIndent = false;
							// For a block with a fixed part but no struct wrapper, a union child
							// is written without a leading indent.
							if (bHasFixedPart && !bIsStruct) {
								Asap2BlockType optionalBlockType = optionalType.BlockType;
								bSkipIndent = optionalBlockType.IsUnion;
							}
							if (!bSkipIndent) {
								WriteIndent(nIndent);
							}
							if (optionalType.IsList) {
								output.Append('(');
							}
							Asap2BlockType blockType = optionalType.BlockType;
							// A blocked type is written as 'block "tag"' followed by its body.
							// Otherwise a non-sub-block tag is quoted, and a tag with no elements
							// stays a bare quoted keyword.
							if (blockType.IsBlocked) {
								Asap2Symbol tagName = optionalType.TypeName;
								WriteBlockTypeReference(ref blockType, nIndent, tagName.String);
							} else {
								if (!optionalType.IsSubBlock) {
									output.Append('"');
								}
								Asap2Symbol tagName = optionalType.TypeName;
								output.Append(tagName.String);
								if (blockType.Count == 0) {
									output.Append('"');
								} else {
									if (!optionalType.IsSubBlock) {
										output.Append("\" ");
									}
									WriteBlockTypeReference(ref blockType, nIndent, null);
								}
							}
							if (optionalType.IsList) {
								output.Append(")*");
							}
							if (optionalType.IsArray) {
								if (optionalType.ArraySize == 0) {
									output.Append("[*]");
								} else {
									output.Append('[');
									uint arraySize = optionalType.ArraySize;
									output.Append(arraySize.ToString(System.Globalization.CultureInfo.InvariantCulture));
									output.Append(']');
								}
							}
							// The semicolon is left out only when the last element is a sub-block
							// and the block has no struct wrapper.
							if (!optionalType.IsSubBlock || elementIndex != block.Count - 1 || bIsStruct) {
								output.Append(";\r\n");
							}
							if (optionalType.IsSubBlock) {
								bSubBlockMode = true;
							}
							elementIndex++;
						}
						// Closes the open tagged brace: "}" for a pure-optional block, where the
						// caller adds the terminator, or "};" plus a line break inside a struct.
						if (!bSubBlockMode) {
							nIndent--;
							WriteIndent(nIndent);
							if (!bHasFixedPart) {
								output.Append('}');
							} else {
								output.Append("};\r\n");
							}
						}
					} else {
						while (elementIndex < block.Count && block.GetElementType(elementIndex).IsOptional) {
							elementIndex++;
						}
					}
				} else {
					while (elementIndex < block.Count && !block.GetElementType(elementIndex).IsOptional) {
						elementIndex++;
					}
				}
			}
			if (bStructDeclared && bHasFixedPart && bIsStruct) {
				// nIndent was raised when the struct brace opened, so one level less puts the
				// brace back at the struct's own indent.
				WriteIndent(nIndent - 1);
				output.Append('}');
			}
		}

		private void WriteBlockTypeReference(ref Asap2BlockType block, int nIndent, string sBlockTag)
		{
			// The 'block "tag"' prefix is written only for blocked types that have a tag. Untagged
			// or unblocked types go straight to the body.
			if (block.IsBlocked && sBlockTag != null) {
				output.Append("block \"");
				output.Append(sBlockTag);
				output.Append("\" ");
			}
			WriteBlockTypeBody(ref block, nIndent);
		}

		private void WriteBlockTypeReference(ref Asap2BlockType block, int nIndent)
		{
			WriteBlockTypeReference(ref block, nIndent, null);
		}

		/// <summary>
		/// Walks the elements in order and recurses into embedded blocks before handling the block
		/// itself, so inner named types are declared ahead of the outer types that use them.
		/// Unnamed types are skipped, as are names already recorded under any of the three block
		/// kinds.
		/// </summary>
		private void WriteTypeDeclarations(ref Asap2BlockType block, int nIndent)
		{
			for (uint i = 0; i < block.Count; i++) {
				Asap2ElementType elementType = block.GetElementType(i);
				if (elementType.IsEnum) {
					Asap2EnumType enumType = elementType.EnumType;
					Asap2Symbol typeName = enumType.TypeName;
					if (string.IsNullOrEmpty(typeName.String)) {
						continue;
					}
					Asap2Symbol enumName = enumType.TypeName;
					if (IsTypeDeclared(Placeholders.ElementKind.Enum, ref enumName)) {
						continue;
					}
					WriteEnumType(elementType, nIndent);
					output.Append(";\r\n\r\n");
					WriteIndent(nIndent);
				} else if (elementType.IsEmbeddedBlock) {
					Asap2BlockType blockType = elementType.BlockType;
					WriteTypeDeclarations(ref blockType, nIndent);
					Asap2Symbol typeName = blockType.TypeName;
					if (string.IsNullOrEmpty(typeName.String)) {
						continue;
					}
					Asap2Symbol blockTypeName = blockType.TypeName;
					if (IsTypeDeclared(Placeholders.ElementKind.Struct, ref blockTypeName)) {
						continue;
					}
					blockTypeName = blockType.TypeName;
					if (IsTypeDeclared(Placeholders.ElementKind.TaggedStruct, ref blockTypeName)) {
						continue;
					}
					blockTypeName = blockType.TypeName;
					if (IsTypeDeclared(Placeholders.ElementKind.TaggedUnion, ref blockTypeName)) {
						continue;
					}
					// The length check adds the ";" separator and blank line only when the body
					// wrote something.
					int length = output.Length;
					WriteBlockTypeBody(ref blockType, nIndent);
					if (output.Length != length) {
						output.Append(";\r\n\r\n");
						WriteIndent(nIndent);
					}
				}
			}
		}

		private void WriteTypeDefinition(ref Asap2BlockType blkType, int nIndent, string sBlockTag)
		{
			// A new list for each definition means a type shared by two definitions is declared in
			// full in both.
			declaredTypes = new System.Collections.Generic.List<TTypeIdent>();
			if (!embedTypes) {
				WriteTypeDeclarations(ref blkType, nIndent);
			}
			// When declarations were written first, this reference finds the names already
			// recorded and writes only the names, not the bodies again.
			WriteBlockTypeReference(ref blkType, nIndent, sBlockTag);
			output.Append(';');
			declaredTypes = null;
		}

		/// <summary>
		/// Writes a diagnostic listing of a block type's flags, with its elements between "E[" and
		/// "]E". Each nested block type is listed recursively between "B[" and "]B", one indent
		/// level deeper. An element whose IsNULL flag is set shows only that flag.
		/// </summary>
		private void DumpBlockType(ref Asap2BlockType block, int nIndent)
		{
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.Append("block ");
			output.Append(block.Description);
			output.Append("\r\n");
			WriteIndent(nIndent);
			Asap2Symbol blockTypeName = block.TypeName;
			output.AppendFormat("TypeName: {0}", blockTypeName);
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.AppendFormat("Count: {0}", block.Count);
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.AppendFormat("IsBlocked: {0}", block.IsBlocked);
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.AppendFormat("IsNamed: {0}", block.IsNamed);
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.AppendFormat("IsNULL: {0}", block.IsNULL);
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.AppendFormat("IsUnion: {0}", block.IsUnion);
			object[] args = new object[0];
			// With an empty argument array, AppendFormat appends just the line break.
			output.AppendFormat("\r\n", args);
			WriteIndent(nIndent);
			output.Append("E[");
			nIndent++;
			for (uint i = 0; i < block.Count; i++) {
				Asap2ElementType elementType = block.GetElementType(i);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsNULL: {0}", elementType.IsNULL);
				if (elementType.IsNULL) {
					continue;
				}
				output.Append("\r\n");
				WriteIndent(nIndent);
				Asap2Symbol typeName = elementType.TypeName;
				output.AppendFormat("TypeName: {0}", typeName);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("Description: {0}", elementType.Description);
				if (elementType.IsEnum) {
					output.Append("\r\n");
					WriteIndent(nIndent);
					Asap2EnumType enumType = elementType.EnumType;
					output.AppendFormat("EnumType: {0}", enumType);
				}
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsArray: {0}", elementType.IsArray);
				if (elementType.IsArray) {
					output.Append("\r\n");
					WriteIndent(nIndent);
					output.AppendFormat("ArraySize: {0}", elementType.ArraySize);
				}
				if (elementType.IsEmbeddedBlock || (elementType.IsIdent && !elementType.IsEnum)) {
					output.Append("\r\n");
					WriteIndent(nIndent);
					Asap2BlockType blockType = elementType.BlockType;
					output.AppendFormat("BlockType: {0}", blockType);
				}
				if (elementType.IsReal || elementType.IsInteger) {
					output.Append("\r\n");
					WriteIndent(nIndent);
					output.AppendFormat("ByteSize: {0}", elementType.ByteSize);
				}
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("HasDecimalFormatting: {0}", elementType.HasDecimalFormatting);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("HasDefaultFormatting: {0}", elementType.HasDefaultFormatting);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("HasHexFormatting: {0}", elementType.HasHexFormatting);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("HasUnsignedFormatting: {0}", elementType.HasUnsignedFormatting);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsEnum: {0}", elementType.IsEnum);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsIdent: {0}", elementType.IsIdent);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsInteger: {0}", elementType.IsInteger);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsList: {0}", elementType.IsList);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsOptional: {0}", elementType.IsOptional);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsReal: {0}", elementType.IsReal);
				if (elementType.IsReal || elementType.IsInteger) {
					output.Append("\r\n");
					WriteIndent(nIndent);
					output.AppendFormat("IsSigned: {0}", elementType.IsSigned);
				}
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsString: {0}", elementType.IsString);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsSubBlock: {0}", elementType.IsSubBlock);
				output.Append("\r\n");
				WriteIndent(nIndent);
				Asap2BlockType parent = elementType.Parent;
				output.AppendFormat("Parent: {0}", parent);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsRef: {0}", elementType.IsRef);
				output.Append("\r\n");
				WriteIndent(nIndent);
				output.AppendFormat("IsEmbeddedBlock: {0}", elementType.IsEmbeddedBlock);
				if (elementType.IsEmbeddedBlock || (elementType.IsIdent && !elementType.IsEnum)) {
					Asap2BlockType nestedType = elementType.BlockType;
					if (!nestedType.IsNULL) {
						args = new object[0];
						output.AppendFormat("\r\n", args);
						WriteIndent(nIndent);
						output.Append("B[");
						Asap2BlockType dumpType = elementType.BlockType;
						DumpBlockType(ref dumpType, nIndent + 1);
						args = new object[0];
						output.AppendFormat("\r\n", args);
						WriteIndent(nIndent);
						output.Append("]B");
					}
				}
			}
			args = new object[0];
			output.AppendFormat("\r\n", args);
			WriteIndent(nIndent - 1);
			output.Append("]E");
		}

		private void WriteBlockTypeComment(ref Asap2BlockType block, int nIndent)
		{
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.Append("/*");
			DumpBlockType(ref block, nIndent);
			output.Append("\r\n");
			WriteIndent(nIndent);
			output.Append("*/");
			output.Append("\r\n");
			WriteIndent(nIndent);
		}

		private void WriteElementValue(ref Asap2Element elem, Asap2ElementType elemType, uint dwIdx)
		{
			string text;
			if (elemType.IsInteger) {
				// Unsigned 8-byte values are read with GetUInt64 so that the full range survives.
				// With decimal formatting they are reinterpreted as signed, so
				// 18446744073709551615 is written as -1.
				if (elemType.ByteSize == 8 && !elemType.IsSigned) {
					ulong value = elem.GetUInt64(dwIdx);
					if (elemType.HasHexFormatting) {
						text = "0x" + value.ToString("X", System.Globalization.CultureInfo.InvariantCulture);
					} else if (elemType.HasDecimalFormatting) {
						long signedValue = (long)value;
						text = signedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
					} else {
						text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
				} else {
					long integer = elem.GetInteger(dwIdx);
					if (elemType.HasHexFormatting) {
						ulong maskedValue;
						uint byteSize = elemType.ByteSize;
						// Hex output is masked to the element's byte size, so -1 in a 2-byte
						// element becomes 0xFFFF. Other sizes keep all 64 bits. Digits are
						// uppercase with no zero padding.
						switch (byteSize) {
						case 1:
							maskedValue = (ulong)(integer & 0xFF);
							break;
						case 2:
							maskedValue = (ulong)(integer & 0xFFFF);
							break;
						case 4:
							maskedValue = (ulong)(integer & 0xFFFFFFFFu);
							break;
						default:
							maskedValue = (ulong)integer;
							break;
						}
						text = "0x" + maskedValue.ToString("X", System.Globalization.CultureInfo.InvariantCulture);
					} else if (elemType.HasUnsignedFormatting) {
						// Unsigned formatting converts the full 64-bit value without masking, so
						// -1 becomes 18446744073709551615 for any size.
						ulong unsignedValue = (ulong)integer;
						text = unsignedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
					} else {
						text = integer.ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				output.Append(text);
			} else if (elemType.IsReal) {
				double real = elem.GetReal(dwIdx);
				output.Append(StringTools.ToStringR(real, System.Globalization.CultureInfo.InvariantCulture));
			} else if (elemType.IsString) {
				string @string = elem.GetString(dwIdx);
				// The backslash is escaped first so that the backslashes added by the later
				// replacements are not doubled. For example, a"b\ is written as "a\"b\\".
				@string = @string.Replace("\\", "\\\\");
				@string = @string.Replace("\r", "\\r");
				@string = @string.Replace("\n", "\\n");
				@string = @string.Replace("\"", "\\\"");
				output.Append('"');
				output.Append(@string);
				output.Append('"');
			} else if (elemType.IsIdent) {
				Asap2Symbol ident = elem.GetIdent(dwIdx);
				string string2 = ident.String;
				output.Append(string2);
			}
		}

		/// <summary>
		/// Writes one data block: a line break, the indent, an optional /begin, and the name. Its
		/// elements follow one indent level deeper, then /end name if the block is blocked.
		/// </summary>
		private void WriteEmbeddedBlock(ref Asap2Block blockEmbedded, string sBlockName, bool bIsBlocked, string sIndent)
		{
			string text = "\r\n";
			// The first call clears the flag whether or not output was empty, so every later block
			// gets its leading line break.
			if (isFirstBlock) {
				isFirstBlock = false;
				if (output.Length == 0) {
					text = "";
				}
			}
			output.Append(text);
			output.Append(sIndent);
			if (bIsBlocked) {
				output.Append("/begin ");
			}
			output.Append(sBlockName);
			WriteBlockElements(sIndent + indentString, ref blockEmbedded);
			if (bIsBlocked) {
				output.Append("\r\n");
				output.Append(sIndent);
				output.Append("/end ");
				output.Append(sBlockName);
			}
		}

		private unsafe void WriteAll()
		{
			Asap2Block rootBlock = RootBlock;
			FileInfo rootFileInfo = new FileInfo(fileInfoRoot);
			// The header is written before any element. A non-empty header, or any comment lines,
			// makes the first embedded block start with a line break.
			string fileHeader = rootFileInfo.GetFileHeader();
			output.Append(fileHeader);
			// The root block's elements start at an empty indent, and each nested block adds one
			// indentString.
			WriteBlockElements("", ref rootBlock);
		}
	}
}
