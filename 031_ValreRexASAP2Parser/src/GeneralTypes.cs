/*
 * Wraps native file-set, file-info and block handles in value types that compare and hash by
 * pointer address. A file-info record and a block's data record each begin with a pointer: a
 * file-info record points to its parent file info, and a block's data points to the file info it
 * came from. A block also carries its scheme and the memory manager.
 */
using System;
namespace ValreRex.ASAP2.Parser
{
    public partial struct FileSet
    {
        unsafe internal FileSet(FileSetHandle *pFileSet)
        {
            this.pFileSet = pFileSet;
        }

        private unsafe FileSetHandle* pFileSet;

        public override unsafe int GetHashCode()
        {
            return (int)pFileSet;
        }
        public static unsafe bool operator ==(FileSet x, FileSet y)
        {
            return x.pFileSet == y.pFileSet;
        }
        public static unsafe bool operator !=(FileSet x, FileSet y)
        {
            return x.pFileSet != y.pFileSet;
        }

    }

    public partial struct FileInfo
    {
        private unsafe FileInfoHandle* pFileInfo;

        unsafe internal FileInfo(FileInfoHandle* pFileInfo)
        {
            this.pFileInfo = pFileInfo;
        }
        public unsafe FileInfo Parent
        {
            get
            {
                FileInfo ret;
                // The only field is assigned directly from the first pointer in the native record,
                // and no other checks are done.
                ret.pFileInfo = *(FileInfoHandle**)pFileInfo;
                return ret;
            }
        }
        public override unsafe int GetHashCode()
        {
            return (int)pFileInfo;
        }
        public static unsafe bool operator ==(FileInfo x, FileInfo y)
        {
            return x.pFileInfo == y.pFileInfo;
        }
        public static unsafe bool operator !=(FileInfo x, FileInfo y)
        {
            return x.pFileInfo != y.pFileInfo;
        }
    }

    public partial struct Asap2Block
    {
        unsafe internal BlockScheme* schemeHandle;
        unsafe internal byte* dataPointer;
        unsafe internal MemoryManager* memoryManager;
        unsafe internal Asap2Block(MemoryManager* pMemMan, BlockScheme* pScheme, byte* pbyData)
        {
            this.memoryManager = pMemMan;
            this.schemeHandle = pScheme;
            this.dataPointer = pbyData;
        }
        public unsafe bool IsNULL
        {
            get
            {
                // A block is treated as null when either its scheme or its data is missing; check
                // this before reading BlockFileInfo.
                return schemeHandle == null || dataPointer == null;
            }
        }
        public unsafe Asap2BlockType Type
        {
            get { return new Asap2BlockType(schemeHandle); }
        }
        public unsafe FileInfo BlockFileInfo
        {
            get
            {
                // Dereferences dataPointer, so it needs a non-null data record.
                FileInfo ret = new FileInfo(*(FileInfoHandle**)dataPointer);
                return ret;
            }
        }
        public override unsafe int GetHashCode()
        {
            // Hash and equality use only dataPointer, so two blocks with the same data but
            // different scheme or memory-manager pointers compare equal.
            return (int)dataPointer;
        }
        public static unsafe bool operator ==(Asap2Block x, Asap2Block y)
        {
            return x.dataPointer == y.dataPointer;
        }

        public static unsafe bool operator !=(Asap2Block x, Asap2Block y)
        {
            return x.dataPointer != y.dataPointer;
        }

    }
}
