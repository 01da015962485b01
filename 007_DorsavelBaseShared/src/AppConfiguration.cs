using System.Configuration;

namespace Dorsavel.Base.Shared
{
   /// <summary>
   /// Implements interface IAppConfiguration.
   /// </summary>
   internal class AppConfiguration : IAppConfiguration
   {
      #region IAppConfiguration Members

      /// <summary>
      /// Property that implements IAppConfiguration's FilePath.
      /// </summary>
      public string FilePath
      {
         //implement IAppConfiguration's read-only property FilePath
         //by returning the path to the application's configuration file
         get
         {
            // Opening with ConfigurationUserLevel.None gives the machine-level exe configuration,
            // so the path is that of the application's own .config file and not a per-user file.
            System.Configuration.Configuration config =
               ConfigurationManager.OpenExeConfiguration
               (ConfigurationUserLevel.None);

            return config.FilePath;
         }
      }

      #endregion
   }
}
