/*
 * Editable configuration contract on top of IConfig: values are read and written by XPath, then
 * pending edits are either committed with ApplyConfiguration or discarded with
 * CancelConfiguration. Events report suggested value changes, visualization changes, validation
 * failures and plain value changes, and two flags separate unapplied edits from structural
 * modification.
 */
using System;

namespace Dorsavel.HWConfiguration.Framework
{
    public interface IEditConfig : IConfig
    {
        event InfoEventHandler ValueChangesSuggested;              

        event InfoEventHandler VisualizationChanged;

        event InfoEventHandler ValidationFailed;

        event EventHandler ValueChanged;

        // Additional properties
        bool HasUnappliedChanges
        {
            get;
        }

        bool HwItemConfigurationModified   // structural modification
        {
            get;
        }

        bool GetValue(String xPath, out String value);


        bool SetValue(String xPath, String newValue);

        String GetDataModel();

        String GetVisualization();

        bool ApplyConfiguration();

        bool CancelConfiguration();

        /// <summary>
        /// Return the configuration, usually XML structure as string
        /// </summary>
        String GetConfiguration();

        String GetDataModel(String rootName);
    }
}
