/*
 * Exports the assigned project's calibration handle and fixed DISTAB 17 raster settings into an
 * XML file, in the layout ApplyProjectConfigFileCmd reads back. Run calls SaveXmlFile, which
 * starts from a fixed root template. For each section it writes either an AutomaticConfiguration
 * flag or the values taken from the project, depending on the two radio button selections. For
 * manual rasters, RasterSettingsOnAllProjectsIdentically and two name lists decide per raster
 * name. A raster with equal sizes in every configuration is written once as a -1 default, and any
 * other raster is written once per configuration.
 */
using System;
using System.Xml;
using DORSAVEL.XCT.BLC.Project;
using System.Collections.Generic;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to export a project configuration XML configuration file.
    /// </summary>
    public class GenerateProjectConfigFileCmd : ICommand, IFilePathAssignment, IProjectAssignment, IProjectConfigFileRadioButtonsSelection
    {
        /// <summary>
        /// SaveXmlFile loads this template fresh on every run, so a previous export leaves no
        /// content behind. It also carries the schema location attribute.
        /// </summary>
        private const string ROOT_NODE_XML = 
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<FixedA2LProjectExtension xsi:noNamespaceSchemaLocation=\"FixedA2lProjectExtension.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "</FixedA2LProjectExtension>";

        private const string ROOT_NODE_NAME = "FixedA2LProjectExtension";
        /// <summary>
        /// These names define the file layout and must equal the literal names
        /// ApplyProjectConfigFileCmd selects. Both AutomaticConfiguration constants hold the same
        /// element name, used under different parents.
        /// </summary>
        private const string CALIBRATIONHANDLES_NODE_NAME = "CalibrationHandles";
        private const string CALIBRATIONHANDLES_AUTOMATICCONFIGURATION_ELEMENT_NAME = "AutomaticConfiguration";
        private const string CALIBRATIONHANDLE_NODE_NAME = "CalibrationHandle";
        private const string CALIBRATIONHANDLE_ORIGINALADDRESS_ELEMENT_NAME = "OriginalAddress";
        private const string CALIBRATIONHANDLE_EMULATIONADDRESS_ELEMENT_NAME = "EmulationAddress";
        private const string CALIBRATIONHANDLE_SIZE_ELEMENT_NAME = "Size";
        private const string FIXEDDISTAB17_NODE_NAME = "FixedDistab17";
        private const string RASTERS_NODE_NAME = "Rasters";
        private const string RASTER_AUTOMATICCONFIGURATION_ELEMENT_NAME = "AutomaticConfiguration";
        private const string RASTER_NODE_NAME = "Raster";
        private const string RASTER_NAME_ELEMENT_NAME = "Name";
        private const string RASTER_DEVICECONFIGURATION_NODE_NAME = "DeviceConfiguration";
        private const string RASTER_DEVICEREFERENCE_ELEMENT_NAME = "DeviceReference";
        private const string RASTER_NUMBVEROFVARIABLESE_ELEMENT_NAME = "NumberOfVariables";
        private const string RASTER_OUTPUTTABELSIZE_ELEMENT_NAME = "OutputTableSize";

        /// <summary>
        /// The path of the file.
        /// </summary>
        protected string m_strFilePath;
        /// <summary>
        /// The project in which the files assigned to it.
        /// </summary>
        protected IProject m_pProject;

        /// <summary>
        /// The selection of radio button for calibration handle.
        /// </summary>
        protected ProjectConfigFileRadioButtonsSelection m_radioButtonCalibrationHandlesSelection;
        /// <summary>
        /// The selection of radio button for fixed distab17 handle.
        /// </summary>
        protected ProjectConfigFileRadioButtonsSelection m_radioButtonFixedDistabSelection;

        /// <summary>
        /// UseAutomaticConfiguration is 0 and WriteFromProject is 1, so an unset selection field
        /// means automatic mode. The int setters cast without checking. Because the code only
        /// compares against UseAutomaticConfiguration, any value other than 0 acts like
        /// WriteFromProject.
        /// </summary>
        protected enum ProjectConfigFileRadioButtonsSelection
        {
            UseAutomaticConfiguration,
            WriteFromProject
        }

        /// Keep a list of all rasters with equal length / output length over all projects to store them
        private List<string> rasterSettingsIdentically = new List<string>();

        /// Keep a list of all rasters with different raster settings
        private List<string> rasterSettingsDifferent = new List<string>();


        /// <summary>
        /// Config rasters without DISTAB data are not counted. Example: three configurations each
        /// holding raster R with Length 10 and OutputLength 20 give matchCount 3 and true. If one
        /// holds Length 12 instead, or one lacks R, the result is false.
        /// </summary>
        private bool RasterSettingsOnAllProjectsIdentically(string rasterName, uint distabLength, uint distabOutputLength)
        {
            int matchCount = 0;
            bool retValue = true;

            // Check every configuration
            foreach (IConfiguration config in m_pProject.Configurations)
            {
                // Check every rasters in configuration
                foreach (IConfigRaster configRaster in config.ConfigData.ConfigRasters.ConfigRaster)
                {
                    IDISTAB distab = configRaster.AcquisitionControlData as IDISTAB;
                    if (distab != null)
                    {
                        // Found matching raster?
                        if (configRaster.ProjectRaster.Name == rasterName)
                        {
                            matchCount++;

                            // Any different DISTAB settings in this configuration?
                            if (distab.Length != distabLength
                             || distab.OutputLength != distabOutputLength)
                            {
                                retValue = false;
                            }
                        }
                    }
                }
            }

            // Did every Configuration contain the raster?
            if (matchCount != m_pProject.Configurations.Count)
            {
                // Comparing the match count with the configuration count makes a raster absent
                // from any configuration count as different.
                retValue = false;
            }


            // Process results of raster checks
            if (retValue) 
            {
                // Recording the name lets SaveXmlFile skip later config rasters with this name and
                // never check the same name twice.
                rasterSettingsIdentically.Add(rasterName); 
            }
            else
            {
                rasterSettingsDifferent.Add(rasterName);
            }

            return retValue;
        }



        /// <summary>
        /// The document is built in memory and written to m_strFilePath by the single Save call at
        /// the end, replacing an existing file. An exception before that point leaves the target
        /// file untouched.
        /// </summary>
        private void SaveXmlFile()
        {
            // Load the root node
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ROOT_NODE_XML);
            XmlNode rootNode = doc.SelectSingleNode(ROOT_NODE_NAME);

            // Write calibration handles if enabled or configured in the project
            bool writeCalibrationHandles = (m_radioButtonCalibrationHandlesSelection == ProjectConfigFileRadioButtonsSelection.UseAutomaticConfiguration)
                                         || ((m_pProject.ProjectData.CalibrationHandles != null) && (m_pProject.ProjectData.CalibrationHandles.Count > 0));
            // The section is written in automatic mode, and in manual mode only when the project
            // has handles. With manual mode and no handles the element is left out, so the
            // importer does not touch handles at all.
            if (writeCalibrationHandles)
            {
                XmlNode calibrationHandles = doc.CreateElement(CALIBRATIONHANDLES_NODE_NAME);
                rootNode.AppendChild(calibrationHandles);

                // Automatic mode
                if (m_radioButtonCalibrationHandlesSelection == ProjectConfigFileRadioButtonsSelection.UseAutomaticConfiguration)
                {
                    XmlNode automatic = doc.CreateElement(CALIBRATIONHANDLES_AUTOMATICCONFIGURATION_ELEMENT_NAME);
                    calibrationHandles.AppendChild(automatic);

                    // The importer treats the presence of this element as automatic mode. Manual
                    // mode therefore writes no such element, because the handle list is read only
                    // when it is absent.
                    automatic.InnerText = "true";
                }
                // Manual mode: config of calibration handles
                else
                {
                    // Addresses and size are written as plain decimal numbers through ToString.
                    foreach (ICalibrationHandle calibrationHandle in m_pProject.ProjectData.CalibrationHandles)
                    {
                        XmlNode calibrationHandleNode = doc.CreateElement(CALIBRATIONHANDLE_NODE_NAME);
                        calibrationHandles.AppendChild(calibrationHandleNode);

                        XmlNode nodeOA = doc.CreateElement(CALIBRATIONHANDLE_ORIGINALADDRESS_ELEMENT_NAME);
                        calibrationHandleNode.AppendChild(nodeOA);
                        nodeOA.InnerText = calibrationHandle.OriginalAddress.ToString();

                        XmlNode nodeEA = doc.CreateElement(CALIBRATIONHANDLE_EMULATIONADDRESS_ELEMENT_NAME);
                        calibrationHandleNode.AppendChild(nodeEA);
                        nodeEA.InnerText = calibrationHandle.EmulatedAddress.ToString();

                        XmlNode nodeSz = doc.CreateElement(CALIBRATIONHANDLE_SIZE_ELEMENT_NAME);
                        calibrationHandleNode.AppendChild(nodeSz);
                        nodeSz.InnerText = calibrationHandle.Size.ToString();
                    }
                }
            }

            // Handle DISTAB17 Fixed
            if (m_pProject.ProjectData.DistabConfiguration != null)
            {
                // The FixedDistab17 section is written only for version 17 with fixed usage.
                // Version 17 without fixed usage logs a warning below, and other versions write
                // nothing.
                bool isVersion17 = (m_pProject.ProjectData.DistabConfiguration.Version == 17);
                bool isFixedUsage = m_pProject.ProjectData.DistabConfiguration.FixedUsage;
                if (isVersion17 && isFixedUsage)
                {
                    // Write raster settings
                    rasterSettingsIdentically.Clear();
                    // Both lists are cleared so that decisions from an earlier export on this
                    // command object do not carry into this one.
                    rasterSettingsDifferent.Clear();

                    XmlNode DISTAB17_Fixed_Node = doc.CreateElement(FIXEDDISTAB17_NODE_NAME);
                    rootNode.AppendChild(DISTAB17_Fixed_Node);

                    XmlNode RastersNode = doc.CreateElement(RASTERS_NODE_NAME);
                    DISTAB17_Fixed_Node.AppendChild(RastersNode);


                    // The Rasters element is always created. In automatic mode it holds only the
                    // flag. In manual mode it holds one Raster element per written entry, and it
                    // is empty if no configuration has DISTAB rasters.
                    if (m_radioButtonFixedDistabSelection == ProjectConfigFileRadioButtonsSelection.UseAutomaticConfiguration)
                    {
                        // Automatic mode
                        XmlNode automatic = doc.CreateElement(RASTER_AUTOMATICCONFIGURATION_ELEMENT_NAME);
                        RastersNode.AppendChild(automatic);
                        automatic.InnerText = "true";
                    }
                    else
                    {
                        // Manual mode: Device for every raster writable
                        foreach (IConfiguration config in m_pProject.Configurations)
                        {
                            // Config rasters without DISTAB data are skipped, and so are names
                            // already written once as a shared default.
                            foreach (IConfigRaster configReaster in config.ConfigData.ConfigRasters.ConfigRaster)
                            {
                                IDISTAB distab = configReaster.AcquisitionControlData as IDISTAB;
                                if (distab != null)
                                {
                                    string rasterName = configReaster.ProjectRaster.Name;

                                    // Write device specific raster setting if not already written by global settings
                                    if (!rasterSettingsIdentically.Contains(rasterName))
                                    {
                                        // The configuration's device id is the default reference,
                                        // so on import this entry applies only to configurations
                                        // with that device id.
                                        string configDeviceId = config.ConfigData.DeviceId.ToString();

                                        // Keep global if all rasters are identically on project level
                                        if (!rasterSettingsDifferent.Contains(rasterName))
                                        {
                                            // Each name is checked at most once, because the check
                                            // adds it to one of the lists. Example: configurations
                                            // A (device 1) and B (device 2) both hold raster R
                                            // with 10 and 20. A writes one R entry with reference
                                            // -1, and B's R is skipped. If B holds 12 instead, A
                                            // writes reference 1 and B writes reference 2.
                                            if (RasterSettingsOnAllProjectsIdentically(rasterName, distab.Length, distab.OutputLength))
                                            {
                                                // Default device reference
                                                configDeviceId = "-1";  
                                            }
                                        }

                                        // Each entry becomes its own Raster element with a single
                                        // DeviceConfiguration, so one raster name can appear
                                        // several times, once per device.
                                        XmlNode raster = doc.CreateElement(RASTER_NODE_NAME);
                                        RastersNode.AppendChild(raster);

                                        XmlNode rasterName2 = doc.CreateElement(RASTER_NAME_ELEMENT_NAME);
                                        raster.AppendChild(rasterName2);
                                        rasterName2.InnerText = configReaster.ProjectRaster.Name;

                                        XmlNode deviceConfiguration = doc.CreateElement(RASTER_DEVICECONFIGURATION_NODE_NAME);
                                        raster.AppendChild(deviceConfiguration);

                                        XmlNode deviceReference = doc.CreateElement(RASTER_DEVICEREFERENCE_ELEMENT_NAME);
                                        deviceConfiguration.AppendChild(deviceReference);
                                        deviceReference.InnerText = configDeviceId;

                                        XmlNode numberOfVariables = doc.CreateElement(RASTER_NUMBVEROFVARIABLESE_ELEMENT_NAME);
                                        deviceConfiguration.AppendChild(numberOfVariables);
                                        numberOfVariables.InnerText = distab.Length.ToString();

                                        XmlNode outputTableSizen = doc.CreateElement(RASTER_OUTPUTTABELSIZE_ELEMENT_NAME);
                                        deviceConfiguration.AppendChild(outputTableSizen);
                                        outputTableSizen.InnerText = distab.OutputLength.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                else if (isVersion17 && !isFixedUsage)
                {
                    // The file is still saved in this case, only without a FixedDistab17 section.
                    ServiceProxy.Logging.AddResourceEntry("Text.GenerateProjectConfigFile.DistabFixedModeNotSet", ASC.Logging.LoggingLevel.Warning);
                }
            }

            // Save config file
            doc.Save(m_strFilePath);
        }

        /// <summary>
        /// Gets or sets the path of the file.
        /// </summary>
        public string FilePath
        {
            get 
            { 
                return m_strFilePath; 
            }
            set 
            { 
                m_strFilePath = value; 
            }
        }

        /// <summary>
        /// Gets or sets the project the file path is assigned to.
        /// </summary>
        public IProject Project
        {
            get 
            { 
                return m_pProject; 
            }
            set 
            { 
                m_pProject = value; 
            }
        }

        /// <summary>
        /// Gets or sets the project's calibration handles radio button selection.
        /// </summary>
        public int RadioButtonCalibrationHandlesSelection
        {
            get 
            { 
                return (int)m_radioButtonCalibrationHandlesSelection; 
            }
            set 
            {
                m_radioButtonCalibrationHandlesSelection = (ProjectConfigFileRadioButtonsSelection)value; 
            }
        }

        /// <summary>
        /// Gets or sets the project's fixed distab17 radio button selection.
        /// </summary>
        public int RadioButtonFixedDistabSelection
        {
            get 
            { 
                return (int)m_radioButtonFixedDistabSelection; 
            }
            set 
            { 
                m_radioButtonFixedDistabSelection = (ProjectConfigFileRadioButtonsSelection)value;
            }
        }

        /// <summary>
        /// Starts the export process of the project configuration XML configuration file.
        /// </summary>
        public void Run()
        {
            try
            {
                // Check project and file path
                if (    m_pProject       != null
                    && !string.IsNullOrEmpty(m_strFilePath))
                {
                    // Nothing is written when the project is null or the path is empty.
                    SaveXmlFile();
                }
            }
            catch (Exception ex)
            {
                // Errors from building or saving are logged here and not rethrown, so the caller
                // sees no failure.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
