/*
 * Writes the installer's embedded files into a temporary folder. On creation it either reads the
 * XML resource description from the running executable's container or accepts one passed in, and
 * keeps it in a static field that every instance shares. Each Extract method maps description Ids
 * to RD entries in the container, writes them under OutputDirectory at their relative paths and
 * verifies their SHA-512. Most Extract methods do nothing until IsWebInstaller is true;
 * ResetInstance drops the shared state so that the next Instance starts over.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Dorsavel.Genesis.BootstrapperCreator;

namespace WebInstaller.Common
{
    public class WebExtractor
    {
        protected static WebInstallerResources installerResources;
        /// <summary>
        /// The first read runs the protected constructor, which loads descriptions through the
        /// current reader, and only then replaces that reader. The map lives in a static field of
        /// ResourceManagerReader, so the new reader sees the same data.
        /// </summary>
        public static WebExtractor Instance
        {
            get
            {
                if (singleInstance == null)
                {
                    singleInstance = new WebExtractor();
                    localResourceManagerReader = new ResourceManagerReader();
                }
                return singleInstance;
            }
            protected set { singleInstance = value; }
        }

        private static WebExtractor singleInstance;

        private static IResourceManagerReader localResourceManagerReader  = new ResourceManagerReader();

        /// <summary>
        /// OutputDirectory is always empty on a new instance here, so each construction creates a
        /// fresh temporary folder before loading descriptions.
        /// </summary>
        protected WebExtractor()
        {
            if(String.IsNullOrEmpty(OutputDirectory))
                OutputDirectory = CreateExtractionLocation();

            ExtractWebInstallerResource();
        }

        /// <summary>
        /// Takes the descriptions directly without reading the container, reuses the previous
        /// singleton's folder when there is one, and makes itself the singleton.
        /// </summary>
        public WebExtractor(WebInstallerResources resource)
        {
            installerResources = resource;
            OutputDirectory = singleInstance != null? singleInstance.OutputDirectory : string.Empty;
            singleInstance = this;
            // Null descriptions leave extraction switched off for this instance.
            IsWebInstaller = installerResources != null;
            if (String.IsNullOrEmpty(OutputDirectory))
                OutputDirectory = CreateExtractionLocation();

        }
        /// <summary>
        /// Switches extraction off on the old instance, so callers still holding it extract
        /// nothing, and clears the shared descriptions. The next Instance read then builds a new
        /// object with a new folder.
        /// </summary>
        internal static void ResetInstance()
        {
            if (singleInstance != null)
                singleInstance.IsWebInstaller = false;
            singleInstance = null;
            installerResources = null;
        }
        private static string CreateExtractionLocation()
        {
            string baseDir = String.Empty;
            baseDir = Path.GetTempPath();
            if (!Directory.Exists(baseDir))
                throw new System.IO.DirectoryNotFoundException("Base directory '" + baseDir + "' does not exist.");
           
            // GetRandomFileName gives a new name on each call, so every instance that calls this
            // gets its own folder under the temp path.
            baseDir = Path.Combine(baseDir, Path.GetRandomFileName());
            if (!Directory.Exists(baseDir))
                Directory.CreateDirectory(baseDir);
            return baseDir;
        }

        public string OutputDirectory { get; set; }
        public bool IsWebInstaller {get; protected set; }
        
        /// <summary>
        /// Extracts the seven single-file entries, skipping any null description. The results are
        /// discarded because each file's path follows from OutputDirectory and its RelativePath.
        /// </summary>
        public virtual void ExtractDefaultsFromWebInstaller()
        {
            if (!IsWebInstaller)
                return;

            if (installerResources == null)
                return;

            // Get Configuration file location
            ExtractWithResourceDescription(installerResources.InstallerConfiguration);

            // Get Installer default values file location
            ExtractWithResourceDescription(installerResources.InstallerDefaultSettings);
            
            // Get bootstrapper interfaces assembly location
            ExtractWithResourceDescription(installerResources.BootstrapperInterfaces);
            
            // Get bootstrapper logic assembly location
            ExtractWithResourceDescription(installerResources.BootstrapperLogic);

            // Get Logger logic assembly location
            ExtractWithResourceDescription(installerResources.Logger);
            
            // Extract Windows Installer
            ExtractWithResourceDescription(installerResources.WindowsInstaller);

            // Extract Welcome Image
            ExtractWithResourceDescription(installerResources.WelcomeImage);
        }

        /// <summary>
        /// Unlike the other Extract methods, this one needs only loaded descriptions and switches
        /// IsWebInstaller on itself. It therefore also enables extraction for an instance that
        /// skipped the container read.
        /// </summary>
        public virtual void ExtractUiDetailsFromWebInstaller()
        {
            if (installerResources == null)
                return;

            IsWebInstaller = true;


            // Extract Welcome Image
            if(installerResources.WelcomeImage != null)
                ExtractWithResourceDescription(installerResources.WelcomeImage);

            // Extract Eula
            ExtractWithListOfResourceDescription(installerResources.Eula);

            // Extract Readme
            ExtractWithListOfResourceDescription(installerResources.Readme);

            // Extract SafetyHints
            ExtractWithListOfResourceDescription(installerResources.SafetyHints);
           
            // Extract LocalizedResources
            ExtractWithListOfResourceDescription(installerResources.LocalizedResources);
        }

        /// <summary>
        /// Extracts the Files of every package but not each package's own entry, which
        /// ExtractInstallerFromWebInstaller handles.
        /// </summary>
        public virtual void ExtractPackageRelatedFilesFromWebInstaller()
        {
            if (!IsWebInstaller)
                return;

            if (installerResources == null)
                return;

            if (installerResources.Packages == null || installerResources.Packages.Count <= 0)
                return;
            
            foreach (var package in installerResources.Packages)
            {
                foreach (var resource in package.Files)
                {
                    ExtractWithResourceDescription(resource);
                }
            }
        }

        /// <summary>
        /// Returns the folder of the package's File under OutputDirectory; for example, C:\T\abc
        /// and Pkg\setup.msi give C:\T\abc\Pkg. The path comes from the description, not from where
        /// the entries were written, and an unknown id returns an empty string.
        /// </summary>
        public virtual string ExtractPackageRelatedFilesFromWebInstaller(string packageId)
        {
            if (!IsWebInstaller)
                return string.Empty;

            if (installerResources == null)
                return string.Empty;

            if (installerResources.Packages == null || installerResources.Packages.Count <= 0)
                return string.Empty;

            string packageFolder = string.Empty;

            var package = installerResources.GetPackage(packageId);

            if (package != null)
            {
                foreach (var resource in package.Files)
                {
                    ExtractWithResourceDescription(resource);
                }
                packageFolder = Path.GetDirectoryName(Path.Combine(OutputDirectory, package.File));
            }

            return packageFolder;
        }

        /// <summary>
        /// Unlike the overload above, a missing or unknown package throws here, and the match is
        /// ordinal. Returns the full path of the package's own entry.
        /// </summary>
        public virtual string ExtractInstallerFromWebInstaller(string packageId)
        {
            if (!IsWebInstaller)
                return string.Empty;

            if (installerResources == null)
                return string.Empty;

            if (string.IsNullOrEmpty(packageId))
            {
                throw new ArgumentNullException("packageId",
                   "The Package ID cannot be null or empty. Kindly contact the system administrator for further details.");
            }

            if (installerResources.Packages == null || installerResources.Packages.Count <= 0)
            {
                throw new IOException("There are no installation packages available in the setup. Kindly contact the system administrator for further details.");
            }

            var package = installerResources.Packages.Find(item => string.Equals(item.PackageId, packageId, StringComparison.Ordinal));

            if (package == null)
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.CurrentCulture,"The Package {0} is not available in the setup. Kindly contact the system administrator for further details.", packageId), 
                    "packageId");
            }
            
            return ExtractWithResourceDescription(package);
        }
        
        protected virtual void ExtractWithListOfResourceDescription(List<LocalizedResourceDescription> resourceDescriptionList)
        {
            if (resourceDescriptionList == null)
                return;

            resourceDescriptionList.ForEach(resource=>ExtractWithResourceDescription(resource));
        }

        protected virtual string ExtractWithResourceDescription(ResourceDescription resourceDescription)
        {
            return resourceDescription == null ? string.Empty : ExtractFileFromResource(resourceDescription.Id);
        }

        /// <summary>
        /// With a container present, reads the RS entry under WebInstallerResourceId, which is
        /// hash-checked during extraction, and deserializes it; a container without that entry
        /// throws. With no container the run is offline, and the folder the constructor created is
        /// removed.
        /// </summary>
        private void ExtractWebInstallerResource()
        {
            // When descriptions are already loaded this returns without setting IsWebInstaller,
            // which then stays false on the new instance.
            if (installerResources != null) return;
            var resource = localResourceManagerReader.Resources;
            if (resource != null)
            {
                IsWebInstaller = true;
                var webInstallerResource = resource[WebInstallerResources.WebInstallerResourceId] as ResourceStreamReader;
                if (webInstallerResource != null)
                {
                    using (var memStream = new MemoryStream(webInstallerResource.ExtractResource()))
                    {
                        var serializer = new XmlSerializer(typeof (WebInstallerResources));
                        installerResources = (WebInstallerResources)serializer.Deserialize(memStream);
                    }
                }
                if (installerResources == null)
                {
                    throw new System.InvalidProgramException("Can't extract resource information. Setup.exe is Currupt!");
                }
            }
            else
            {
                IsWebInstaller = false;
                // Since "Offline installer is executed", the output directory need not be created. Hence deleting the output folder.
                if (Directory.Exists(OutputDirectory))
                {
                    // This is a non-recursive delete, and OutputDirectory still names the removed
                    // folder afterwards.
                    Directory.Delete(OutputDirectory);
                }
            }
            
        }

        /// <summary>
        /// Returns an empty string for an empty id, no container, or an id that is not an RD entry.
        /// An existing file whose hash matches the entry's stored SHA-512 is returned without
        /// rewriting. Otherwise the file is deleted, ignoring failures, and extracted again, which
        /// throws IOException when the written bytes fail the hash check.
        /// </summary>
        private string ExtractFileFromResource(string resourceId)
        {
            if (string.IsNullOrEmpty(resourceId) || localResourceManagerReader.Resources == null)
                return string.Empty;

            // The cast drops RS entries, which are only ever read into memory.
            var resourceDescription = localResourceManagerReader.Resources[resourceId] as ResourceDescriptionReader;
            if (resourceDescription == null) return string.Empty;

            var fileName = Path.Combine(OutputDirectory, resourceDescription.RelativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            if (File.Exists(fileName))
            {
                if (String.Equals(SHA512ChecksumHelper.CalculateSHA512(fileName),
                                resourceDescription.SHA512, StringComparison.CurrentCultureIgnoreCase))
                    return fileName;

                try
                {
                    File.Delete(fileName);
                }
                catch
                {
                }
            }

            resourceDescription.ExtractResource(fileName);
            return fileName;
        }
    }
}
