using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
	/// <summary>
	/// Represents the actual state (value of key and displayvalue) of an individual configuration feature of the current MC setup.
	/// This includes all relevant functionality to access a system feature.
	/// </summary>
	public class ConfigFeatureActualState : IConfigFeatureActualState
	{       
		private string key;

		private string stateValue;
		
		
		#region Properties
		public string Key
		{
			get
			{
				return  key;
			}
			set
			{
				key = value;
			}
		}

		public string StateValue
		{
			get
			{
				return stateValue;
			}
			set
			{
				stateValue = value;
			}
		}
	   #endregion


	   #region Methods
		/// <summary>
		/// Loads the configuration feature actual state element
		/// </summary>
		/// <param name="element">Configuration feature actual state element</param>
		public void Load (XmlElement element)
		{
			// Children are matched by name only. Elements not named Key or StateValue are ignored,
			// and absent ones leave the value null.
			foreach ( XmlNode csNode in element.ChildNodes )
			{
				string childName = csNode.Name;
				switch ( childName )
				{
					case "Key":
						this.Key = csNode.InnerText;
						break;
					case "StateValue":
						this.StateValue = csNode.InnerText;
						break;           
				}
              
			}
           
		}
	   #endregion
	}
}
