/*
 * Wraps one MCU type read from XML: Load builds a new McuType from the given element and stores
 * it, replacing any earlier one.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
	public class ConfigFeatureMcu : IConfigFeatureMcu
	{
	       
		private IMcuType mcuType;

		#region Properties

		public IMcuType Mcu
	   {
		   set
		   {
			this.mcuType = value;
		   }
		   get
		   {
			return this.mcuType;
		   }
	   }
	  #endregion
	   

	    #region Methods

		public void Load (XmlElement element)
		{
		   this.mcuType = new McuType();
           this.mcuType.Load(element);
		}
	  #endregion
	}
}
