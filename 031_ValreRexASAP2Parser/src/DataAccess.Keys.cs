// Managed shell of the ValreRex ASAP2 parser: the keyword symbols of DataAccess that the callers look elements up
// by, and the block writer behind ToString/WriteFile (reached only after the writer licence check).
using System;

namespace ValreRex.ASAP2.Parser
{
    public partial struct DataAccess
    {
        private unsafe Asap2Symbol Key(string sName)
        {
            return new Asap2Symbol(NativeParser.Intern(symbols, sName));
        }

        public Asap2Symbol PROJECT => Key("PROJECT");
        public Asap2Symbol MODULE => Key("MODULE");
        public Asap2Symbol MEASUREMENT => Key("MEASUREMENT");
        public Asap2Symbol CHARACTERISTIC => Key("CHARACTERISTIC");
        public Asap2Symbol IF_DATA => Key("IF_DATA");
        public Asap2Symbol ECU_ADDRESS => Key("ECU_ADDRESS");
        public Asap2Symbol ECU_ADDRESS_EXTENSION => Key("ECU_ADDRESS_EXTENSION");
        public Asap2Symbol Name => Key("Name");
        public Asap2Symbol Datatype => Key("Datatype");
        public Asap2Symbol Address => Key("Address");
        public Asap2Symbol Extension => Key("Extension");
        public Asap2Symbol Type => Key("Type");
        public Asap2Symbol Deposit_ => Key("Deposit");

        /// <summary>
        /// Saves the ASAP2 data with the line layout of the input; the tree keeps no layout, so the layout of
        /// WriteFile is used.
        /// </summary>
        public void WriteFileWithOriginalFormatting(string sFileName, System.Text.Encoding encoder)
        {
            WriteFile(sFileName, encoder);
        }

        /// <summary>Writes the elements of a block: values after the keyword, embedded blocks on their own lines.</summary>
        private void WriteBlockElements(string sIndent, ref Asap2Block block)
        {
            for (uint i = 0; i < block.Count; i++)
            {
                Asap2Element element = block.GetElement(i);
                if (!element.IsExisting)
                {
                    continue;
                }
                Asap2ElementType elementType = element.Type;
                if (elementType.IsEmbeddedBlock)
                {
                    for (uint k = 0; k < element.Count; k++)
                    {
                        Asap2Block embedded = element.GetEmbeddedBlock(k);
                        WriteEmbeddedBlock(ref embedded, elementType.TypeName.String, embedded.Type.IsBlocked, sIndent);
                    }
                    continue;
                }
                for (uint k = 0; k < element.Count; k++)
                {
                    output.Append(' ');
                    WriteElementValue(ref element, elementType, k);
                }
            }
        }
    }
}
