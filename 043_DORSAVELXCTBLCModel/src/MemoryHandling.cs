/*
 * Reads the memory handling section. Load builds one MemoryHandlingXetk per XETK child and one Mcu
 * per Mcu child, stores them as arrays, and then sets SupportsNewCalibrationHandling from the
 * loaded MCUs. Children with other names are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryHandling : IMemoryHandling
    {
        IMemoryHandlingXetk[] xetks;
        IMcu[] mcus;
        bool supportsNewCalibrationHandling;

        public IMemoryHandlingXetk[] Xetks
        {
            get { return xetks; }
            set { xetks = value; }
        }

        public IMcu[] Mcus
        {
            get { return mcus; }
            set { mcus = value; }
        }

        /// <summary>
        /// Builds a new array of MCU type names, in Mcus order, on each read. Mcus must have been
        /// set, since enumerating a null array throws.
        /// </summary>
        public string[] McuNames
        {
            get
            {
                var names = new List<string>();
                foreach (IMcu device in mcus)
                    names.Add(device.Type.Name);
                return names.ToArray();
            }
        }

        public bool SupportsNewCalibrationHandling
        {
            get
            {
                return supportsNewCalibrationHandling;
            }
        }

        /// <summary>
        /// Becomes true as soon as any MCU reports support, and false for no MCUs or an empty
        /// array. It reads mcus, so it must run after Mcus is assigned.
        /// </summary>
        private void DetermineNewCalibratinHandlingSupport()
        {
            supportsNewCalibrationHandling = false;
            foreach (IMcu device in mcus)
            {
                if (device.SupportsNewCalibrationHandling())
                {
                    supportsNewCalibrationHandling = true;
                    break;
                }
            }
        }

		/// <summary>
		/// Each call replaces both arrays instead of merging into them. Assigning Mcus through the
		/// property later does not refresh the support flag.
		/// </summary>
		public void Load(XmlElement element)
		{
			var xetksMemoryHandling = new List<IMemoryHandlingXetk>();
			var mcu = new List<IMcu>();

			foreach (XmlNode node in element.ChildNodes)
			{
				string name = node.Name;

				if (name == "XETK")
				{
					IMemoryHandlingXetk tempXetkMemoryHandling = new MemoryHandlingXetk();
					tempXetkMemoryHandling.Load((XmlElement)node);
					xetksMemoryHandling.Add(tempXetkMemoryHandling);
				}
				else if (name == "Mcu")
				{
                    //Add mcu memory handling
                    IMcu tempMcu = new Mcu();
					tempMcu.Load((XmlElement)node);
					mcu.Add(tempMcu);
				}
            }

          
            Xetks = xetksMemoryHandling.ToArray();

            Mcus = mcu.ToArray();

			DetermineNewCalibratinHandlingSupport();
		}
	}
}
