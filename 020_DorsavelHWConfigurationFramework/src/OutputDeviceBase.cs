using System.Xml.XPath;
using E = Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Provides base class for output device BDM object.
   /// </summary>
   public abstract class OutputDeviceBase : HWItemBase
   {
      #region Constructors

      /// <summary>
      /// Default constructor.
      /// </summary>
      protected OutputDeviceBase()
      {
      }

      #endregion Constructors

   }
}
