// Stand-in for A2LParser.DataModelParser (outside A2L library): loads an A2L file and gives one IF_DATA section as
// generic XML: <IF_DATA Name="..."> with a <Block Name="..."> per /begin ... /end block and an <Element> per value.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace A2LParser
{
    public class DataModelParser
    {
        private List<string> _tokens;

        public bool LoadA2LFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            string text = Regex.Replace(File.ReadAllText(fileName), @"/\*.*?\*/|//[^\n]*", " ", RegexOptions.Singleline);
            _tokens = new List<string>();
            foreach (Match m in Regex.Matches(text, "\"(?:[^\"\\\\]|\\\\.)*\"|\\S+"))
            {
                _tokens.Add(m.Value);
            }
            return _tokens.Count > 0;
        }

        public string LoadIfDataSection(string ifDataSection)
        {
            if (_tokens == null)
            {
                return null;
            }
            for (int i = 0; i + 2 < _tokens.Count; i++)
            {
                if (_tokens[i] == "/begin" && _tokens[i + 1] == "IF_DATA" && _tokens[i + 2] == ifDataSection)
                {
                    StringBuilder sb = new StringBuilder();
                    using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    {
                        writer.WriteStartElement("IF_DATA");
                        writer.WriteAttributeString("Name", ifDataSection);
                        int pos = i + 3;
                        WriteBlockContent(writer, ref pos);
                        writer.WriteEndElement();
                    }
                    return sb.ToString();
                }
            }
            return null;
        }

        private void WriteBlockContent(XmlWriter writer, ref int pos)
        {
            while (pos < _tokens.Count)
            {
                string token = _tokens[pos++];
                if (token == "/end")
                {
                    pos++;
                    return;
                }
                if (token == "/begin" && pos < _tokens.Count)
                {
                    writer.WriteStartElement("Block");
                    writer.WriteAttributeString("Name", _tokens[pos++]);
                    WriteBlockContent(writer, ref pos);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteElementString("Element", token.Trim('"'));
                }
            }
        }
    }
}
