/*
 * COM-visible contract for a configuration view that edits through an IEditConfig manager and
 * reads or writes single values by XPath. It also exposes its view layout and visualization as
 * strings, reports unapplied changes, and can be told to commit pending UI content.
 */
using System;
using System.Runtime.InteropServices;


namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// The fixed GUID gives COM clients a stable interface identity, so changing it breaks existing
    /// registrations.
    /// </summary>
    [ComVisible(true),
    Guid("8D2269FA-B12B-46B3-8E82-BE395047F5C5")]
    public interface IConfigUI
    {
        IEditConfig ConfigManager{ get; set;}

        void Refresh();
        bool HasUnappliedChanges
        {
            get;
        }

        string GetViewConfiguration();
        void SetViewConfiguration(string cfg);
        bool ViewConfigurationModified
        {
            get;
        }
        string About();

        bool EnforceConfigUIContentCommit();

        string GetVisualization();
        bool WriteVisualizationFile(string fileName);

        string GetValue(string xPath);
        bool SetValue(string xPath, string newValue);
    }
}
