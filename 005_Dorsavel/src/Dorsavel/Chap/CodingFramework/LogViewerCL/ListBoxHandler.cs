/*
 * Keeps a named list of text labels for a filter list box, each label switched on or off. The
 * constructors and SetLabels build or merge the list, and SetStatus flips one label. Each of these
 * rebuilds a cached list of the switched-on texts, which UsedLabels, UsedCount and
 * GetUsedLabelIndex read. Labels match by text alone. LabelSorted only changes the order of the
 * copies handed out, never the stored order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public class ListBoxHandler
    {
        private List<Label> m_Labels;
        private List<Object> m_UsedLabels;
        private string m_sName;

        public ListBoxHandler(string sName, ILabelTable labeltable, List<string> status)
        {
            m_sName = sName;
            m_Labels = new List<Label>();
            for (int i = 0; i < status.Count; i++)
            {
                // Each status key is turned into display text through the label table. A key the
                // table returns null for gets a placeholder naming its position, e.g. "Undefined
                // Label(2)" for the third key. Labels made here start switched on.
                string lKeyWord = labeltable.GetLabel(status[i]);
                if (null == lKeyWord)
                {
                    lKeyWord = "Undefined Label(" + i.ToString() + ")";
                }
                m_Labels.Add(new Label(lKeyWord));
            }

            RecalcUsedLabels();

        }

        public ListBoxHandler(string name, List<string> label, bool status )
        {
            m_sName = name;
            m_Labels = new List<Label>();
            for (int i = 0; i < label.Count; i++)
            {
                // Unlike the other constructor, the texts are used as given, and every label
                // starts in the passed state.
                m_Labels.Add(new Label(label[i], status));

            }

            RecalcUsedLabels();
        }

        public void SetLabels(List<string> label)
        {
            // Drops labels whose text is not in the new list. The i-- steps back so the element
            // shifted into the freed slot is checked too. Surviving labels keep their state.
            for (int i = 0 ; i < m_Labels.Count; i++)
            {
                if (!label.Contains(m_Labels[i].Text))
                {
                    m_Labels.RemoveAt(i--);
                }
            }
            
            for (int i = 0; i < label.Count; i++)
            {
                Label newLabel = new Label(label[i]);
                // Contains compares by text through Label.Equals, so only names not already
                // present are appended, and they start switched on.
                if (!m_Labels.Contains(newLabel))
                {
                    m_Labels.Add(newLabel);
                }
            }
            
            RecalcUsedLabels();
        }

        public bool LabelSorted { get; set; }

        public string Name { get { return m_sName; } }

        public int Count { get { return m_Labels.Count; } }

        public int UsedCount { get { return m_UsedLabels.Count; } }

        private IEnumerable<string> StringLabels
        {
            get
            {
                IEnumerable<string> labels = m_Labels.Select(label => label.Text);

                if (this.LabelSorted)
                {
                    labels = labels.OrderBy(value => value);
                }

                return labels;
            }
        }
        public List<object> Labels
        {
            get { return StringLabels.ToList<object>(); }
        }

        public List<string> LabelsAsStrings
        {
            get { return StringLabels.ToList(); }
        }

        public List<Object> UsedLabels
        {
            get 
            { 
                List<object> usedlabels = new List<object>(m_UsedLabels);
                if (this.LabelSorted)
                {
                    usedlabels.Sort();
                }

                return usedlabels;
            }
        }

        /// <summary>
        /// Searches the cached list, so the index follows the stored order, not the sorted copy
        /// UsedLabels may return.
        /// </summary>
        public int GetUsedLabelIndex(Object Value)
        {
            return m_UsedLabels.IndexOf(Value);
        }

        protected void SetStatus(int index, bool bVal)
        {
            // Out-of-range indexes, including -1 from a failed lookup, are ignored.
            if ((index >= 0) && (index < m_Labels.Count))
            {
                m_Labels[index].State = bVal;
                RecalcUsedLabels();
            }
        }

        public void SetStatus(string key, bool bVal)
        {
            // IndexOf matches by text, so an unknown key yields -1 and the call does nothing.
            this.SetStatus(m_Labels.IndexOf(new Label(key)), bVal);   
        }

        public bool GetStatus(string sKey)
        {
            try
            {
                // For an unknown key, First throws InvalidOperationException, which is passed on
                // to the caller.
                return m_Labels.Where(label => sKey == label.Text).First().State;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void RecalcUsedLabels()
        {
            // Rebuilt from scratch after every change, in the stored label order.
            m_UsedLabels = m_Labels.Where(label => label.State == true)
                                   .Select(label => label.Text)
                                   .ToList<object>();
        }

        /// <summary>
        /// Equality is by Text only, and State is ignored; Contains and IndexOf in this class rely
        /// on this.
        /// </summary>
        internal class Label : IEquatable<ListBoxHandler.Label>
        {
            public string Text { get; set; }
            public bool State { get; set; }

            public Label(string text, bool state = true)
            {
                this.Text = text;
                this.State = state;
            }

            public bool Equals(ListBoxHandler.Label other)
            {
                return this.Text == other.Text;
            }
        }
    }
}
