/*
 * XmlSerializer model of the installation defaults. DefaultSettings holds one Global element and
 * any number of Package elements. Each package carries ID and display name attributes, its own
 * Variable list and a Features tree, which nests to any depth through Feature.Features. Variables
 * appear both globally and per package, each with a name, a default and a validation mode.
 */
namespace Dorsavel.Genesis.BootstrapperDefaultSettings
{
    // The installation default settings model (InstallationDefaultSettings.xml); XmlSerializer names are
    // the element and attribute names.
    using System.Xml.Serialization;

    /// <summary>"true" comes first: InstallerPackage takes SelectForTypicalInstallation 0 as selected.</summary>
    [System.SerializableAttribute()]
    public enum BoolType
    {
        @true,
        @false
    }

    /// <summary>Validation of a custom parameter value (VariableValidator: NONE, PATH, FILEEXISTS).</summary>
    public enum VariableValidation
    {
        none,
        path,
        fileexists
    }

    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class DefaultSettings
    {
        public Global Global { get; set; }

        /// <summary>
        /// Package elements sit directly under the root with no wrapper; reading a document with
        /// none leaves the array null.
        /// </summary>
        [XmlElement("Package")]
        public Package[] Package { get; set; }
    }

    public partial class Global
    {
        /// <summary>
        /// Serialized as a CustomParameters wrapper holding Variable children; an empty wrapper
        /// gives an empty array, while a missing one leaves null.
        /// </summary>
        [XmlArrayItem("Variable", IsNullable = false)]
        public Variable[] CustomParameters { get; set; }
    }

    public partial class Package
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string displayName { get; set; }

        [XmlAttribute]
        public BoolType SelectForTypicalInstallation { get; set; }

        /// <summary>
        /// XmlSerializer writes the attribute only while this is true, and sets it on reading only
        /// when the attribute is present.
        /// </summary>
        [XmlIgnore]
        public bool SelectForTypicalInstallationSpecified { get; set; }

        [XmlArrayItem("Variable", IsNullable = false)]
        public Variable[] CustomParameters { get; set; }

        public Features Features { get; set; }
    }

    public partial class Features
    {
        [XmlElement("Feature")]
        public Feature[] Items { get; set; }
    }

    public partial class Feature
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public BoolType SelectForTypicalInstallation { get; set; }

        [XmlIgnore]
        public bool SelectForTypicalInstallationSpecified { get; set; }

        /// <summary>
        /// Nested features recurse here, so a tree of any depth maps to Features/Feature pairs.
        /// </summary>
        public Features Features { get; set; }
    }

    public partial class Variable
    {
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string defaultValue { get; set; }

        /// <summary>
        /// The attribute text must be one of none, path or fileexists; any other value makes
        /// Deserialize throw.
        /// </summary>
        [XmlAttribute]
        public VariableValidation validation { get; set; }
    }
}
