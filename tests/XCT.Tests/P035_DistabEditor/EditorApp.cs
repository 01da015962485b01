using System;
using System.IO;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using Solrolin.Framework.Core.Commands;
using XCT.Tests.P049_BLW;
using Xunit;

namespace XCT.Tests.P035_DistabEditor
{
    /// <summary>
    /// BlwApp's application (shipped services, business logic, workflow commands) with the plug-ins of the
    /// configuration editors and the dialogs as well, so the editors find their texts and the message form.
    /// </summary>
    public static class EditorApp
    {
        public static void Run(Action<IWorkspace> body)
        {
            BlwApp.Run(body, "DORSAVEL.XCT.GUI.Project.plugin.xml", "DORSAVEL.XCT.GUI.ConfigFeatureEditor.plugin.xml", "DORSAVEL.XCT.GUI.DistabEditor.plugin.xml", "DORSAVEL.XCT.GUI.XCPLoggerEditor.plugin.xml");
        }

        /// <summary>A new project with one configuration of the model, saved to a new file and open in the workspace.</summary>
        public static IProject NewProject(IWorkspace ws, string model = "XETK-S30.1")
        {
            return BlwApp.NewProject(ws, Path.Combine(P016_FrameworkCore.TestApplication.NewDir(), "P.xct"), model);
        }

        /// <summary>Saves the project, closes it and opens its file again.</summary>
        public static IProject Reopen(IProject project)
        {
            string file = project.FilePath;
            BlwApp.Cmd<ICommand>("SaveProjectCmd", c => ((IProjectAssignment)c).Project = project);
            BlwApp.Cmd<ICommand>("CloseProjectCmd", c => ((IProjectAssignment)c).Project = project);
            return BlwApp.Cmd<IOpenProjectCmd>("OpenProjectCmd", c => c.FilePath = file).Project;
        }
    }
}
