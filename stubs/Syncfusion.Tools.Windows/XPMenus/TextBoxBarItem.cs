// Stand-in for the Syncfusion XPMenus item Syncfusion.Windows.Forms.Tools.XPMenus.TextBoxBarItem
// (Syncfusion.Tools.Windows): an item with an edit box. The box shows TextBoxValue; what the user types goes back to
// TextBoxValue (raising TextBoxValueChange) and Enter fires Click.
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus {
  /// <summary>Arguments of TextBoxBound: the edit control that now shows the item.</summary>
  public class TextBoxBoundEventArgs : EventArgs {
    private readonly Control m_control;

    public TextBoxBoundEventArgs(Control control) {
      m_control = control;
    }

    public Control Control { get { return m_control; } }
  }

  public delegate void TextBoxBoundEventHandler(object sender, TextBoxBoundEventArgs args);

  /// <summary>Arguments of TextBoxValueChange: the new text.</summary>
  public class TextBoxValueChangeEventArgs : EventArgs {
    private readonly string m_newValue;

    public TextBoxValueChangeEventArgs(string newValue) {
      m_newValue = newValue;
    }

    public string NewValue { get { return m_newValue; } }
  }

  public delegate void TextBoxValueChangeEventHandler(object sender, TextBoxValueChangeEventArgs args);

  [Serializable]
  public class TextBoxBarItem : BarItem {
    private string m_textBoxValue = string.Empty;
    private object m_value;
    private int m_minWidth = 100;
    [NonSerialized] private bool m_updating;

    public event TextBoxBoundEventHandler TextBoxBound;
    public event TextBoxValueChangeEventHandler TextBoxValueChange;

    public TextBoxBarItem() {
    }

    protected TextBoxBarItem(SerializationInfo info, StreamingContext context) : base(info, context) {
      m_textBoxValue = info.GetString("TextBoxValue");
      m_minWidth = info.GetInt32("MinWidth");
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("TextBoxValue", m_textBoxValue);
      info.AddValue("MinWidth", m_minWidth);
      base.GetObjectData(info, context);
    }

    /// <summary>The kind of edit control the item shows.</summary>
    public virtual string ControlType {
      get { return "TextBox"; }
    }

    public int MinWidth {
      get { return m_minWidth; }
      set { m_minWidth = value; UpdateViews(); }
    }

    /// <summary>The text in the edit box.</summary>
    public string TextBoxValue {
      get { return m_textBoxValue; }
      set {
        m_textBoxValue = value ?? string.Empty;
        m_value = m_textBoxValue;
        UpdateViews();
      }
    }

    /// <summary>The value of the item; setting it shows its text in the edit box.</summary>
    public object Value {
      get { return m_value; }
      set {
        m_value = value;
        m_textBoxValue = value == null ? string.Empty : value.ToString();
        UpdateViews();
      }
    }

    protected override ToolStripItem NewMenuView() {
      return NewToolView();
    }

    protected override ToolStripItem NewToolView() {
      ToolStripTextBox view = new ToolStripTextBox();
      Bind(view, view.TextBox);
      view.KeyDown += OnViewKeyDown;
      return view;
    }

    /// <summary>Hooks the edit control of a view and raises TextBoxBound.</summary>
    protected void Bind(ToolStripControlHost view, Control control) {
      control.TextChanged += OnViewTextChanged;
      TextBoxBoundEventHandler handler = TextBoxBound;
      if (handler != null) {
        handler(this, new TextBoxBoundEventArgs(control));
      }
    }

    private void OnViewKeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Enter && Enabled) {
        e.Handled = true;
        PerformClick();
      }
    }

    private void OnViewTextChanged(object sender, EventArgs e) {
      if (m_updating) {
        return;
      }
      Control control = (Control)sender;
      if (control.Text == m_textBoxValue) {
        return;
      }
      m_textBoxValue = control.Text;
      m_value = m_textBoxValue;
      RaiseValueChange(m_textBoxValue);
      UpdateViews();
    }

    /// <summary>Raises TextBoxValueChange.</summary>
    protected void RaiseValueChange(string newValue) {
      TextBoxValueChangeEventHandler handler = TextBoxValueChange;
      if (handler != null) {
        handler(this, new TextBoxValueChangeEventArgs(newValue));
      }
    }

    protected override void ApplyState(ToolStripItem view) {
      ToolStripControlHost host = view as ToolStripControlHost;
      if (host == null) {
        base.ApplyState(view);
        return;
      }
      view.Enabled = Enabled;
      view.Visible = Visible;
      view.ToolTipText = string.IsNullOrEmpty(Tooltip) ? Text : Tooltip;
      host.AutoSize = false;
      host.Width = Math.Max(MinWidth, host.Width);
      m_updating = true;
      try {
        ApplyValue(host);
      } finally {
        m_updating = false;
      }
    }

    /// <summary>True while the item writes its state to a view, so that view events are not taken as user input.</summary>
    protected bool IsUpdatingViews {
      get { return m_updating; }
    }

    protected virtual void ApplyValue(ToolStripControlHost host) {
      if (host.Control.Text != m_textBoxValue) {
        host.Control.Text = m_textBoxValue;
      }
    }
  }
}
