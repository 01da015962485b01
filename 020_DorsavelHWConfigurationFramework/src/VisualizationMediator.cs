using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.ComponentModel;

using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// This class realizes mediation between Visualization object and the string representation of a Visualization, i.e. XML.
    /// Prepared Visualization xml string could be imported. Manually created visualization fragments could be exported and
    /// explicitly saved. Visualization fragments could be loaded one by another and merged.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class VisualizationMediator : IVisualizationMediator
    {
        #region Fields

        /// <summary>
        /// Field that keeps track of errors that appeared during export of <see cref="Visualization"/> (via <see cref="WriteToString"/>), import
        /// of <see cref="Visualization"/> (via <see cref="LoadFromString"/>), checking of <see cref="Visualization"/> against schema (via <see cref="CheckAgainstSchema(string)"/>
        /// and <see cref="CheckAgainstSchema()"/>), or merging of <see cref="Visualization"/> objects (via <see cref="Merge"/>). This error message
        /// can then be retrieved via property <see cref="LastErrorMessage"/>.
        /// </summary>
        private string _lastErrorMessage;
        /// <summary>
        /// Holds the visualization data.
        /// </summary>
        private Visualization _visualization;

        #endregion
        #region Properties

        /// <summary>
        /// Returns the <see cref="_lastErrorMessage"/> that keeps track of errors that appeared during export of <see cref="Visualization"/> (via <see cref="WriteToString"/>), import
        /// of <see cref="Visualization"/> (via <see cref="LoadFromString"/>), checking of <see cref="Visualization"/> against schema (via <see cref="CheckAgainstSchema(string)"/>
        /// and <see cref="CheckAgainstSchema()"/>), or merging of <see cref="Visualization"/> objects (via <see cref="Merge"/>).
        /// </summary>
        public string LastErrorMessage
        {
            get
            {
                return _lastErrorMessage;
            }
        }

        /// <summary>
        /// Gets or sets the visualization.
        /// </summary>
        /// <value>The visualization.</value>
        public Visualization Visualization
        {
            get
            {
                return _visualization;
            }
            set
            {
                // Rejecting null keeps _visualization non-null, which the loops in this class rely
                // on.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Detach from the old tree first, so edits on objects no longer held here stop
                // setting Modified flags.
                UnsubscribeToPropertyChangedEvents();
                _visualization = value;
                // A null group array is replaced by an empty one, so DisplayGroup is never null
                // while held here.
                if (_visualization.DisplayGroup == null)
                {
                    _visualization.DisplayGroup = new DisplayGroup[0];
                }
                SubscribeToPropertyChangedEvents();
            }
        }

        /// <summary>
        /// Returns true if any control element in the visualization has property Modified set to true.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if visualization is modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisualizationModified
        {
            get 
            {
                // Only control elements count. A parameter group flagged Modified but holding no
                // controls does not make this return true.
                foreach (DisplayGroup dg in _visualization.DisplayGroup)
                {
                    if (dg.ParameterGroup != null)
                    {
                        foreach (ParameterGroup pg in dg.ParameterGroup)
                        {
                            if (pg.Items != null)
                            {
                                foreach (ControlElement elem in pg.Items)
                                {
                                    if (elem.Modified)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// This is the manifest name of the embedded schema. It follows the namespace and folder of
        /// Visualization.xsd, so moving or renaming that file breaks every validation.
        /// </summary>
        private string SchemaResouceName
        {
            get { return "Dorsavel.HWConfiguration.Framework.Visualization.Visualization.xsd"; }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public VisualizationMediator()
        {
            _visualization = new Visualization();
            _visualization.DisplayGroup = new DisplayGroup[0];
        }

        /// <summary>
        /// Overloaded constructor that allows to preset the internal visualization object by passing a valid
        /// xml visualization as string.
        /// </summary>
        /// <param name="xmlVisualization">Xml visualization string.</param>
        public VisualizationMediator(string xmlVisualization)
        {
            // An invalid string leaves _visualization null. It is then replaced by an empty
            // visualization, and LastErrorMessage holds the reason.
            LoadFromString(xmlVisualization);
            if (_visualization == null)
            {
                _visualization = new Visualization();
                _visualization.DisplayGroup = new DisplayGroup[0];
            }
        }

        #endregion
        #region Public methods
        /// <summary>
        /// Merges the given visualization with the existing visualization.
        /// </summary>
        /// <param name="visualizationXml">Xml representation of new visualization</param>
        /// <returns>True if merge was successful, false otherwise.</returns>
        public bool Merge(string visualizationXml)
        {
            bool success = false;
            // Cleared up front, so a successful merge leaves LastErrorMessage empty.
            _lastErrorMessage = "";
            // Loading into a separate mediator leaves this visualization untouched when the input
            // fails to load or validate.
            VisualizationMediator vm = new VisualizationMediator();
            if (vm.LoadFromString(visualizationXml))
            {
                // This validates the re-serialized form of the loaded data, on top of the check
                // LoadFromString already made on the raw text.
                if (vm.CheckAgainstSchema())
                {
                    DisplayGroup[] displayGroup = Visualization.DisplayGroup;
                    DisplayGroup[] newDisplayGroup = vm.Visualization.DisplayGroup;
                    // Existing groups keep their positions and new ones are appended. For example,
                    // 2 existing and 3 new give 5 groups, with the new ones at indexes 2 to 4.
                    DisplayGroup[] mergedDisplayGroup = new DisplayGroup[displayGroup.Length + newDisplayGroup.Length];
                    displayGroup.CopyTo(mergedDisplayGroup, 0);
                    int mergeOffset = displayGroup.Length;

                    for (int i = 0; i < newDisplayGroup.Length; i++)
					{
                        DisplayGroup dg = newDisplayGroup[i];
                        // Group objects are taken over by reference from the temporary mediator,
                        // not copied.
                        mergedDisplayGroup[i + mergeOffset] = dg;
                        foreach (ParameterGroup pg in dg.ParameterGroup)
                        {
                            // The flags are set after loading because LoadFromString clears them.
                            // This way merged content counts as unsaved.
                            pg.Modified = true;
                            if (pg.Items != null)
                            {
                                foreach (ControlElement elem in pg.Items)
                                {
                                    elem.Modified = true;
                                }
                            }
                        }
					}

                    Visualization.DisplayGroup = mergedDisplayGroup;
                    success = true;
                }
            }
            else
            {
                _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.CouldNotLoad, new Object[] { "visualizationXml" });
            }
            return success;
        }

        /// <summary>
        /// Creates and adds a new display group to the visualization with the given name.
        /// </summary>
        /// <param name="displayGroupName">Desired name of the new display group.</param>
        /// <returns>The new display group on success, null otherwise.</returns>
        public DisplayGroup CreateDisplayGroup(string displayGroupName)
        {
            // There is no check for an existing group of the same name; duplicates are appended.
            DisplayGroup newDisplayGroup = new DisplayGroup();
            newDisplayGroup.Name = displayGroupName;
            if (!AddDisplayGroupToVisualization(newDisplayGroup))
            {
                newDisplayGroup = null;
            }
            return newDisplayGroup;
        }

        /// <summary>
        /// Creates and adds a new parameter group to a given display group with the given name.
        /// </summary>
        /// <param name="parameterGroupName">Desired name of the new parameter group.</param>
        /// <param name="displayGroup">The display group to add the parameter group to.</param>
        /// <returns>The new parameter group on success, null otherwise.</returns>
        public ParameterGroup CreateParameterGroup(string parameterGroupName, DisplayGroup displayGroup)
        {
            ParameterGroup newParameterGroup = new ParameterGroup();
            newParameterGroup.Name = parameterGroupName;

            if (!AddParameterGroupToVisualization(displayGroup, newParameterGroup))
            {
                newParameterGroup = null;
            }
            return newParameterGroup;
        }

        #region Adding of Control elements
        /// <summary>
        /// Adds a new input control to the given parameter group with the given properties.
        /// </summary>
        /// <param name="parameterGroup">The parameter group to add thew new control is to be added to.</param>
        /// <param name="label">The label of the new control.</param>
        /// <param name="message">The message of the new control.</param>
        /// <param name="xPath">The XPath of the new control.</param>
        /// <param name="readOnly">Read-only state of the new input control.</param>
        /// <param name="visible">Visibility of the new input control.</param>
        /// <param name="required">Whether the new input control is required or not.</param>
        /// <param name="dataType">The datatype of the new input control.</param>
        /// <returns>The added Input control.</returns>
        public Input AddInput(ParameterGroup parameterGroup, string label, string message, string xPath, bool readOnly, bool visible, bool required, InputDataType dataType)
        {
            Input newInput = new Input();
            newInput.Label = label;
            newInput.Message = message;
            newInput.ReadOnly = readOnly;
            newInput.DataModelRef = xPath;
            newInput.Visible = visible;
            newInput.Required = required;
            newInput.DataType = dataType;
            AddElementToParameterGroup(newInput, parameterGroup);
            return newInput;
        }

        /// <summary>
        /// Adds a new input control to the given parameter group with the given properties.
        /// </summary>
        /// <param name="parameterGroup">The parameter group to add thew new control is to be added to.</param>
        /// <param name="label">The label of the new control.</param>
        /// <param name="message">The message of the new control.</param>
        /// <param name="xPath">The XPath of the new control.</param>
        /// <param name="readOnly">Read-only state of the new input control.</param>
        /// <param name="visible">Visibility of the new input control.</param>
        /// <param name="required">Whether the new input control is required or not.</param>
        /// <param name="allowedCharactersRegExp">The regular expression of allowed characters.</param>
        /// <returns>The added Input control.</returns>
        public Input AddInput(ParameterGroup parameterGroup, string label, string message, string xPath, bool readOnly, bool visible, bool required, string allowedCharactersRegExp)
        {
            Input newInput = new Input();
            newInput.Label = label;
            newInput.Message = message;
            newInput.ReadOnly = readOnly;
            newInput.DataModelRef = xPath;
            newInput.Visible = visible;
            newInput.Required = required;
            newInput.AllowedCharactersRegExp = allowedCharactersRegExp;
            AddElementToParameterGroup(newInput, parameterGroup);
            return newInput;
        }

        /// <summary>
        /// Adds a new range control to the given parameter group with the given properties.
        /// </summary>
        /// <param name="parameterGroup">The parameter group to add thew new control is to be added to.</param>
        /// <param name="label">The label of the new control.</param>
        /// <param name="message">The message of the new control.</param>
        /// <param name="xPath">The XPath of the new control.</param>
        /// <param name="readOnly">Read-only state of the new range control.</param>
        /// <param name="visible">Visibility of the new range control.</param>
        /// <param name="start">Start of the range.</param>
        /// <param name="end">End of the range.</param>
        /// <param name="step">Step of the range.</param>
        /// <returns>The added Range control.</returns>
        public Range AddRange(ParameterGroup parameterGroup, string label, string message, bool readOnly, string xPath, bool visible, int start, int end, int step)
        {
            Range newRange = new Range();
            newRange.Label = label;
            newRange.Message = message;
            newRange.ReadOnly = readOnly;
            newRange.DataModelRef = xPath;
            newRange.Visible = visible;
            newRange.Start = start;
            newRange.End = end;
            newRange.Step = step;
            AddElementToParameterGroup(newRange, parameterGroup);
            return newRange;
        }

        /// <summary>
        /// Adds a new select control to the given parameter group with the given properties.
        /// </summary>
        /// <param name="parameterGroup">The parameter group to add thew new control is to be added to.</param>
        /// <param name="label">The label of the new control.</param>
        /// <param name="message">The message of the new control.</param>
        /// <param name="xPath">The XPath of the new control.</param>
        /// <param name="readOnly">Read-only state of the new select control.</param>
        /// <param name="visible">Visibility of the new select control.</param>
        /// <param name="appearance">Appearance of the select control. Needed for RB or LB appearance.</param>
        /// <returns>The added Select control.</returns>
        public Select AddSelect(ParameterGroup parameterGroup, string label, string message, string xPath, bool readOnly, bool visible, Appearance appearance)
        {
            Select newSelect = new Select();
            newSelect.Label = label;
            newSelect.Message = message;
            newSelect.DataModelRef = xPath;
            newSelect.ReadOnly = readOnly;
            newSelect.Visible = visible;
            newSelect.Appearance = appearance;
            // This starts as an empty array because AddSelectItem copies from select.Item and
            // needs it to be non-null.
            newSelect.Item = new Item[0];
            AddElementToParameterGroup(newSelect, parameterGroup);
            return newSelect;
        }

        /// <summary>
        /// Adds an item to a <see cref="Select"/> control.
        /// </summary>
        /// <param name="select">The select control to add the item to.</param>
        /// <param name="value">The value the item represents</param>
        /// <param name="displayLabel">The display value of the item.</param>
        /// <returns>The added <see cref="Item"/> object.</returns>
        public Item AddSelectItem(Select select, string value, string displayLabel)
        {
            if (select == null)
            {
                throw new ArgumentNullException("select");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (value.Length == 0)
            {
                throw new ArgumentException(OHIConfigFramework.ErrorParameterEmptyString, "value");
            }
            if (displayLabel == null)
            {
                throw new ArgumentNullException("displayLabel");
            }
            if (displayLabel.Length == 0)
            {
                throw new ArgumentException(OHIConfigFramework.ErrorParameterEmptyString, "displayLabel");
            }

            Item item = new Item();
            item.Value = value;
            item.Label = displayLabel;

            // The array grows by copying into one a slot larger, so adding n items one at a time
            // costs O(n²) element copies in total.
            Item[] newList = new Item[select.Item.Length + 1];
            select.Item.CopyTo(newList, 0);
            newList[select.Item.Length] = item;
            select.Item = newList;
            // Only the select control is flagged, not its parameter group.
            SetControlModified(select);
            return item;
        }

        /// <summary>
        /// Sets the new list of items for a select control.
        /// </summary>
        /// <param name="select">The select control</param>
        /// <param name="newItemList">The new item list.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool SetSelectItems(Select select, Item[] newItemList)
        {
            if (select == null)
            {
                throw new ArgumentNullException("select");
            }
            if (newItemList == null)
            {
                throw new ArgumentNullException("newItemList");
            }
            // The caller's array is stored as is, not copied, so later changes to it show up in
            // the control.
            select.Item = newItemList;
            SetControlModified(select);
            return true;
        }
        #endregion
        #region Adding of display groups, parameter groups, and control elements
        /// <summary>
        /// Adds a new display group to the visualization object.
        /// </summary>
        /// <param name="newDisplayGroup">The new display group.</param>
        /// <returns>True if the display group could be added and false otherwise.</returns>
        public bool AddDisplayGroupToVisualization(DisplayGroup newDisplayGroup)
        {
            if (newDisplayGroup == null)
            {
                throw new ArgumentNullException("newDisplayGroup");
            }
            if (newDisplayGroup.ParameterGroup == null)
            {
                // Normalizing here lets SetDisplayGroupModified and the other loops iterate
                // without null checks.
                newDisplayGroup.ParameterGroup = new ParameterGroup[0];
            }
            // The whole group array is copied into one a slot larger, keeping the existing order.
            DisplayGroup[] newDGList = new DisplayGroup[this._visualization.DisplayGroup.Length + 1];
            this._visualization.DisplayGroup.CopyTo(newDGList, 0);
            newDGList[this._visualization.DisplayGroup.Length] = newDisplayGroup;
            this._visualization.DisplayGroup = newDGList;

            // This flags only the group's existing parameter groups. A new empty group therefore
            // carries no flag and does not count as modified.
            SetDisplayGroupModified(newDisplayGroup);
            // Subscribing lets later property changes on this group or its controls set Modified
            // flags.
            SubscribeToPropertyChangedEvents(newDisplayGroup);

            return true;
        }

        /// <summary>
        /// Adds a new parameter group to one of the visualization's display groups.
        /// </summary>
        /// <param name="displayGroup">The display group that the new parameter group is to be added to.</param>
        /// <param name="newParameterGroup">The new parameter group.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool AddParameterGroupToVisualization(DisplayGroup displayGroup, ParameterGroup newParameterGroup)
        {
            if (newParameterGroup == null)
            {
                throw new ArgumentNullException("newParameterGroup");
            }
            if (displayGroup == null)
            {
                throw new ArgumentNullException("displayGroup");
            }
            if (displayGroup.ParameterGroup == null)
            {
                displayGroup.ParameterGroup = new ParameterGroup[0];
            }
            ParameterGroup[] newPGList = new ParameterGroup[displayGroup.ParameterGroup.Length + 1];
            displayGroup.ParameterGroup.CopyTo(newPGList, 0);
            newPGList[displayGroup.ParameterGroup.Length] = newParameterGroup;
            displayGroup.ParameterGroup = newPGList;
            // This flags every parameter group of the display group, including existing siblings,
            // not just the new one.
            SetDisplayGroupModified(displayGroup);
            return true;
        }

        /// <summary>
        /// Adds an control element that represents one or more configuration values to a parameter group.
        /// </summary>
        /// <param name="controlElement">The control element to add.</param>
        /// <param name="parameterGroup">The parameter group to be extended.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool AddElementToParameterGroup(ControlElement controlElement, ParameterGroup parameterGroup)
        {
            if (controlElement == null)
            {
                throw new ArgumentNullException("controlElement");
            }
            if (parameterGroup == null)
            {
                throw new ArgumentNullException("parameterGroup");
            }
            if (parameterGroup.Items == null)
            {
                parameterGroup.Items = new ControlElement[0];
            }
            ControlElement[] newList = new ControlElement[parameterGroup.Items.Length + 1];
            parameterGroup.Items.CopyTo(newList, 0);
            // Appended last, so controls keep their insertion order.
            newList[newList.Length - 1] = controlElement;
            parameterGroup.Items = newList;
            SetControlModified(controlElement);
            SetParameterGroupModified(parameterGroup);
            // The parameter group is not checked to belong to this visualization; the control is
            // subscribed either way.
            SubscribeToPropertyChangedEvents(controlElement);
            return true;
        }

        #endregion
        #region WriteToString/LoadFromString
        /// <summary>
        /// Serializes the visualization to a string
        /// </summary>
        /// <returns>A xml representation of the visualization.</returns>
        public string WriteToString()
        {
            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb, new CultureInfo(""))) // just to avoid a compiler warning - use the CultureInfo class for formatting issues
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Visualization));
                xmlSerializer.Serialize(writer, _visualization);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Loads a visualization from a string and sets it as actually visualization in this object.
        /// The string is validated against the visualization schema before it is loaded.
        /// </summary>
        /// <param name="visualizationXml">Xml representation of visualization.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool LoadFromString(string visualizationXml)
        {
            bool success = false;
            Visualization visualization = null;
            try
            {
                // Validation comes before deserialization, so an invalid string never replaces the
                // current visualization.
                if (XmlSupport.IsXmlStringValid(visualizationXml, this.SchemaResouceName))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Visualization));

                    using (TextReader reader = new StringReader(visualizationXml))
                    {
                        visualization = xmlSerializer.Deserialize(reader) as Visualization;
                    }
                }
                else
                {
                    _lastErrorMessage = XmlSupport.LastErrorMessage;
                }

            }
            catch (Exception e)
            {
                // Any exception from validation or deserialization becomes a false result, and the
                // current visualization stays in place.
                Base.Shared.Logger.LogException(e, "Exception when trying to load Visualization from XML string");
                _lastErrorMessage = e.Message;
            }

            if (visualization != null)
            {
                if (visualization.DisplayGroup == null)
                {
                    visualization.DisplayGroup = new DisplayGroup[0];
                }
                // The setter moves event subscriptions to the new tree. Resetting afterwards makes
                // a fresh load count as unmodified.
                this.Visualization = visualization;
                this.ResetTrackedChanges();
                success = true;
            }
            return success;
        }

        #endregion
        /// <summary>
        /// Checks the visualization data against its schema.
        /// </summary>
        /// <returns>True if visualization is valid according to its schema, false otherwise.</returns>
        public bool CheckAgainstSchema()
        {
            // The current in-memory state is serialized first, so unsaved edits are included in
            // the check.
            String version = this.WriteToString();
            if (version == null)
            {
                // return false if the xml is broken in a way that we can't even parse it
                return false;
            }
            return CheckAgainstSchema(version);
        }

        /// <summary>
        /// Checks the visualization data against its schema.
        /// </summary>
        /// <param name="visualizationXml">The visualization xml that needs to be checked.</param>
        /// <returns>True if visualization is valid according to its schema, false otherwise.</returns>
        public bool CheckAgainstSchema(string visualizationXml)
        {
            bool result = XmlSupport.IsXmlStringValid(visualizationXml, SchemaResouceName);
            if (!result)
            {
                _lastErrorMessage = XmlSupport.LastErrorMessage;
            }
            return result;
        }

        /// <summary>
        /// Sets the Modified properties of all parameter groups and control elements to a value of "false".
        /// </summary>
        public bool ResetTrackedChanges()
        {
            if (_visualization == null)
            {
                return false;
            }

            bool result = true;
            // Only Modified is cleared; ModifiedSpecified is left as it is.
            foreach (DisplayGroup displayGroup in _visualization.DisplayGroup)
            {
                foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                {
                    // The property-changed handlers ignore "Modified", so clearing flags here does
                    // not mark anything again.
                    parameterGroup.Modified = false;
                    if (parameterGroup.Items != null)
                    {
                        foreach (ControlElement control in parameterGroup.Items)
                        {
                            control.Modified = false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Search all parameter groups for the parameter group of the given name and returns the first one found.
        /// </summary>
        /// <param name="parameterGroupName">Name of parameter group.</param>
        /// <returns>The first Parameter group matching the given name.</returns>
        public ParameterGroup GetParameterGroupByName(string parameterGroupName)
        {
            if (parameterGroupName == null)
            {
                throw new ArgumentNullException("parameterGroupName");
            }
            if (_visualization == null)
            {
                return null;
            }
            if (_visualization.DisplayGroup == null)
            {
                return null;
            }

            ParameterGroup pgToReturn = null;
            foreach (DisplayGroup displayGroup in _visualization.DisplayGroup)
            {
                if (displayGroup.ParameterGroup != null)
                {
                    foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                    {
                        // CompareTo uses a culture-sensitive comparison, not an ordinal one.
                        if (parameterGroup.Name.CompareTo(parameterGroupName) == 0)
                        {
                            pgToReturn = parameterGroup;
                            break;
                        }
                    }
                }
            }
            return pgToReturn;
        }

        /// <summary>
        /// Search all control elements for the control of the given name and returns the first one found.
        /// </summary>
        /// <param name="controlName">Name of control.</param>
        /// <returns>The first control matching the given name.</returns>
        public ControlElement GetControlByName(string controlName)
        {
            if (controlName == null)
            {
                throw new ArgumentNullException("controlName");
            }
            if (_visualization == null)
            {
                return null;
            }
            if (_visualization.DisplayGroup == null)
            {
                return null;
            }

            ControlElement elementToReturn = null;
            foreach (DisplayGroup displayGroup in _visualization.DisplayGroup)
            {
                if (displayGroup.ParameterGroup != null)
                {
                    foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                    {
                        if (parameterGroup.Items != null)
                        {
                            foreach (ControlElement control in parameterGroup.Items)
                            {
                                // CompareTo uses a culture-sensitive comparison, not an ordinal
                                // one.
                                if (control.Label.CompareTo(controlName) == 0)
                                {
                                    elementToReturn = control;
                                    break;
                                }
                            }
                            if (elementToReturn != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return elementToReturn;
        }

        /// <summary>
        /// Search all control elements for the control with the given data model reference (XPath) and returns the first one found.
        /// </summary>
        /// <param name="xPath">XPath of control.</param>
        /// <returns>The first control matching the given XPath.</returns>
        public ControlElement GetControlByDataModelRef(string xPath)
        {
            if (xPath == null)
            {
                throw new ArgumentNullException("xPath");
            }
            // An empty XPath is rejected here rather than searched for.
            if (xPath.Length == 0)
            {
                throw new ArgumentException("Parameter xPath is empty", "xPath");
            }
            if (_visualization == null)
            {
                return null;
            }
            if (_visualization.DisplayGroup == null)
            {
                return null;
            }

            ControlElement elementToReturn = null;
            foreach (DisplayGroup displayGroup in _visualization.DisplayGroup)
            {
                foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                {
                    if (parameterGroup.Items != null)
                    {
                        foreach (ControlElement control in parameterGroup.Items)
                        {
                            // CompareTo uses a culture-sensitive comparison, not an ordinal one.
                            if (control.DataModelRef.CompareTo(xPath) == 0)
                            {
                                elementToReturn = control;
                                break;
                            }
                        }
                        if (elementToReturn != null)
                        {
                            break;
                        }
                    }
                }
            }
            return elementToReturn;
        }
        #endregion
        #region Private methods

        private bool SubscribeToPropertyChangedEvents()
        {
            if (_visualization == null)
            {
                return false;
            }

            bool everythingOk = true;
            foreach (DisplayGroup displayGroup in _visualization.DisplayGroup)
            {
                everythingOk = SubscribeToPropertyChangedEvents(displayGroup) && everythingOk;
            }
            return everythingOk;
        }

        private bool SubscribeToPropertyChangedEvents(DisplayGroup displayGroup)
        {
            bool everythingOk = true;
            // Only display groups and controls are subscribed; parameter groups never raise change
            // tracking themselves.
            displayGroup.PropertyChanged += new PropertyChangedEventHandler(displayGroup_PropertyChanged);
            if (displayGroup.ParameterGroup != null)
            {
                foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                {
                    if (parameterGroup.Items != null)
                    {
                        foreach (ControlElement control in parameterGroup.Items)
                        {
                            everythingOk = SubscribeToPropertyChangedEvents(control) && everythingOk;
                        }
                    }
                }
            }
            return everythingOk;
        }

        private bool SubscribeToPropertyChangedEvents(ControlElement control)
        {
            control.PropertyChanged += new PropertyChangedEventHandler(control_PropertyChanged);
            return true;
        }

        private bool UnsubscribeToPropertyChangedEvents()
        {
            if (_visualization == null)
            {
                return false;
            }

            bool everythingOk = false;
            if (_visualization != null)
            {
                foreach (DisplayGroup displayGroup in _visualization.DisplayGroup)
                {
                    everythingOk = UnsubscribeToPropertyChangedEvents(displayGroup) && everythingOk;
                }
            }
            return everythingOk;
        }

        private bool UnsubscribeToPropertyChangedEvents(DisplayGroup displayGroup)
        {
            bool evrythingOk = true;
            displayGroup.PropertyChanged -= new PropertyChangedEventHandler(displayGroup_PropertyChanged);
            if (displayGroup.ParameterGroup != null)
            {
                foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                {
                    if (parameterGroup.Items != null)
                    {
                        foreach (ControlElement control in parameterGroup.Items)
                        {
                            evrythingOk = UnsubscribeToPropertyChangedEvents(control) && evrythingOk;
                        }
                    }
                }
            }
            return evrythingOk;
        }

        private bool UnsubscribeToPropertyChangedEvents(ControlElement control)
        {
            control.PropertyChanged -= new PropertyChangedEventHandler(control_PropertyChanged);
            return true;
        }

        private void control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ControlElement controlElement = sender as ControlElement;
            if (controlElement == null)
            {
                return;
            }
            // Changes to the tracking flags are ignored. SetControlModified sets both flags, and
            // reacting to them would count flag updates as edits.
            if (e.PropertyName.CompareTo("Modified") == 0)
            {
                return;
            }
            if (e.PropertyName.CompareTo("ModifiedSpecified") == 0)
            {
                return;
            }

            // Any other property change, such as Label or DataModelRef, flags the control.
            SetControlModified(controlElement);
        }

        private void displayGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DisplayGroup displayGroup = sender as DisplayGroup;
            if (displayGroup == null)
            {
                return;
            }
            if (e.PropertyName.CompareTo("Modified") == 0)
            {
                return;
            }
            if (e.PropertyName.CompareTo("ModifiedSpecified") == 0)
            {
                return;
            }
            // A change on a display group flags all of its parameter groups rather than the
            // display group itself.
            SetDisplayGroupModified(displayGroup);
        }

        private static void SetControlModified(ControlElement control)
        {
            control.Modified = true;
            // ModifiedSpecified goes with Modified because XmlSerializer writes a value only when
            // its matching Specified member is true.
            control.ModifiedSpecified = true;
        }

        private static void SetDisplayGroupModified(DisplayGroup displayGroup)
        {
            // ParameterGroup must be non-null here. The add methods and Merge's source data are
            // expected to provide at least an empty array.
            foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
            {
                SetParameterGroupModified(parameterGroup);
            }
        }

        private static void SetParameterGroupModified(ParameterGroup parameterGroup)
        {
            parameterGroup.Modified = true;
            // This uses the same Specified pairing as SetControlModified, so the flag is
            // serialized.
            parameterGroup.ModifiedSpecified = true;
        }

        #endregion
    }
}
