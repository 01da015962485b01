/*
 * Holds one XETK identification: Load creates a new XetkIdentification from the device name and
 * element, replacing any earlier value.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
  public class ConfigFeatureXetk : IConfigFeatureXetk
  {

    private IXetkIdentification xetk;

     #region Properties
    
    public IXetkIdentification XETK
    {
      set
      {
        this.xetk = value;
      }
      get
      {
        return this.xetk;
      }
    }
   #endregion

    #region Methods
    public void Load(string deviceName, XmlElement element)
    {
      xetk = new XetkIdentification();
      xetk.Load(deviceName, element);
    }
    #endregion
  }
}
