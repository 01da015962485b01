/*
 * Collects optional address-extension values from measurement info and serializes them as one
 * binary blob through a BinaryWriter. Callers first invoke the add methods. Each add method
 * appends a block only when the measurement flags its value as specified. The caller then calls
 * dump once. dump writes an 8-byte header (4 marker bytes plus the major and minor version as
 * UInt16), then every block in the order it was added as a 6-byte id/size/value record, then a
 * UInt16 end tag; with no blocks it writes nothing at all.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Dorsavel.ETKA2LHandler;

namespace Dorsavel.ETKDevice
{
    public class KpBlobGenericExtensionV1_0Writer
    {
        private class header
        {
            public static readonly byte[] magicPattern = { 0x24, 0xA7, 0x9E, 0xE6 };
            public static readonly UInt16 major = 1;
            public static readonly UInt16 minor = 0;
        }
        /// <summary>
        /// Block identifiers are written as UInt16. endTag is not a block: it terminates the block
        /// sequence, so no block may use that value.
        /// </summary>
        enum infoId : UInt16
        {
            EcuAddressExtension = 1,
            EtkEcuAddressExtension = 2,

            endTag = 0xFFFF
        } 
        private interface IKpBlobInfoBlock
        {
            UInt16 id { get;  }
            UInt16 sizeOf { get;  }

            void dump(BinaryWriter bWrite);
        }      

        private class ecuAddressExtensionInfoBlock : IKpBlobInfoBlock
        {
            public UInt16 id { get; }
            public UInt16 sizeOf { get; }
            public Int16 addressExtension { get; }

            private ecuAddressExtensionInfoBlock()
            {
                
            }
            public ecuAddressExtensionInfoBlock(Int16 ecuAddressExtension)
            {
                id = (UInt16)KpBlobGenericExtensionV1_0Writer.infoId.EcuAddressExtension; 
                // sizeOf counts only the payload bytes after the id and size fields, here the
                // single Int16 value.
                sizeOf = 2;
                addressExtension = ecuAddressExtension;
            }
            void IKpBlobInfoBlock.dump(BinaryWriter bWrite)
            {
                bWrite.Write(id);
                bWrite.Write(sizeOf);
                bWrite.Write(addressExtension);
            }      
        }
        private class etkEcuAddressExtensionInfoBlock : IKpBlobInfoBlock
        {
            public UInt16 id { get; }
            public UInt16 sizeOf { get; }
            public Int16 addressExtension { get; }

            private etkEcuAddressExtensionInfoBlock()
            {
                
            }
            public etkEcuAddressExtensionInfoBlock(Int16 ecuAddressExtension)
            {
                id = (UInt16)KpBlobGenericExtensionV1_0Writer.infoId.EtkEcuAddressExtension;
                sizeOf = 2;
                addressExtension = ecuAddressExtension;
            }
            void IKpBlobInfoBlock.dump(BinaryWriter bWrite)
            {
                bWrite.Write(id);
                bWrite.Write(sizeOf);
                bWrite.Write(addressExtension);
            }        
        }
        private List<KpBlobGenericExtensionV1_0Writer.IKpBlobInfoBlock> infoBlocks = new List<KpBlobGenericExtensionV1_0Writer.IKpBlobInfoBlock>();

        /// <summary>
        /// Calling this twice for the same measurement adds two blocks, and dump writes both.
        /// </summary>
        public void addEcuAddressExtension(A2LMeasurementInfo measurement)
        {
            if (measurement.EcuAddressExtensionSpecified == true)
            {
                ecuAddressExtensionInfoBlock infoBlock = new ecuAddressExtensionInfoBlock((Int16)measurement.EcuAddressExtension);
                this.infoBlocks.Add(infoBlock);
            }
        }
        public void addEtkEcuAddressExtension(A2LMeasurementInfo measurement)
        {
            if (measurement.EtkEcuAddressExtensionSpecified == true)
            {
                etkEcuAddressExtensionInfoBlock infoBlock = new etkEcuAddressExtensionInfoBlock((Int16)measurement.EtkEcuAddressExtension);
                this.infoBlocks.Add(infoBlock);
            }
        }
        public void dump(BinaryWriter bWrite)
        {
            // An empty collection produces no bytes, not even the header, so the caller's stream
            // is left unchanged.
            if (this.infoBlocks.Count() == 0)
                return;

            bWrite.Write(header.magicPattern);
            bWrite.Write(header.major);
            bWrite.Write(header.minor);
        
            foreach (IKpBlobInfoBlock infoBlock in this.infoBlocks)
            {
                infoBlock.dump(bWrite);
            }
            // Example: one EcuAddressExtension block gives 8 header bytes, 6 block bytes and this
            // 2-byte tag, 16 bytes in total, with each multi-byte field little-endian as
            // BinaryWriter writes it.
            bWrite.Write((UInt16)infoId.endTag);
        }
    }



}
