using System.Xml.XPath;
using System.Windows.Forms;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Provides functionality to handle a System device
   /// </summary>
   public abstract class SystemBase : HWItemBase, IItemIdentifierSupport
   {
      #region Constructors

      /// <summary>
      /// Default constructor
      /// </summary>
      protected SystemBase()
      {         
      }
      #endregion Constructors
   }
}
