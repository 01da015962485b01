// Stand-in for the native entry points of the ValreRex ASAP2 parser core (NativeParser::*, Module1::emi): memory
// manager, symbol table, licence state, parsing into unmanaged scheme/instance structs and the scheme queries.
// The licence state never reports a licence (no key is accepted), so every writer path that checks it refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ValreRex.ASAP2.Parser
{
    /// <summary>Severity numbers as the managed MessageSeverity has them: 0 warning, 1 error, 2 fatal error.</summary>
    public delegate bool NativeErrorCallback(string pathName, uint line, uint column, int severity, uint number, string text);

    public delegate bool NativeProgressCallback(string pathName, uint line);

    public static unsafe class NativeParser
    {
        // ---- memory -------------------------------------------------------------------------------------------

        public static MemoryManager* CreateMemoryManager()
        {
            var mm = (MemoryManager*)Marshal.AllocHGlobal(sizeof(MemoryManager));
            mm->Allocations = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
            return mm;
        }

        public static void* Allocate(MemoryManager* mm, int size)
        {
            IntPtr p = Marshal.AllocHGlobal(Math.Max(size, 1));
            byte* b = (byte*)p;
            for (int i = 0; i < size; i++) b[i] = 0;
            ((List<IntPtr>)GCHandle.FromIntPtr(mm->Allocations).Target).Add(p);
            return (void*)p;
        }

        public static char* AllocateString(MemoryManager* mm, string s)
        {
            s = s ?? "";
            char* p = (char*)Allocate(mm, (s.Length + 1) * 2);
            for (int i = 0; i < s.Length; i++) p[i] = s[i];
            return p;
        }

        /// <summary>Releases every block the manager handed out and the manager itself.</summary>
        public static void FreeMemoryManager(MemoryManager* mm)
        {
            if (mm == null) return;
            GCHandle h = GCHandle.FromIntPtr(mm->Allocations);
            foreach (IntPtr p in (List<IntPtr>)h.Target) Marshal.FreeHGlobal(p);
            h.Free();
            Marshal.FreeHGlobal((IntPtr)mm);
        }

        // ---- symbols ------------------------------------------------------------------------------------------

        public static NativeSymbolTable* CreateSymbolTable(MemoryManager* mm)
        {
            var st = (NativeSymbolTable*)Allocate(mm, sizeof(NativeSymbolTable));
            st->Memory = mm;
            st->Table = GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<string, IntPtr>()));
            return st;
        }

        public static void FreeSymbolTable(NativeSymbolTable* st)
        {
            if (st != null && st->Table != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(st->Table).Free();
                st->Table = IntPtr.Zero;
            }
        }

        /// <summary>One text, one pointer: symbols compare by pointer.</summary>
        public static SymbolData Intern(NativeSymbolTable* st, string text)
        {
            var table = (Dictionary<string, IntPtr>)GCHandle.FromIntPtr(st->Table).Target;
            IntPtr p;
            if (!table.TryGetValue(text, out p))
            {
                p = (IntPtr)AllocateString(st->Memory, text);
                table.Add(text, p);
            }
            SymbolData s;
            s.Text = (char*)p;
            return s;
        }

        // ---- licence ------------------------------------------------------------------------------------------

        public static LicenseState* CreateLicenseState(MemoryManager* mm)
        {
            return (LicenseState*)Allocate(mm, sizeof(LicenseState));
        }

        public static void SetKey(LicenseState* state, string key)
        {
            // Only whether a key was given is stored here; the key itself is never checked, and
            // IsLicensed does not read this flag.
            state->KeyGiven = string.IsNullOrEmpty(key) ? 0 : 1;
        }

        /// <summary>The stand-in holds no key check of the maker: it never reports a licence.</summary>
        public static bool IsLicensed(LicenseState* state, bool writer)
        {
            // Both arguments are ignored, so the reader check refuses just as the writer check
            // does.
            return false;
        }

        // ---- parsing ------------------------------------------------------------------------------------------

        /// <summary>
        /// Parses an ASAP2 file. Returns false (and no tree) after a fatal error or when a callback asked to stop.
        /// Throws FileNotFoundException when the file does not exist.
        /// </summary>
        public static bool Parse(string pathName, Encoding encoding, MemoryManager* mm, NativeSymbolTable* symbols,
            NativeErrorCallback onError, NativeProgressCallback onProgress,
            out BlockScheme* rootScheme, out BlockData* rootData, out FileInfoHandle* fileInfo)
        {
            rootScheme = null;
            rootData = null;
            fileInfo = null;
            string text = File.ReadAllText(pathName, encoding);
            var tokenizer = new Tokenizer(text);
            var builder = new TreeBuilder(tokenizer.Tokens, pathName, onError, onProgress);
            PBlock root;
            try
            {
                foreach (var e in tokenizer.Errors)
                {
                    builder.Report(new Token { Line = e.Key, Column = 1 }, 1, 6, e.Value);
                }
                root = builder.ParseFile();
            }
            catch (ParseAbort)
            {
                return false;
            }
            var file = (FileInfoHandle*)Allocate(mm, sizeof(FileInfoHandle));
            file->PathName = AllocateString(mm, pathName);
            file->Header = AllocateString(mm, tokenizer.Header.ToString());
            BlockRef r = Emit(root, null, mm, symbols, file);
            rootScheme = r.Scheme;
            rootData = r.Data;
            fileInfo = file;
            return true;
        }

        static BlockRef Emit(PBlock b, BlockScheme* parent, MemoryManager* mm, NativeSymbolTable* st, FileInfoHandle* file)
        {
            var scheme = (BlockScheme*)Allocate(mm, sizeof(BlockScheme));
            scheme->Name = Intern(st, b.Type);
            scheme->Flags = (b.Blocked ? BlockFlags.Blocked : 0) | (b.Named ? BlockFlags.Named : 0);
            scheme->Count = (uint)b.Elems.Count;
            scheme->Elements = (ElementScheme**)Allocate(mm, sizeof(ElementScheme*) * b.Elems.Count);
            scheme->Description = AllocateString(mm, b.Type);
            var data = (BlockData*)Allocate(mm, sizeof(BlockData));
            data->File = file;
            data->Count = (uint)b.Elems.Count;
            data->Elements = (ElementData*)Allocate(mm, sizeof(ElementData) * b.Elems.Count);
            for (int i = 0; i < b.Elems.Count; i++)
            {
                PElem e = b.Elems[i];
                var es = (ElementScheme*)Allocate(mm, sizeof(ElementScheme));
                es->Parent = scheme;
                es->Name = Intern(st, e.Name);
                es->Kind = e.Kind;
                es->Description = AllocateString(mm, e.Name);
                int flags = (e.Optional ? ElementFlags.Optional : 0) | (e.List || e.Values.Count > 1 ? ElementFlags.List | ElementFlags.Array : 0);
                ElementData* ed = data->Elements + i;
                ed->Existing = 1;
                ed->Count = (uint)e.Values.Count;
                switch (e.Kind)
                {
                    case ElementKind.Integer:
                        {
                            long* v = (long*)Allocate(mm, 8 * e.Values.Count);
                            bool wide = false, signed = false;
                            for (int k = 0; k < e.Values.Count; k++)
                            {
                                v[k] = (long)e.Values[k];
                                wide |= v[k] > uint.MaxValue || v[k] < int.MinValue;
                                signed |= v[k] < 0;
                            }
                            es->ByteSize = wide ? 8u : 4u;
                            flags |= (signed ? ElementFlags.Signed : 0) | (e.Hex ? ElementFlags.Hex : 0);
                            ed->Values = v;
                            break;
                        }
                    case ElementKind.Real:
                        {
                            double* v = (double*)Allocate(mm, 8 * e.Values.Count);
                            for (int k = 0; k < e.Values.Count; k++) v[k] = (double)e.Values[k];
                            es->ByteSize = 8;
                            flags |= ElementFlags.Signed;
                            ed->Values = v;
                            break;
                        }
                    case ElementKind.String:
                        {
                            char** v = (char**)Allocate(mm, sizeof(char*) * e.Values.Count);
                            for (int k = 0; k < e.Values.Count; k++) v[k] = AllocateString(mm, (string)e.Values[k]);
                            ed->Values = v;
                            break;
                        }
                    case ElementKind.Block:
                        {
                            BlockRef* v = (BlockRef*)Allocate(mm, sizeof(BlockRef) * e.Values.Count);
                            for (int k = 0; k < e.Values.Count; k++) v[k] = Emit((PBlock)e.Values[k], scheme, mm, st, file);
                            es->Block = e.Values.Count > 0 ? v[0].Scheme : null;
                            flags |= ElementFlags.SubBlock;
                            ed->Values = v;
                            break;
                        }
                    default:
                        {
                            SymbolData* v = (SymbolData*)Allocate(mm, sizeof(SymbolData) * e.Values.Count);
                            for (int k = 0; k < e.Values.Count; k++) v[k] = Intern(st, (string)e.Values[k]);
                            ed->Values = v;
                            break;
                        }
                }
                es->Flags = flags;
                scheme->Elements[i] = es;
            }
            BlockRef r;
            r.Scheme = scheme;
            r.Data = data;
            return r;
        }

        // ---- scheme queries -----------------------------------------------------------------------------------

        public static uint GetElementCount(BlockScheme* scheme)
        {
            return scheme == null ? 0 : scheme->Count;
        }

        public static bool IsOptionalElement(BlockScheme* scheme, ElementScheme* element)
        {
            return element != null && (element->Flags & ElementFlags.Optional) != 0;
        }

        public static bool HasFixedElements(BlockScheme* scheme)
        {
            for (uint i = 0; i < GetElementCount(scheme); i++)
            {
                if (!IsOptionalElement(scheme, scheme->Elements[i])) return true;
            }
            return false;
        }

        public static bool HasOptionalElements(BlockScheme* scheme)
        {
            for (uint i = 0; i < GetElementCount(scheme); i++)
            {
                if (IsOptionalElement(scheme, scheme->Elements[i])) return true;
            }
            return false;
        }

        /// <summary>Removes the optional element at the index from the scheme; false when it is not optional.</summary>
        public static bool RemoveOptionalElement(BlockScheme* scheme, int index)
        {
            if (scheme == null || index < 0 || index >= scheme->Count || !IsOptionalElement(scheme, scheme->Elements[index]))
            {
                return false;
            }
            for (uint i = (uint)index; i + 1 < scheme->Count; i++) scheme->Elements[i] = scheme->Elements[i + 1];
            scheme->Count--;
            return true;
        }

        public static char* GetComment(NativeTypes.TypeDefinitionBase* definition)
        {
            return definition == null ? null : definition->Comment;
        }
    }

    public static unsafe class Module1
    {
        /// <summary>The writer licence check: the stand-in never grants it.</summary>
        public static bool emi(MemoryManager* memoryManager)
        {
            return false;
        }
    }
}
