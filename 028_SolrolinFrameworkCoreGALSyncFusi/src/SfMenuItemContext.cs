/*
 * Collects a command's requested changes to a bar item. The constructor copies the item's current
 * text, tooltip, enabled and checked state, and each setter raises its change flag only when the
 * new value differs. Callers apply just the flagged properties.
 */
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{	
	public class SfMenuItemContext : IMenuItemContext
	{

		private string m_text;
		private string m_icon;
		private string m_tooltip;
		private bool m_enabled;
		private bool m_checked;
		
		private bool m_textChanged;
		private bool m_iconChanged;
		private bool m_tooltipChanged;
		private bool m_enabledChanged;
		private bool m_checkedChanged;
		
		public SfMenuItemContext(BarItem barItem)
		{
			m_text = barItem.Text;
			m_tooltip = barItem.Tooltip;
			m_enabled = barItem.Enabled;
			m_checked = barItem.Checked;
		}
	

		public bool Enabled {
			get {
				return m_enabled;
			}
			set {
				if (m_enabled != value) {
					m_enabled = value;
					m_enabledChanged = true;
				}
			}
		}
		
		public bool Checked {
			get {
				return m_checked;
			}
			set {
				if (m_checked != value) {
					m_checked = value;
					m_checkedChanged = true;
				}
			}
		}
		
		public string Text {
			get {
				return m_text;
			}
			set {
				// Null is stored as an empty string, so assigning null when the value is already
				// empty raises no flag.
				value = value ?? "";
				if (m_text != value) {
					m_text = value;
					m_textChanged = true;
				}
			}
		}
		
		public string Icon {
			get {
				return m_icon;
			}
			set {
				// The constructor copies no icon, so m_icon starts null and any assigned value,
				// even an empty one, counts as a change.
				value = value ?? "";
				if (m_icon != value) {
					m_icon = value;
					m_iconChanged = true;
				}
			}
		}
		
		public string Tooltip {
			get {
				return m_tooltip;
			}
			set {
				value = value ?? "";
				if (m_tooltip != value) {
					m_tooltip = value;
					m_tooltipChanged = true;
				}
			}
		}
		
		public bool Modified {
			get {
				return EnabledChanged || CheckedChanged || TextChanged || IconChanged;
			}
		}
		
		public bool EnabledChanged {
			get {
				return m_enabledChanged;
			}
		}
		
		public bool CheckedChanged {
			get {
				return m_checkedChanged;
			}
		}
		
		public bool TextChanged {
			get {
				return m_textChanged;
			}
		}
		
		public bool IconChanged {
			get {
				return m_iconChanged;
			}
		}
		
		public bool TooltipChanged {
			get {
				return m_tooltipChanged;
			}
		}
	}
}
