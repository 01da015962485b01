using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
	/// <summary>
	/// Common base class of the menu item factories, holding the shared extension point parameters.
	/// </summary>
	public abstract class SfAbstractMenuItemFactory : SfAbstractOrderedItemFactory
	{
		#region Fields

		/// <summary>
		/// Protected, unlike the other parameters, so derived factories read it directly; it is the
		/// only one here with no initializer, so it stays null when not configured.
		/// </summary>
		[ExtensionPointParameter("shortcut")]
		protected string m_strShortcut;

		/// <summary>
		/// Required parameters start as empty strings, so a read before configuration yields ""
		/// rather than null.
		/// </summary>
		[ExtensionPointParameter("id", IsRequired = true)]
		private string m_id = "";

		[ExtensionPointParameter("label", IsRequired = true)]
		private string m_label = "";

		[ExtensionPointParameter("category", IsRequired = true)]
		private string m_category = "";

		[ExtensionPointParameter("tooltip")]
		private string m_tooltip = "";

		[ExtensionPointParameter("icon")]
		private string m_icon = "";

		/// <summary>
		/// Items are enabled and customizable unless the configuration turns this off.
		/// </summary>
		[ExtensionPointParameter("enabled")]
		private bool m_enabled = true;

		[ExtensionPointParameter("customizable")]
		private bool m_customizable = true;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Sets up an new instance of <see cref="SfAbstractMenuItemFactory"/>.
		/// </summary>
		protected SfAbstractMenuItemFactory()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the ID of the menu item.
		/// </summary>
		protected string Id
		{
			get
			{
				return m_id;
			}
		}

		/// <summary>
		/// Returns the label of the menu item.
		/// </summary>
		protected string Label
		{
			get
			{
				return m_label;
			}
		}

		/// <summary>
		/// Returns the category of the menu item.
		/// </summary>
		protected string Category
		{
			get
			{
				return m_category;
			}
		}

		/// <summary>
		/// Returns the tooltip of the menu item.
		/// </summary>
		protected string Tooltip
		{
			get
			{
				return m_tooltip;
			}
		}

		/// <summary>
		/// Returns the icon of the menu item.
		/// </summary>
		protected string Icon
		{
			get
			{
				return m_icon;
			}
		}

		/// <summary>
		/// Returns whether the menu item is enabled.
		/// </summary>
		protected bool Enabled
		{
			get
			{
				return m_enabled;
			}
		}

		/// <summary>
		/// Returns whether the menu item is customizable.
		/// </summary>
		protected bool Customizable
		{
			get
			{
				return m_customizable;
			}
		}

		#endregion
	}
}
