/*
 * Turns one log entry string of the form <entry name="value" ...><![CDATA[message]]> into parallel
 * lists of attribute names and values. ParseXML creates the line and runs a hand-written scan of
 * the opening tag, then takes the CDATA text as the message. When the entry's mod attribute names
 * the performance logger, the message is parsed as XML. A flat one-line form of it replaces the
 * message, and an indented form becomes the tooltip. The result lists n, then any t, then fil,
 * then other attributes in source order, with cdata last.
 */
namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    using System.Collections.Generic;
    using System.Xml;
    using System;
    using System.IO;
    using System.Text;

    public class LogLine
    {
        /// <summary>
        /// Parallel lists: the value at index i belongs to the attribute name at index i, so every
        /// add or insert touches both.
        /// </summary>
        private List<string> m_lstAttrib;
        private List<string> m_lstValues;
        private string m_strTooltip;
        public LogLine()
        {
            m_lstAttrib = new List<String>();
            m_lstValues = new List<String>();
            m_strTooltip = "";
        }

        public string this[string sKey]
        {
            // An unknown key gives IndexOf -1, and the list indexer then throws
            // ArgumentOutOfRangeException.
            get { int i = m_lstAttrib.IndexOf(sKey); return m_lstValues[i]; }
            set { int i = m_lstAttrib.IndexOf(sKey); m_lstValues[i] = value; }        }

        public IList<string> Attributes
        {
            get { return m_lstAttrib; }
        }

        public IList<string> Values
        {
            get { return m_lstValues; }
        }

        public string Tooltip
        {
            get { return m_strTooltip; }
        }

        public int Count
        {
            get { return m_lstAttrib.Count; }
        }

        public bool HasAttribute(string sVal)
        {
            return m_lstAttrib.Contains(sVal);
        }

        static public LogLine ParseXML(string sXMLLogLine)
        {
            LogLine self = new LogLine();
            self.ParseXMLAttributes(sXMLLogLine);
            return self; 
        }

        protected void ParseXMLAttributes(string sXMLString)
        {
            // The n and fil attributes are seeded with defaults ("-1" and empty), so every line
            // has them even if the entry lacks them. Parsed values overwrite these slots in place.
            bool bPerformanceLoggerDataFound = false;
            m_lstAttrib.Add("n");
            m_lstValues.Add("-1");
            m_lstAttrib.Add("fil");
            m_lstValues.Add("");
            // Any exception just stops the attribute scan, keeping what was read; the message is
            // still extracted below.
            try
            {
                // Scanning starts right after "<entry " and moves from one name to the next. Each
                // step expects name="value" plus one separator character, and the loop ends once
                // the character before the position is '>' or the string runs out. E.g. in <entry
                // t="12" mod="X">, t is read at 7, its value runs from 10 to the quote at 12, and
                // the next name starts at 14.
                int startpos = "<entry ".Length;
                while ((startpos < sXMLString.Length) && ('>' != sXMLString[startpos - 1]))
                {
                    int equalsPos = sXMLString.IndexOf('=', startpos);
                    // No further '=' after the current position ends the scan, keeping what was
                    // read so far.
                    if (equalsPos <= startpos)
                        break;
                    string att = sXMLString.Substring(startpos, equalsPos - startpos);
                    // +2 skips the '=' and the opening quote.
                    startpos = equalsPos + 2;
                    int valueEnd = sXMLString.IndexOf('\"', startpos);
                    if (valueEnd < startpos)
                        break;
                    string val = sXMLString.Substring(startpos, valueEnd - startpos);
                    if (att == "mod")
                    {
                        // Square brackets are stripped from the module name, and this stripped
                        // form is what gets stored.
                        if (val.Contains("[") || val.Contains("]"))
                        {
                            val = val.Replace("[", "");
                            val = val.Replace("]", "");
                        }
                        if (val.Equals("Dorsavel.PerformanceLogger"))
                        {
                            bPerformanceLoggerDataFound = true;
                        }
                    }
                    if (att == "t")
                    {
                        // t always goes to index 1, right after n and ahead of fil.
                        m_lstAttrib.Insert(1, "t");
                        m_lstValues.Insert(1, val);
                    }
                    else if (att == "n" || att == "fil")
                    {
                        m_lstValues[m_lstAttrib.IndexOf(att)] = val;
                    }
                    else
                    {
                        m_lstAttrib.Add(att);
                        m_lstValues.Add(val);
                    }
                    // +2 skips the closing quote and the space or '>' after it.
                    startpos = valueEnd + 2;

                }

            }
            catch (Exception)
            {
            }
            string startstr = "<![CDATA[";
            // When no CDATA marker is present, LastIndexOf returns -1 and messageStart becomes 8, so
            // the messageStart < messageEnd test below decides whether a message exists.
            int messageStart = sXMLString.LastIndexOf(startstr) + startstr.Length;
            int messageEnd = sXMLString.LastIndexOf("]]>");
            string sMsg = string.Empty;
            if (messageStart < messageEnd)
            {
                sMsg = sXMLString.Substring(messageStart, messageEnd - messageStart);
                // Only performance-logger entries get their message reparsed. If that parse yields
                // an empty first item, the raw CDATA text is kept and the tooltip stays empty.
                if (bPerformanceLoggerDataFound) 
                {
                    Tuple<string, string> parsedXML = this.parseCDATAXml(sMsg);

                    if (parsedXML.Item1 != string.Empty)
                    {
                        sMsg = parsedXML.Item1;
                        m_strTooltip = parsedXML.Item2;
                    }
                }
            }
            // cdata is appended last, and it is empty when no message was found.
            m_lstAttrib.Add("cdata");
            m_lstValues.Add(sMsg);
        }
        /// <summary>
        /// Returns the flat text and the indented XML, or two empty strings when the text is not
        /// well-formed XML or any step throws.
        /// </summary>
        private Tuple<string, string> parseCDATAXml(string input)
        {
            using (StringReader stringReader = new StringReader(input))
            {
                try
                {
                    XmlDocument xmldocument = new XmlDocument();
                    // With no resolver set, external resources referenced by the message are not
                    // resolved while loading.
                    xmldocument.XmlResolver = null;
                    xmldocument.Load(stringReader);

                    // Trailing spaces left by the per-item separators are trimmed.
                    string formattedInnerText = this.XmlNodeToString(xmldocument.DocumentElement).TrimEnd(' ');

                    MemoryStream stream = new MemoryStream();   
                    // The whole document is written indented, as UTF-16, into memory and then read
                    // back from the start as a string.
                    XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Unicode);
                    writer.Formatting = Formatting.Indented;
                    xmldocument.WriteContentTo(writer);
                    writer.Flush();
                    stream.Flush();
                    stream.Position = 0;

                    string indentedInnerText = new StreamReader(stream).ReadToEnd();

                    return new Tuple<string,string>(formattedInnerText, indentedInnerText);
                }

                catch (Exception)
                {
                }
            }
            return new Tuple<string, string>("","");
        }

        /// <summary>
        /// Flattens an element into names, attributes and name="text" pairs separated by spaces. A
        /// node whose first child has children of its own is printed as its name and attributes,
        /// and each child is then flattened in turn. Otherwise the node prints its attributes if it
        /// has any, or else its name with its inner text. E.g.
        /// &lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;/a&gt; gives a b="1" after trimming.
        /// </summary>
        private string XmlNodeToString(XmlNode node)
        {
            string sXml = "";
              
            if (node.HasChildNodes && node.FirstChild.HasChildNodes)
            {
                sXml += node.Name + " ";
                if (node.Attributes != null)
                {
                    sXml += this.XmlAttributesToString(node.Attributes);
                }
                foreach (XmlNode n in node.ChildNodes)
                {
                    sXml += this.XmlNodeToString(n);
                }
            }
            else
            {
                if ((node.Attributes != null) && (node.Attributes.Count > 0))
                {
                    sXml += node.Name + " ";
                    sXml += this.XmlAttributesToString(node.Attributes);
                }
                else
                {
                    sXml += node.Name + "=\"" + node.InnerText + "\" ";
                }
            }

            return sXml;
        }

        private string XmlAttributesToString(XmlAttributeCollection collection)
        {
            string sXml = "";
            foreach (XmlAttribute node in collection)
            {
                // A "tag" attribute, in any letter case, contributes only its value; e.g. <m
                // tag="Load" ms="5"/> yields m Load ms="5".
                if (node.Name.ToLower() == "tag")
                {
                    sXml += node.Value + " ";
                }
                else
                {
                    sXml += node.Name + "=\"" + node.Value + "\" ";
                }
            }
            return sXml;
        }
    }

}
