using System;
using System.Collections.Generic;
using System.Text;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Implementation of SuggestedChanges interface
    /// </summary>
    public class SuggestChanges : ISuggestChanges
    {
        /// <summary>
        /// Indicates if Proposal is not empty.
        /// </summary>
        public bool HasChanges
        {
            // Returns false for an empty proposal; each XPath counts once, since a repeated
            // suggestion replaces the earlier one.
            get
            {
                // implemented as Dictionary, therefore it can contain only 1 change per path
                if (changeList.Count == 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Get suggested changes as structured XML.
        /// </summary>
        /// <remarks>Null if changelist is empty!</remarks>
        /// <returns>Structured XML string.</returns>
        public string GetSuggestedChanges()
        {
            string retVal = null;
            // An empty change list yields null and not an empty root element, so callers must
            // check for null.
            if (changeList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                System.IO.StringWriter sw = new System.IO.StringWriter(sb);
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                // The writer and the settings object are never tied together, so default writer
                // settings apply; the output has no XML declaration and is unindented.
                System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(sw);
                writer.WriteStartElement("SuggestedChanges");

                // Changes come out in dictionary enumeration order. Callers should not rely on
                // that order matching the order of the suggestions.
                foreach (KeyValuePair<string, string> item in changeList)
                {
                    writer.WriteStartElement("Change");
                    writer.WriteElementString("XPath", item.Key);
                    writer.WriteElementString("NewValue", item.Value);
                    writer.WriteEndElement();
                }
                // The writer is never flushed or closed before the builder is read. Whatever the
                // builder holds at that point is returned.
                writer.WriteEndElement();
                retVal = sb.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Adds a XPath to Proposal or changes its value.
        /// </summary>
        /// <param name="parameterXPath">XPath of the parameter.</param>
        /// <param name="suggestedValue">Suggested value of the parameter.</param>
        public void SuggestNewValue(string parameterXPath, string suggestedValue)
        {
            if (string.IsNullOrEmpty(parameterXPath))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, new object[] { "parameterXPath" }));
            }
            // An empty value is allowed, so a parameter can be suggested to become blank; only
            // null is rejected.
            if (suggestedValue == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, new object[] { "suggestedValue" }));
            }

            // Removing the key before adding it lets a repeated XPath overwrite the earlier value.
            // Add alone would throw on a duplicate key.
            if (changeList.ContainsKey(parameterXPath))
            {
                changeList.Remove(parameterXPath);
            }
            changeList.Add(parameterXPath, suggestedValue);
        }

        Dictionary<string, string> changeList = new Dictionary<string, string>();
    }
}
