/*
 * Parses A2L files. It builds a project file, extracts XCP-related data into the data model, and
 * lists the configuration descriptors it found.
 */
using System.Collections.Generic;

using FL=FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IA2LParser
   {
      void CreateProjectFile( string a2lFileName, string projectFileName );

      ETK_XETK_DATA ExtractXCPA2LData (string a2lFilePath);
      List<ConfigurationDescriptor> GetConfigurationDescriptors();
      string DisplayErrorMessage { get; }
   }
}
