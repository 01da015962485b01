namespace Dorsavel.HWConfiguration.Framework
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [XmlIncludeAttribute(typeof(ExternalTool))]
    [XmlIncludeAttribute(typeof(CustomDialog))]
    [XmlIncludeAttribute(typeof(DirectoryDialog))]
    [XmlIncludeAttribute(typeof(FileDialog))]
    [XmlIncludeAttribute(typeof(Select))]
    [XmlIncludeAttribute(typeof(Range))]
    [XmlIncludeAttribute(typeof(Input))]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public abstract class ControlElement : System.ComponentModel.INotifyPropertyChanged {
        
        private string labelField;
        
        private string messageField;
        
        private string shortDescriptionField;
        
        private VisualizationColor foregroundColorField;
        
        private VisualizationColor backgroundColorField;
        
        private string dataModelRefField;
        
        private bool readOnlyField;
        
        private bool visibleField;
        
        private bool modifiedField;

        private bool modifiedFieldSpecified;

        public ControlElement() {
            this.readOnlyField = false;
            this.visibleField = true;
        }
        
        /// <remarks/>
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
                this.RaisePropertyChanged("Label");
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
                this.RaisePropertyChanged("Message");
            }
        }
        
        /// <remarks/>
        public string ShortDescription {
            get {
                return this.shortDescriptionField;
            }
            set {
                this.shortDescriptionField = value;
                this.RaisePropertyChanged("ShortDescription");
            }
        }
        
        /// <remarks/>
        public VisualizationColor ForegroundColor {
            get {
                return this.foregroundColorField;
            }
            set {
                this.foregroundColorField = value;
                this.RaisePropertyChanged("ForegroundColor");
            }
        }
        
        /// <remarks/>
        public VisualizationColor BackgroundColor {
            get {
                return this.backgroundColorField;
            }
            set {
                this.backgroundColorField = value;
                this.RaisePropertyChanged("BackgroundColor");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string DataModelRef {
            get {
                return this.dataModelRefField;
            }
            set {
                this.dataModelRefField = value;
                this.RaisePropertyChanged("DataModelRef");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool ReadOnly {
            get {
                return this.readOnlyField;
            }
            set {
                this.readOnlyField = value;
                this.RaisePropertyChanged("ReadOnly");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool Visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
                this.RaisePropertyChanged("Visible");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public bool Modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
                this.RaisePropertyChanged("Modified");
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool ModifiedSpecified {
            get {
                return this.modifiedFieldSpecified;
            }
            set {
                this.modifiedFieldSpecified = value;
                this.RaisePropertyChanged("ModifiedSpecified");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class VisualizationColor : System.ComponentModel.INotifyPropertyChanged {
        
        private byte redField;
        
        private byte greenField;
        
        private byte blueField;
        
        private byte alphaField;
        
        public VisualizationColor() {
            this.alphaField = ((byte)(255));
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public byte red {
            get {
                return this.redField;
            }
            set {
                this.redField = value;
                this.RaisePropertyChanged("red");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public byte green {
            get {
                return this.greenField;
            }
            set {
                this.greenField = value;
                this.RaisePropertyChanged("green");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public byte blue {
            get {
                return this.blueField;
            }
            set {
                this.blueField = value;
                this.RaisePropertyChanged("blue");
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "255")]
        public byte alpha {
            get {
                return this.alphaField;
            }
            set {
                this.alphaField = value;
                this.RaisePropertyChanged("alpha");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class Item : System.ComponentModel.INotifyPropertyChanged {
        
        private string labelField;
        
        private string valueField;
        
        /// <remarks/>
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
                this.RaisePropertyChanged("Label");
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class ExternalTool : ControlElement {
        
        private string[] itemsField;
        
        private ItemsChoiceType1[] itemsElementNameField;
        
        /// <remarks/>
        [XmlElement("AssemblyName", typeof(string))]
        [XmlElement("ClassName", typeof(string))]
        [XmlElement("ExecutablePath", typeof(string))]
        [XmlElement("ProgID", typeof(string))]
        [XmlChoiceIdentifierAttribute("ItemsElementName")]
        public string[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        /// <remarks/>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
                this.RaisePropertyChanged("ItemsElementName");
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class DirectoryDialog : ControlElement {
        
        private string initialPathField;
        
        /// <remarks/>
        public string InitialPath {
            get {
                return this.initialPathField;
            }
            set {
                this.initialPathField = value;
                this.RaisePropertyChanged("InitialPath");
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class FileDialog : ControlElement {
        
        private string filterMaskField;
        
        private string initialPathField;
        
        private bool multiSelectField;
        
        public FileDialog() {
            this.multiSelectField = false;
        }
        
        /// <remarks/>
        public string FilterMask {
            get {
                return this.filterMaskField;
            }
            set {
                this.filterMaskField = value;
                this.RaisePropertyChanged("FilterMask");
            }
        }
        
        /// <remarks/>
        public string InitialPath {
            get {
                return this.initialPathField;
            }
            set {
                this.initialPathField = value;
                this.RaisePropertyChanged("InitialPath");
            }
        }
        
        /// <remarks/>
        [DefaultValueAttribute(false)]
        public bool MultiSelect {
            get {
                return this.multiSelectField;
            }
            set {
                this.multiSelectField = value;
                this.RaisePropertyChanged("MultiSelect");
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class Select : ControlElement {
        
        private Item[] itemField;
        
        private Appearance appearanceField;
        
        public Select() {
            this.appearanceField = Appearance.Minimal;
        }
        
        /// <remarks/>
        [XmlElement("Item")]
        public Item[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
            }
        }
        
        /// <remarks/>
        [DefaultValueAttribute(Appearance.Minimal)]
        public Appearance Appearance {
            get {
                return this.appearanceField;
            }
            set {
                this.appearanceField = value;
                this.RaisePropertyChanged("Appearance");
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    public class Range : ControlElement {
        
        private double startField;
        
        private double endField;
        
        private double stepField;
        
        public Range() {
            this.stepField = 1D;
        }
        
        /// <remarks/>
        public double Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
                this.RaisePropertyChanged("Start");
            }
        }
        
        /// <remarks/>
        public double End {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
                this.RaisePropertyChanged("End");
            }
        }
        
        /// <remarks/>
        [DefaultValueAttribute(1D)]
        public double Step {
            get {
                return this.stepField;
            }
            set {
                this.stepField = value;
                this.RaisePropertyChanged("Step");
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    public enum Appearance {
        
        /// <remarks/>
        Full,
        
        /// <remarks/>
        Compact,
        
        /// <remarks/>
        Minimal,
    }
}
