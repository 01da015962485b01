using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
	/// <summary>
	/// AppInfoMapItem class.
	/// </summary>
	public class AppInfoMapItem
	{
		/// <summary>
		/// Path of the application information file loaded by AppInfoItem. Its directory is also
		/// where the common options file is looked for.
		/// </summary>
		private string destination;

		/// <summary>
		/// Gets or sets the destination file name.
		/// </summary>
		/// <value>
		/// The destination.
		/// </value>
		public string Destination 
		{ 
			get 
			{ 
				return destination; 
			}
			set
			{
				destination = value;
			}
		}

		private string description;

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		public string Description { 
			get { 
				return description; 
			}
			set {
				description = value;
			}
		}

		/// <summary>
		/// Created empty at construction, so the property never returns null unless entries are
		/// added elsewhere.
		/// </summary>
		private Dictionary<string, string> configFeatures = new Dictionary<string, string>();

		/// <summary>
		/// Gets the config features.
		/// </summary>
		/// <value>
		/// The config features.
		/// </value>
		public Dictionary<string, string> ConfigFeatures { get { return configFeatures; } }
	}
}
