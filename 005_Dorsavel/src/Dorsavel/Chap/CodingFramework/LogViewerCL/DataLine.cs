/*
 * Stores log lines as a table with one value list per attribute given to the constructor, plus a
 * parallel list of tooltips. AddLine appends a row by matching each column's attribute against the
 * labels of the log line's attributes. A cursor (ActiveLineIndex), moved by ResetPos and NextPos,
 * picks the row that GetPosList, GetPosListAllColumns and ValidFilterPos read. Two filters are
 * kept apart: the used-attribute list chooses which columns GetPosList returns, while the
 * per-attribute value lists decide whether a row passes ValidFilterPos and counts toward
 * FilteredLines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public class DataLine
    {
        private List<object>[] m_Table;     // holds Log Lines as table
        private List<object> m_lstAttrib;   // main Attributes
        private List<object> m_lstUsedAttrib;   // currently Filtered Attributes
        private Dictionary<string, List<object>> m_lstAFilterTable; // Attribute item filter table
        private List<string> m_lstTooltipMessage; //List for tool tip items

        public DataLine(List<object> arAttrib)
        {
            // The table is column-major: m_Table[i] holds column m_lstAttrib[i], and a row index
            // is the same in every column and in the tooltip list. Lines tracks that shared
            // length.
            m_Table = new List<object>[arAttrib.Count];
            m_lstAttrib = new List<object>(arAttrib);      // set main attributes
            m_lstUsedAttrib = new List<object>(arAttrib);  // same as Attributes presetted
            m_lstAFilterTable = new Dictionary<string, List<object>>();
            m_lstTooltipMessage = new List<string>();

            for (int i = 0; i < Columns; i++)
                m_Table[i] = new List<object>();
        }

        public int Columns
        {
            get { return m_lstAttrib.Count; }
        }
        public int UsedColumns
        {
            get { return m_lstUsedAttrib.Count; }
        }
        public int Lines { get; private set; }
        public int FilteredLines
        {
            get
            {
                int count = 0;
                // This is recomputed on every read by testing each row against the value filters,
                // so its cost grows with lines times columns.
                for (int i = 0; i < Lines; i++)
                    if (ValidFilterPos(i))
                        count++;
                return count;
            }
        }
        public List<object> GetColumn(string sKey)
        {
            // The key is matched against the attribute objects with Equals, and the result is null
            // for an unknown key.
            int pos = m_lstAttrib.IndexOf(sKey);
            return (pos >= 0) ? m_Table[pos] : null;
        }
        public List<object> GetColumn(int index)
        {
            return (index >= 0 && index < Columns) ? m_Table[index] : null;
        }

        public bool ClearLines()
        {
            for (int i = 0; i < Columns; i++)
                m_Table[i].Clear();
            m_lstTooltipMessage.Clear();
            Lines = 0;
            return true;
        }

        public bool AddLine(LogLine logline)
        {
            CTableAttribute CATABLE = new CTableAttribute();

            // fill new line
            for (int i = 0; i < m_lstAttrib.Count; i++)
            {
                string item = m_lstAttrib[i].ToString();
                int pos = 0;
                // This finds the first attribute of the log line whose label equals this column's
                // attribute text. If none matches, pos ends equal to the count and the column gets
                // "", so every column still gains one value. Example: columns [A, B] and a line
                // whose only label B has value x give the row ["", x].
                do // find attribute column
                {
                    if (item == CATABLE.GetLabel(logline.Attributes[pos]))
                        break;
                } while (++pos < logline.Attributes.Count);

                // add value
                if (pos != logline.Attributes.Count)
                    m_Table[i].Add(logline.Values[pos]);
                else
                    m_Table[i].Add("");
            }
            // add tool tip message
            m_lstTooltipMessage.Add(logline.Tooltip);
            Lines++;

            return true;
        }

        public void SetAttribFilter(List<object> attrib)
        {
            // This changes only UsedColumns and which columns GetPosList returns. The returned
            // values still follow the order of m_lstAttrib, not the order of this list.
            m_lstUsedAttrib = new List<object>(attrib);
        }

        public void ResetAttribFilter()
        {
            m_lstUsedAttrib = new List<object>(m_lstAttrib);
        }
        public void SetAttribItemFilter(string sAttrib, List<object> list)
        {
            // This replaces any earlier list for the same attribute, and no method here removes an
            // entry. An empty list rejects every row.
            m_lstAFilterTable[sAttrib] = new List<object>(list);
        }

        public void ResetPos()
        {
            ActiveLineIndex = 0;
        }
        public int ActiveLineIndex { get; private set; }
        public List<string> GetPosList()
        {
            if (ActiveLineIndex >= 0 && ActiveLineIndex < Lines)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < Columns; i++)
                    if (m_lstUsedAttrib.IndexOf(m_lstAttrib[i]) >= 0)
                        list.Add((string)m_Table[i][ActiveLineIndex]);
                return list;
            }
            else return null;
        }

        // Log Line Detail window uses all columns but the columns visible in the UI
        public List<string> GetPosListAllColumns()
        {
            if (ActiveLineIndex >= 0 && ActiveLineIndex < Lines)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < Columns; i++)
                    list.Add((string)m_Table[i][ActiveLineIndex]);
                return list;
            }
            else return null;
        }

        public bool NextPos()
        {
            // The cursor moves to the next row whether or not that row passes the filters. The
            // filters are tested separately through ValidFilterPos.
            ActiveLineIndex++;
            return ActiveLineIndex >= 0 && ActiveLineIndex < Lines;
        }
        public bool ValidFilterPos()
        {
            return ValidFilterPos(ActiveLineIndex);
        }

        protected bool ValidFilterPos(int line)
        {
            if (line < 0 || line >= Lines)
                return false;
            // compare filter
            for (int i = 0; i < m_lstAttrib.Count; i++)
            {
                List<object> item = null;
                // A row passes only if, for each column whose attribute has an entry in the filter
                // table, the row's value is in that entry's list. Columns with no entry are
                // ignored. Example: a filter of level → [Error] rejects a row whose level value is
                // Info.
                if (m_lstAFilterTable.TryGetValue((string)m_lstAttrib[i], out item))
                {
                    string s = (string)m_Table[i][line];
                    if (!item.Contains(s))
                        return false;
                }
            }
            return true;
        }

        public string GetTooltip(int line)
        {
            if (line < 0 || line >= Lines)
                return "";
            // retrieve tool tip message
            return m_lstTooltipMessage.ElementAt(line);
        }

        public bool RemoveLine(int index)
        {
            if (index < 0 || index >= Lines)
                return false;

            // remove values at given index
            for (int i = 0; i < Columns; i++)
            {
                // Removing the row shifts every later row down by one index, in every column and
                // in the tooltip list alike.
                if (index < m_Table[i].Count)
                    m_Table[i].RemoveAt(index);
            }
            m_lstTooltipMessage.RemoveAt(index);
            Lines--;

            return true;
        }
    }
}
