using System;
using System.Collections.Generic;
using System.IO;
using Dorsavel.Base.Shared;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>Controls caching the database.</summary>
    /// <remarks>The cache is only used when the app is the Grabber / Producer.</remarks>
    public class DBCacheController
    {
        #region member variables
        private MappingDB db;
        private string helpDirPath = string.Empty;
        private string appName     = string.Empty;
        
        protected List<string> loadedFiles = new List<string>();
        protected List<string> failedFiles = new List<string>();
        
        #endregion
        
        #region methods
        
        /// <summary>Initializes a new instance of the DBCacheController class.</summary>
        /// <param name="helpDirPath">Path to the Directory containing the help files.</param>
        /// <param name="appName">The name of the Application using the help.</param>
        /// <param name="db">The MappingDB instance to cache.</param>
        public DBCacheController(string helpDirPath, string appName, MappingDB db)
        {
            // All three arguments are required, because file names are built from the path and the
            // application name.
            if(string.IsNullOrEmpty(helpDirPath) || string.IsNullOrEmpty(appName) || db == null)
            {
                Logger.LogError("Created DBCacheController instance with illegal parameters. Throwing ArgumentException now");
                throw new ArgumentException("Created DBCacheController instance with illegal parameters.");
            }
            this.helpDirPath = helpDirPath;
            this.appName = appName;
            this.db = db;
            // Runs on every construction, so the default help file, type and control rows always
            // exist before any file is loaded.
            AddDefaultRowsToDB();
        }
        
        /// <summary>Loads the data with a certain namespace from disk.</summary>
        /// <param name="ns">The namespace to load. (file name without extension.)</param>
        /// <remarks>This method will neither throw an Exception nor return a boolean value.</remarks>
        public virtual void Load(string ns)
        {
            // Tries each namespace at most once; a namespace that failed stays failed until
            // ForceLoad is called.
            if(!loadedFiles.Contains(ns) && !failedFiles.Contains(ns))
            {
                ForceLoad(ns);
            }
        }

        /// <summary>Forces loading the help db with a certain namespace from disk.</summary>
        /// <param name="ns">The namespace to load. (file name without extension.)</param>
        /// <remarks>This method will neither throw an Exception nor return a boolean value.</remarks>
        public virtual void ForceLoad(string ns)
        {
            if(loadedFiles.Contains(ns))
            {
                loadedFiles.Remove(ns);
            }
            if(failedFiles.Contains(ns))
            {
                failedFiles.Remove(ns);
            }
            // now try loading the help files
            try 
            {
                // Constraints stay off after loading so partially linked rows from different files
                // can coexist; they are never switched back on here.
                db.EnforceConstraints = false;
                using (TextReader rd = new StreamReader(ConstructFileName(ns)))
                {
                    Load(rd);
                }
                // Only reached when reading and merging succeed; any exception marks the namespace
                // as failed instead.
                loadedFiles.Add(ns);
            }
        	catch (Exception e)
        	{
                Logger.LogException(e, "Unable to load database with namespace {0}. Now returning original database.", ns);
                failedFiles.Add(ns);
        	}
        }
        
        /// <summary>Load all helpFiles, unless they are already cached.</summary>
        public virtual void LoadAll()
        {
            LoadAll(false);
        }

        public virtual void ForceLoadAll()
        {
            LoadAll(true);
        }
        
        /// <summary>Saves the DataSet with a certain namespace to disk.</summary>
        /// <param name="ns">The namespace to save. (will be the file name without extension.)</param>
        public virtual void Save(string ns)
        {
            using (TextWriter tx = new StreamWriter(ConstructFileName(ns)))
            {
                Save(tx, ns);
            }
        }
        
        /// <summary>Save all namespaces to disk.</summary>
        public virtual void SaveAll()
        {
            // Only namespaces that appear in Controls rows are saved, so a namespace with no
            // controls never gets a file.
            foreach(string ns in GetAvailableNamespaces())
            {
                Save(ns);
            }
        }
        
        private void LoadAll(bool force)
        {
            db.EnforceConstraints = false;
            // Every map file is loaded, and the application's own file maps to the default
            // namespace.
            foreach (string file in Directory.GetFiles(helpDirPath, "*" + HelpConstants.MAP_EXTENSION))
            {
                if(force)
                {
                    ForceLoad(NameSpaceFromFileName(file));
                }
                else 
                {
                    Load(NameSpaceFromFileName(file));
                }
            }
        }
        
        private IEnumerable<string> GetAvailableNamespaces()
        {
            List<string> nameSpaces = new List<string>();
            foreach(MappingDB.ControlsRow c in db.Controls)
            {
                if(!nameSpaces.Contains(c.HelpNamespace))
                {
                    nameSpaces.Add(c.HelpNamespace);
                }
            }
            return nameSpaces;
        }
        
        private IEnumerable<string> GetAvailableHelpFiles()
        {
            List<string> helpFiles = new List<string>();
            foreach(MappingDB.HelpFilesRow f in db.HelpFiles)
            {
                helpFiles.Add(f.Name);
            }
            return helpFiles;
        }
        
        private IEnumerable<string> GetAvailableTypes()
        {
            List<string> types = new List<string>();
            foreach(MappingDB.TypesRow t in db.Types)
            {
                types.Add(t.Type);
            }
            return types;
        }
        
        private string ConstructFileName(string ns)
        {
            string baseName = ns;
            // The default namespace is stored under the application name, e.g. help dir "C:\h",
            // app "App" gives "C:\h\App" plus the map extension.
            if(ControlIdentifier.DEFAULT_NS.Equals(ns))
            {
                baseName = appName;
            }
            return helpDirPath + Path.DirectorySeparatorChar + baseName + HelpConstants.MAP_EXTENSION;
        }
        
        private string NameSpaceFromFileName(string path)
        {
            string ns = Path.GetFileName(path);
            // Replace removes every occurrence of the extension, not only a trailing one.
            ns = ns.Replace(HelpConstants.MAP_EXTENSION, string.Empty);
            if(ns.Equals(appName)) 
            {
                return ControlIdentifier.DEFAULT_NS;
            }
            return ns;
        }

        private static string EscapeFilterValue(string value)
        {
            // Single quotes are doubled so a namespace can sit inside a quoted DataTable.Select
            // filter.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        protected virtual void Load(TextReader reader)
        {
            MappingDB loaded = new MappingDB();
            loaded.EnforceConstraints = false;
            // Reads into a separate set so existing rows in the shared db are not overwritten.
            loaded.ReadXml(reader);

            // here we don't want to overwrite existing item, so the DataSet.Merge() method is an
            // option here but it has to copy the stuff twice too so I rather wrote an own method here.
            db.Update(loaded);
            // well but actually there's one really good reason for merging (instead of MappingDB.Update() ).
            // the update method is absolutely unable to import binary data correctly...
            db.Controls.Merge(loaded.Controls);
            // Merge follows Update so binary column data is imported correctly.
            db.ControlMetadata.Merge(loaded.ControlMetadata);

            // update metadata (there's only one row and it might have changed) 
            // we're removing the = true constraint on the row since it only goes true if the DataSet.ReadXml() found this tag
            if(loaded.Metadata.Count > 0 && db.Metadata.Count == 0)
            {
                // Metadata holds a single row; the first loaded file that has one supplies it, and
                // later files never replace it.
                db.Metadata.ImportRow(loaded.Metadata[0]);
            }
        }

        protected virtual void Save(TextWriter writer, string ns)
        {
            // save only the relevant rows / columns, by filterings..
            // This has the nice side effect of deleted references from a child to a parent, e.g. 
            // a TextBox's TypeRef to TextBox will be cleared if only the namespace is exported.
            MappingDB dbToSave = new MappingDB();
            // Constraints are off because referenced parent rows are imported after their
            // children.
            dbToSave.EnforceConstraints = false;

            // we need to fill these lists since there's no recursive union...
            List<string> helpFiles = new List<string>();
            // The lists collect the help files and types referenced by the namespace's controls,
            // so only those parent rows are exported.
            List<string> types     = new List<string>();

            // controls
            AddNeededControls(ns, dbToSave, helpFiles, types);

            // ControlMetaData
            AddControlsMetaData(dbToSave);

            // types
            AddNeededTypes(ns, dbToSave, helpFiles, types);
            // helpfiles
            AddNeededHelpFiles(ns, dbToSave, helpFiles);

            // now save the default rows to the default namespace
            if(ControlIdentifier.DEFAULT_NS.Equals(ns))
            {
                // Only the default namespace file carries the single Metadata row, which must
                // already exist in db.
                dbToSave.Metadata.ImportRow(db.Metadata[0]);
            }

            // now start serializing xml data to a file
            dbToSave.WriteXml(writer);

        }

        private void AddNeededHelpFiles(string ns, MappingDB dbToSave, List<string> helpFiles)
        {
            if(ControlIdentifier.DEFAULT_NS.Equals(ns))
            {
                helpFiles.Clear();
                // The default namespace exports every help file, not only the referenced ones.
                helpFiles.AddRange(GetAvailableHelpFiles());
            }
            foreach(string helpFile in helpFiles)
            {
                // ReSharper disable once PossibleNullReferenceException This is a good warning. MappingDB.FindBy... can return null
                MappingDB.HelpFilesRow hfr = db.HelpFiles.FindByName(helpFile);
                // A name missing from db gives a null row here.
                dbToSave.HelpFiles.ImportRow(hfr);
            }
        }

        private void AddNeededTypes(string ns, MappingDB dbToSave, List<string> helpFiles, List<string> types)
        {
            if(ControlIdentifier.DEFAULT_NS.Equals(ns))
            {
                // enter all types into the new helpfiles list.
                types.Clear();
                // The default namespace exports every type, and their help files are added below.
                types.AddRange(GetAvailableTypes());
            }
            foreach(string type in types)
            {
                // ReSharper disable once PossibleNullReferenceException This is a good warning. MappingDB.FindBy... can return null
                MappingDB.TypesRow typeRow = db.Types.FindByType(type);
                dbToSave.Types.ImportRow(typeRow);
                // The help files of types must be collected before AddNeededHelpFiles runs, so
                // types are handled first.
                if(!helpFiles.Contains(typeRow.HelpFile))
                {
                    helpFiles.Add(typeRow.HelpFile);
                }
            }
        }
        
        private void AddNeededControls(string ns, MappingDB dbToSave, List<string> helpFiles, List<string> types)
        {
            // Controls are selected by exact namespace match; each one adds its help file and type
            // to the export lists.
            foreach(MappingDB.ControlsRow control in (MappingDB.ControlsRow[]) db.Controls.Select("HelpNamespace = '" + EscapeFilterValue(ns) + "'"))
            {
                dbToSave.Controls.ImportRow(control);
                if(!helpFiles.Contains(control.HelpFile))
                {
                    helpFiles.Add(control.HelpFile);
                }
                if(!types.Contains(control.Type))
                {
                    types.Add(control.Type);
                }
            }
        }
        
        private void AddControlsMetaData(MappingDB dbToSave)
        {
            // now add the ControlMetaData
            // impossible to get a null row
            // ReSharper disable PossibleNullReferenceException
            foreach(MappingDB.ControlsRow control in dbToSave.Controls)
            {
                // Each exported control must have a metadata row with the same name in db.
                dbToSave.ControlMetadata.ImportRow(db.ControlMetadata.FindByName(control.Name));
            }
            // ReSharper restore PossibleNullReferenceException
        }
        #endregion
        
        /// <summary>Adds the default rows to the db. Rows are HelpFiles, Types, Controls, Controsmetadata.</summary>
        /// <remarks>Type, HelpFile &amp; Control rows are only added if the default type isn't defined yet.</remarks>
        private void AddDefaultRowsToDB()
        {
            // A file name containing a quote would break this filter, since it is not escaped.
            if (db.HelpFiles.Select("Name = '" + HelpConstants.DEFAULT_FILENAME + "'").Length == 0)
            {
                // default help file
                db.HelpFiles.AddHelpFilesRow(HelpConstants.DEFAULT_FILENAME, HelpConstants.DEFAULT_HELPFILE_EXTENSION);
            }
            // add a default linkage for this dummy type
            if (db.Types.FindByType(ControlIdentifier.DEFAULTS.Type) == null)
            {
                db.Types.AddTypesRow(ControlIdentifier.DEFAULTS.Type, false, HelpConstants.DEFAULT_TOPIC, HelpConstants.DEFAULT_FILENAME);
            }
            // add row for this dummy control
            if (db.Controls.FindByName(ControlIdentifier.DEFAULTS.Name) == null)
            {
                db.Controls.AddControlsRow(ControlIdentifier.DEFAULTS.Name, ControlIdentifier.DEFAULTS.Type, HelpConstants.DEFAULT_RANGE_VALUE, HelpConstants.DEFAULT_RANGE_VALUE, HelpConstants.DEFAULT_TOPIC, ControlIdentifier.DEFAULTS.Name, HelpConstants.DEFAULT_FILENAME, ControlIdentifier.DEFAULT_NS);
                // Metadata is only added together with a new default control, so an existing
                // control keeps its metadata.
                db.ControlMetadata.AddControlMetadataRow(ControlIdentifier.DEFAULTS.Name, DateTime.Now, false, HelpConstants.DEFAULT_GRABBER_TYPE);
            }
        }
    }
}
