// Stand-in for the Syncfusion XPMenus item Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem
// (Syncfusion.Tools.Windows): an item with a drop-down list. The list shows ChoiceList (InitListBox lets the owner
// fill it first); picking an entry or pressing Enter sets TextBoxValue and fires Click.
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  /// <summary>Arguments of InitListBox: the list box about to be shown.</summary>
  public class ComboBoxBarItemInitListBoxEventArgs : EventArgs {
    private readonly ListBox m_listBox;

    public ComboBoxBarItemInitListBoxEventArgs(ListBox listBox) {
      m_listBox = listBox;
    }

    public ListBox ListBox { get { return m_listBox; } }
  }

  public delegate void ComboBoxBarItemInitListBoxEventHandler(object sender, ComboBoxBarItemInitListBoxEventArgs args);

  [Serializable]
  public class ComboBoxBarItem : TextBoxBarItem {
    private readonly StringCollection m_choiceList = new StringCollection();
    private bool m_autoAppend;
    private bool m_editable = true;
    private bool m_closeOnClick = true;
    private bool m_ignoreWorkingArea;
    private bool m_persistTextBoxValue = true;
    private int m_maxDropDownItems = 8;
    private int m_minDropDownWidth;
    [NonSerialized] private ListBox m_listBox;

    public event ComboBoxBarItemInitListBoxEventHandler InitListBox;

    public ComboBoxBarItem() {
    }

    protected ComboBoxBarItem(SerializationInfo info, StreamingContext context) : base(info, context) {
      string[] choices = (string[])info.GetValue("ChoiceList", typeof(string[]));
      m_choiceList.AddRange(choices);
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      string[] choices = new string[m_choiceList.Count];
      m_choiceList.CopyTo(choices, 0);
      info.AddValue("ChoiceList", choices);
      base.GetObjectData(info, context);
    }

    public override string ControlType {
      get { return "ComboBox"; }
    }

    /// <summary>A value entered that is not in ChoiceList is added to it.</summary>
    public bool AutoAppend {
      get { return m_autoAppend; }
      set { m_autoAppend = value; }
    }

    public StringCollection ChoiceList {
      get { return m_choiceList; }
    }

    public bool CloseOnClick {
      get { return m_closeOnClick; }
      set { m_closeOnClick = value; }
    }

    /// <summary>Whether the user may type a value, or only pick one from the list.</summary>
    public bool Editable {
      get { return m_editable; }
      set { m_editable = value; UpdateViews(); }
    }

    public bool IgnoreWorkingArea {
      get { return m_ignoreWorkingArea; }
      set { m_ignoreWorkingArea = value; }
    }

    /// <summary>The list box filled for the drop-down; InitListBox receives it before the list opens.</summary>
    public ListBox ListBox {
      get {
        if (m_listBox == null) {
          m_listBox = new ListBox();
        }
        return m_listBox;
      }
      set { m_listBox = value; }
    }

    public int MaxDropDownItems {
      get { return m_maxDropDownItems; }
      set { m_maxDropDownItems = value; UpdateViews(); }
    }

    public int MinDropDownWidth {
      get { return m_minDropDownWidth; }
      set { m_minDropDownWidth = value; UpdateViews(); }
    }

    /// <summary>Whether the entered value stays shown after Click; when false the box is emptied.</summary>
    public bool PersistTextBoxValue {
      get { return m_persistTextBoxValue; }
      set { m_persistTextBoxValue = value; }
    }

    protected override ToolStripItem NewToolView() {
      ToolStripComboBox view = new ToolStripComboBox();
      Bind(view, view.ComboBox);
      view.DropDown += OnViewDropDown;
      view.SelectedIndexChanged += OnViewSelected;
      view.KeyDown += OnViewKeyDown;
      return view;
    }

    private void OnViewDropDown(object sender, EventArgs e) {
      ToolStripComboBox view = (ToolStripComboBox)sender;
      ListBox listBox = ListBox;
      listBox.Items.Clear();
      foreach (string choice in m_choiceList) {
        listBox.Items.Add(choice);
      }
      ComboBoxBarItemInitListBoxEventHandler handler = InitListBox;
      if (handler != null) {
        handler(this, new ComboBoxBarItemInitListBoxEventArgs(listBox));
      }
      view.Items.Clear();
      foreach (object entry in listBox.Items) {
        view.Items.Add(entry);
      }
    }

    private void OnViewSelected(object sender, EventArgs e) {
      ToolStripComboBox view = (ToolStripComboBox)sender;
      if (!IsUpdatingViews && view.SelectedIndex >= 0) {
        Commit(view.Items[view.SelectedIndex].ToString());
      }
    }

    private void OnViewKeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Enter && Enabled) {
        e.Handled = true;
        Commit(((ToolStripComboBox)sender).Text);
      }
    }

    private void Commit(string value) {
      if (!Enabled) {
        return;
      }
      if (value != TextBoxValue) {
        RaiseValueChange(value);
      }
      if (m_autoAppend && !string.IsNullOrEmpty(value) && !m_choiceList.Contains(value)) {
        m_choiceList.Add(value);
      }
      TextBoxValue = value;
      PerformClick();
      if (!m_persistTextBoxValue) {
        TextBoxValue = string.Empty;
      }
    }

    protected override void ApplyValue(ToolStripControlHost host) {
      ToolStripComboBox view = host as ToolStripComboBox;
      if (view == null) {
        base.ApplyValue(host);
        return;
      }
      view.DropDownStyle = m_editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
      view.MaxDropDownItems = Math.Max(1, m_maxDropDownItems);
      view.DropDownWidth = Math.Max(view.Width, m_minDropDownWidth);
      if (m_editable) {
        if (view.Text != TextBoxValue) {
          view.Text = TextBoxValue;
        }
      } else {
        if (!view.Items.Contains(TextBoxValue) && TextBoxValue.Length > 0) {
          view.Items.Add(TextBoxValue);
        }
        view.SelectedItem = TextBoxValue.Length > 0 ? TextBoxValue : null;
      }
    }
  }
}
