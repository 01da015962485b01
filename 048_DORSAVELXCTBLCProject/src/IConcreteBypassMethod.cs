using System;
using System.Collections.Generic;

using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// General base interface for a specific bypass method
   /// </summary>
   public interface IConcreteBypassMethod : IModifiable
   {

      /// <summary>
      /// Version of the bypass method
      /// </summary>
      UInt64 Version { get; set; }

      /// <summary>
      /// <c>true</c> if bypass method shall be used, otherwise <c>false</c>
      /// </summary>
      bool Selected { get; set; }

      /// <summary>
      /// Contains all error messages with a short description about the reason
      /// </summary>
      IDictionary<string, string> ErrorMessages { get; }

      /// <summary>
      /// <c>true</c> if bypass method is valid, otherwise <c>false</c>
      /// </summary>
      bool Valid { get; }

      /// <summary>
      /// Inidcate that the method has been activated or deactivated
      /// </summary>
      event ConcreteBypassHandler Activated;

      /// <summary>
      /// Extracts the bypass method data from the data model based
      /// </summary>
      void Populate(ETK_XETK_DATA dataModel);

      /// <summary>
      /// Extract bypass method data into the data model passed as argument
      /// </summary>
      /// <param name="dataModel">Data model to be populated with the bypass method information extracted from configuration</param>
      void ExtractData(ETK_XETK_DATA dataModel);

      /// <summary>
      /// Set the bypass method to default values
      /// </summary>
      void SetToDefault();

      /// <summary>
      /// Set the bypass method to default values
      /// </summary>
      /// <param name="configuration">Configuration object</param>
      void SetToDefault(IConfiguration configuration);
   }

}
