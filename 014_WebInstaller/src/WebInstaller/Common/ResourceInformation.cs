/*
 * Describes, as XML read with XmlSerializer, which container entries make up the installer: single
 * files, per-language file lists and packages with their own file lists. Each Id names an entry in
 * the container's resource map, and the extractor looks entries up by it. WebInstallerResources is
 * the root object and is itself stored in the container under WebInstallerResourceId.
 */
using Dorsavel.Genesis.BootstrapperCreator;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WebInstaller.Common
{
    [System.Serializable]
    public class ResourceDescription
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string File { get; set; }

        private string checksum;
        [XmlAttribute("checksum")]
        public string Checksum
        {
            get
            {
                return checksum;
              
            }
            set
            {                
                checksum = value;
            }
        }

        /// <summary>
        /// Follows the XmlSerializer Specified convention: the checksum attribute is written only
        /// when its value is non-empty.
        /// </summary>
        [XmlIgnore]
        public bool ChecksumSpecified 
        {
            get
            {
                return !string.IsNullOrEmpty(checksum);
            }
          
        }
    }

    [System.Serializable]
    public class PackageResourceDescription : ResourceDescription
    {
        [XmlAttribute]
        public string PackageId { get; set; }

        [XmlIgnore]
        private List<ResourceDescription> files = new List<ResourceDescription>();

        /// <summary>
        /// This list is get-only and is created with the object; on deserialization XmlSerializer
        /// adds the File elements to this existing list.
        /// </summary>
        [XmlArray("Files")] 
        [XmlArrayItem("File")]
        public List<ResourceDescription> Files
        {
            get { return files; }
        }
    }

    [System.Serializable]
    public class LocalizedResourceDescription : ResourceDescription
    {
        [XmlAttribute]
        public ELanguageId Language { get; set; }
    }
    
    [XmlRoot]
    public class WebInstallerResources
    {
        /// <summary>
        /// Id of the stream entry whose bytes are this object serialized as XML.
        /// </summary>
        public static readonly string WebInstallerResourceId = "WebInstallerResourceId";
        public WebInstallerResources()
        {
            // The lists start empty, so a document that omits an element still yields a non-null
            // list.
            LocalizedResources = new  List<LocalizedResourceDescription>(); 
            Eula = new List<LocalizedResourceDescription>();
            SafetyHints = new List<LocalizedResourceDescription>();
            Readme = new List<LocalizedResourceDescription>();
        }

        public ResourceDescription InstallerConfiguration { get; set; }

        public ResourceDescription InstallerDefaultSettings { get; set; }

        public ResourceDescription BootstrapperInterfaces { get; set; }

        public ResourceDescription BootstrapperLogic { get; set; }

        public ResourceDescription Logger { get; set; }

        public ResourceDescription WindowsInstaller { get; set; }

        public ResourceDescription WelcomeImage { get; set; }

        public ResourceDescription AppIcon { get; set; }

        public List<LocalizedResourceDescription> Eula { get; set; }

        public List<LocalizedResourceDescription> SafetyHints { get; set; }

        public List<LocalizedResourceDescription> Readme { get; set; }

        public List<LocalizedResourceDescription> LocalizedResources { get; set; }

        [XmlIgnore] private List<PackageResourceDescription> packages;
        public List<PackageResourceDescription> Packages
        {
            // The list is created on first read, so the getter never returns null, even after the
            // setter was given null.
            get
            {
                if (packages == null)
                {
                    packages = new List<PackageResourceDescription>();
                }
                return packages;
            }
            set { packages = value; }
        }

        /// <summary>
        /// Linear search using ordinal, case-sensitive matching; it returns the first package whose
        /// PackageId matches, or null when none does.
        /// </summary>
        public PackageResourceDescription GetPackage(string packageId)
        {
            foreach (var package in Packages)
            {
                if (package.PackageId.Equals(packageId))
                    return package;
            }
            return null;
        }


    }
}
