
/*
 * Root of the model loaded from a model XML file. Open reads the file, records its path, hands the
 * root element to Load, and then collects the supported microcontroller names. Load dispatches
 * each top-level child by name to a property or to a freshly built sub-object, so unknown sections
 * are ignored and a repeated section replaces the earlier one. Two ordering rules apply. The
 * ETK-family element must come before MonitoringVariables, because monitoring is loaded against
 * the identification read so far. A ConfigFeatureHandling section must be present for the
 * collection step that follows Load.
 */
using FunctionLibrary;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class ModelData : IModelData
    {
        #region Fields

        private string modelNameField;

        private IXetkIdentification xetk;

        private ByteOrder byteOrderField;

        private VisualParameters visualParameters;

        private IMemoryHandling memoryHandling;

        private IConfigFeatureHandling configFeatureHandling;

        private IFlashProgramming flashProgramming;

        private A2LExport a2lExport;

        XetkMonitoringHandling xetkMonitoring;

        /// <summary>
        /// List of supported freeze modes
        /// </summary>
        private DataFreezeModel dataFreezeModel;
        private readonly RasterCheck _rasterCheck;

        /// <summary>
        /// Default trace mapping algorithm defined in ModelData.xml.
        /// </summary>
        TraceMappingAlgorithm traceMappingAlgorithm;

        /// <summary>
        /// Default generation of xcp events defined in ModelData.xml.
        /// </summary>
        XcpEventGeneration _xcpEventGenerationMethod;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The monitoring and raster check objects are created here, so they are never null. The
        /// other sections stay null until their element is read.
        /// </summary>
        public ModelData()
        {
            xetkMonitoring = new XetkMonitoringHandling();
            _rasterCheck = new RasterCheck();

        }

        #endregion

        #region Properties

        public string ModelName
        {
            get
            {
                return this.modelNameField;
            }
            set
            {
                this.modelNameField = value;
            }
        }

        /// <remarks/>
        public IXetkIdentification XETK
        {
            get
            {
                return this.xetk;
            }
            set
            {
                this.xetk = value;
            }
        }

        /// <remarks/>
        public ByteOrder ByteOrder
        {
            get
            {
                return this.byteOrderField;
            }
            set
            {
                this.byteOrderField = value;
            }
        }

        /// <remarks/>
        public TraceMappingAlgorithm TraceMappingAlgorithm
        {
            get
            {
                return this.traceMappingAlgorithm;
            }
            set
            {
                this.traceMappingAlgorithm = value;
            }
        }

        /// <remarks/>
        public XcpEventGeneration XcpEventGenerationMethod
        {
            get
            {
                return this._xcpEventGenerationMethod;
            }
            set
            {
                this._xcpEventGenerationMethod = value;
            }
        }

        /// <remarks/>
        public IVisualParameters VisualParameters
        {
            get
            {
                return this.visualParameters;
            }
        }

        /// <remarks/>
        public IMemoryHandling MemoryHandling
        {
            get
            {
                return this.memoryHandling;
            }
            set
            {
                this.memoryHandling = value;
            }
        }

        /// <remarks/>
        public IConfigFeatureHandling ConfigFeatureHandling
        {
            get
            {
                return this.configFeatureHandling;
            }
            set
            {
                this.configFeatureHandling = value;
            }
        }

        /// <remarks/>
        public IFlashProgramming FlashProgramming
        {
            get
            {
                return this.flashProgramming;
            }
            set
            {
                this.flashProgramming = value;
            }
        }

        /// <remarks/>
        public IA2LExport A2LExport
        {
            get
            {
                return this.a2lExport;
            }
        }

        public IXetkMonitoringHandling XetkMonitoring
        {
            get
            {
                return xetkMonitoring;
            }
            set
            {
                // The setter casts to XetkMonitoringHandling, so any other IXetkMonitoringHandling
                // implementation throws InvalidCastException.
                xetkMonitoring = (XetkMonitoringHandling)value;
            }
        }

        public IDataFreezeModel DataFreeze
        {
            get
            {
                return dataFreezeModel;
            }
        }

        public IRasterCheck RasterCheck 
        {
             get { return _rasterCheck; }
        }

        /// <summary>
        /// Filled only by CollectSupportedMicroControllers, which runs at the end of Open. Calling
        /// Load on its own leaves this list as it was.
        /// </summary>
        private readonly List<string> _supportedMicroControllers = new List<string>();

		public uint GroupId { get; set; }

		/// <summary>
		/// Path of the model file that Open loaded.
		/// </summary>
		public string TemplatePath { get; set; }

		/// <summary>
		/// Returns a new array on each read, so callers cannot change the stored list through it.
		/// </summary>
		public String[] SupportedMicroControllers
        {
            get
            {
                return _supportedMicroControllers.ToArray();
            }
        }

		/// <summary>
		/// Uses the default string equality of List.Contains, which is ordinal and case-sensitive.
		/// </summary>
		public bool SupportsMicroController(String controller)
		{
			return _supportedMicroControllers.Contains(controller);
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Opens the XCT model file
		/// </summary>
		/// <param name="strFilePath">XCT model file path</param>
		public void Open(string strFilePath)
		{
			// If the file is missing or is not well-formed XML, XmlDocument.Load throws before
			// TemplatePath or any section is changed.
			var doc = new XmlDocument();
			doc.Load(strFilePath);
			TemplatePath = strFilePath;

			//load ModelData.xml
			Load(doc.DocumentElement);

            //Collect supported micro controllers
            CollectSupportedMicroControllers();
        }

        private void CollectSupportedMicroControllers()
        {
            // Cleared first so that opening a second file does not keep names from the first.
            _supportedMicroControllers.Clear();

            // configFeatureHandling is dereferenced directly, so a ConfigFeatureHandling section
            // must have been loaded. If there is no MCU feature, the list stays empty.
            IConfigFeature mcuFeature = configFeatureHandling.GetMcuFeature();
            if (mcuFeature == null)
                return;

			// The names are the state names of the MCU feature, in the order that feature returns
			// them.
			foreach (var state in mcuFeature.States)
				_supportedMicroControllers.Add(state.Name);
		}

		public void Load(XmlElement pModelElement)
		{
			string name = string.Empty;

			foreach (XmlNode node in pModelElement.ChildNodes)
			{
				name = node.Name;

				switch (name)
				{
					case "ModelName":
						this.ModelName = node.InnerText;
						break;
					case "ETK":
					case "XETK":
					case "FETK":
					case "XETKM":
					case "FETKM":
					case "METK":
						// All six device element names share one identification type, and the tag
						// name is passed along with the element.
						xetk = new XetkIdentification();
						xetk.Load(name, (XmlElement)node);
						break;
					case "ByteOrder":
						this.ByteOrder = (ByteOrder)Enum.Parse(typeof(ByteOrder), node.InnerText);
						break;
					case "PriorityMapping":
					   	// Only element children named TraceRaster are read. If there are several,
					   	// the last one wins, and if there are none the previous algorithm is kept.
					   	foreach (XmlNode priorityMappingNode in node.ChildNodes)
		        		{
							if (priorityMappingNode.NodeType == XmlNodeType.Element)
							{
								if (((System.Xml.XmlElement)priorityMappingNode).Name == "TraceRaster")
								{
									this.traceMappingAlgorithm = (TraceMappingAlgorithm)Enum.Parse(typeof(TraceMappingAlgorithm), ((System.Xml.XmlElement)priorityMappingNode).InnerText);
								}
							}
						}

						break;
					case "XcpEventGeneration":
						// GenerationMethod is required here. Without it, generationMethodNode is
						// null and reading InnerText throws.
						XmlNode generationMethodNode = node.SelectSingleNode("GenerationMethod");
						_xcpEventGenerationMethod = (XcpEventGeneration)Enum.Parse(typeof(XcpEventGeneration), generationMethodNode.InnerText);
						break;
					case "MonitoringVariables":
						// Uses whatever xetk holds at this point, which is null if no ETK-family
						// element came before this one.
						xetkMonitoring.Load((XmlElement)node, xetk);
						break;
					case "VisualParameters":
						visualParameters = new VisualParameters();
						visualParameters.Load((XmlElement)node);
						break;
					case "MemoryHandling":
                        /// loaded seperated
                        if (memoryHandling == null) 
						{
							memoryHandling = new MemoryHandling();
                        }
                        // An instance set earlier through the MemoryHandling property is reused
                        // and loaded into rather than replaced, unlike the other sections.
                        memoryHandling.Load((XmlElement)node);
                        break;
					case "ConfigFeatureHandling":
						configFeatureHandling = new ConfigFeatureHandling();
						configFeatureHandling.Load((XmlElement)node);
						break;
					case "FlashProgramming":
						flashProgramming = new FlashProgramming();
						flashProgramming.Load((XmlElement)node);
						break;
					case "A2LExport":
						a2lExport = new A2LExport();
						a2lExport.Load((XmlElement)node);
						break;
					case "DataFreeze":
						dataFreezeModel = new DataFreezeModel();
						dataFreezeModel.Load((XmlElement)node);
						break;
                    case "RasterCheck":
                        // RasterCheck.Load resolves a file path from this node and reads that
                        // separate file, so a missing or unreadable file fails the whole model
                        // load.
                        _rasterCheck.Load(node);
                        break;
				}
			}
		}

		#endregion Methods
	}
}
