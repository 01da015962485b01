/*
 * Collection of configurations with add and remove events, indexed access and lookup by
 * identifier. Create and New both take an identifier.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IConfigList : ICollection<IConfiguration>, IModifiable, INotifiable, IProjectAssignment
   {
      event ConfigEventHandler AfterConfigurationRemoved;
      event ConfigEventHandler AfterConfigurationAdded;

      IConfiguration Create(string identifier);
      IConfiguration New(string identifier);
      IConfiguration Find(string identifier);
      /// <summary>
      /// The flag shows whether clearing happens during disposal.
      /// </summary>
      void Clear(bool bDisposing);

      IConfiguration this[int index] { get; }
   }
}
