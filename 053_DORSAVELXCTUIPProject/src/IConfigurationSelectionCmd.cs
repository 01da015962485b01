using System.Collections.Generic;
using System.Windows.Forms;

using Solrolin.Framework.Core.Commands;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// Lets the user pick the configurations of an imported project file and opens that project
    /// (SAF XCT.UIP.ConfigurationSelectionCmd).
    /// </summary>
    public interface IConfigurationSelectionCmd : ICommand, IFilePathAssignment
    {
        void ApplyProjectConfigurationExtension(bool apply);

        void SetDialogParent(Form parent);

        List<ConfigurationDescriptor> Descriptors { set; }

        IProject OpenedProject { get; }
    }
}
