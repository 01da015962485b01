using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Page switching method information for the measurement via
   /// dedicated mailbox.
   /// </summary>
   public class PsmMailbox : Modifiable, IPsmMailbox
   {
      #region Constants and statics

      /// <summary>
      /// Raster version shall not be setup.
      /// </summary>
      public const uint UnusedVersion = 0xFF;

      #endregion

      #region Member variables

      private IPageSwitchMethod parent;
      private uint setupTime;
      /// <summary>
      /// Starts as "not set up" until a version is assigned.
      /// </summary>
      private uint version = UnusedVersion;
      private ulong address;

      #endregion

      #region Construction

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="method">The page switching method that owns this page switching method.</param>
      public PsmMailbox(IPageSwitchMethod method)
      {
         parent = method;
         // Changes here mark the owning page switching method as modified.
         ModificationController.Parent = method;
      }

      #endregion

      #region IPsmMailbox Members

      /// <see cref="IPsmMailbox.Version"/>
      public uint Version
      {
         get
         {
            return version;
         }
         set
         {
            if (version != value)
            {
               version = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmMailbox.SetupTime"/>
      public uint SetupTime
      {
         get
         {
            return setupTime;
         }
         set
         {
            if (setupTime != value)
            {
               setupTime = value;
               ModificationController.Modified = true;
            }
         }
      }

      /// <see cref="IPsmMailbox.Address"/>
      public ulong Address
      {
         get
         {
            return address;
         }
         set
         {
            if (address != value)
            {
               address = value;
               ModificationController.Modified = true;
            }
         }
      }

      #endregion
   }
}
