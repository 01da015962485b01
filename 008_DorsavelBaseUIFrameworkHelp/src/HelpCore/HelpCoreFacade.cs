using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Dorsavel.Base.Shared;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore {
	
	/// <summary>The general used facade prividing all operations needed by the HelpGrabbers and the HelpSplitter</summary>
	public class HelpCoreFacade: IHelpCoreFacade {
		
		#region constructors
		
		/// <summary>Protected constructor.</summary>
		protected HelpCoreFacade() {
		}
		#endregion
		
		#region public methods
		
		/// <summary>Initializes the Facade. Must be called before using it.</summary>
		/// <param name="appInfo">The Core needs some data about the application calling it.
		/// This must be handed over in an IApplicationInfo object.</param>
		/// <param name="fileLocalizer">Call <see cref="HelpFactory"/>.GetHelpFileLocalizer() to receive a localized <see cref="IHelpFileLocalizer"/>.</param>
		public virtual void Init(IApplicationInfo appInfo, IHelpFileLocalizer fileLocalizer) {
			// Only a second Init throws; the other public members throw while the state is still
			// NOT_INITIALIZED.
			if (state == CoreState.INIT_CALLED) {
				Logger.LogError("Init() got called twice. Throwing InvalidOperationException.");
				throw new InvalidOperationException("Second call of Init() method. Init() must not be called twice.");
			}
			
			if (appInfo == null) {
				Logger.LogError("Passed IApplicationInfo is null. Throwing ArgumentNullException.");
				throw new ArgumentNullException("appInfo");
			}
			
			if (fileLocalizer == null) {
				Logger.LogError("Passed IHelpFileLocalizer is null. Throwing ArgumentNullException.");
				throw new ArgumentNullException("fileLocalizer");
			}
			
			if (string.IsNullOrEmpty(appInfo.ApplicationName)) {
				Logger.LogError("Passed IApplicationInfo returns emtpy or null application name. Throwing ArgumentException.");
				throw new ArgumentException("Property 'ApplicationName' is empty.", "appInfo");
			}
			
			if (string.IsNullOrEmpty(appInfo.HelpDirPath)) {
				Logger.LogError("Passed IApplicationInfo returns emtpy or null help dir path. Throwing ArgumentException.");
				throw new ArgumentException("Property 'HelpDirPath' is empty.", "appInfo");
				
			}
			// Assigned only after every check passes, so a failed Init leaves the facade
			// uninitialized and Init can be called again.
			this.myAppInfo = appInfo;
			this.myFileLocalizer = fileLocalizer;
			
			// Create MappingDB prior to cache (needed to resolve references while loading)
			mapDB = new MappingDB();
			// Constraints stay off while namespaces are loaded lazily, because rows may refer to
			// parents or types from files not yet read; ShowEditor turns them on after LoadAll.
			mapDB.EnforceConstraints = false;
			
			// Init Db Cache
			this.DBCache = new DBCacheController(this.myAppInfo.HelpDirPath, this.myAppInfo.ApplicationName, mapDB);
			
			// Set last, so an exception from MappingDB or DBCacheController creation leaves the
			// state unchanged.
			state = CoreState.INIT_CALLED;
		}
		
		/// <summary>Adds an entry to the mappping file. Needed by the HelpGrabbers.</summary>
		/// <param name="grabbersType">The type of the Grabber calling the AddEntry method. Can be read by <see cref="HelpFactory.HelpGrabberType"/> property.</param>
		/// <param name="ctl">The Control to add plus namespace and type information.</param>
		/// <param name="parent">The parent of the Control.</param>
		/// <param name="helpRequestCatchable">Indicates if the help request for the Control can be catched by the specific grabber for the type of the Control to add.</param>
		/// <param name="associatedHighlighter">The associated <see cref="IControlHighlighter" /> which allows to highlight the Control when it is selected in the editor.</param>
		public virtual void AddEntry(string grabbersType, ControlIdentifier ctl, ControlIdentifier parent, bool helpRequestCatchable, IControlHighlighter associatedHighlighter) {
			
			if (state == CoreState.NOT_INITIALIZED) {
				Logger.LogError("Init() wasn't called before this method. Throwing InvalidOperationException.");
				throw new InvalidOperationException("Init() wasn't called before this method. ");
			}
			
			if (string.IsNullOrEmpty(grabbersType)) {
				Logger.LogError("Passed grabbersType is null or emtpy. Throwing ArgumentException.");
				throw new ArgumentException("Passed grabbersType is null or empty.", "grabbersType");
			}
			
			if (string.IsNullOrEmpty(ctl.Name)) {
				Logger.LogError("Passed ctl.Name is null or emtpy. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.Name is null or empty.", "ctl");
			}
			
			if (string.IsNullOrEmpty(ctl.HelpNamespace)) {
				Logger.LogError("Passed ctl.HelpNamespace is null or emtpy. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.HelpNamespace is null or empty.", "ctl");
			}
			
			if (string.IsNullOrEmpty(ctl.Type)) {
				Logger.LogError("Passed ctl.Type is null or emtpy. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.Type is null or empty.", "ctl");
			}
			
			// A parent must already be in the Controls table unless it is
			// ControlIdentifier.DEFAULTS, so parents have to be added before their children.
			if(parent.Name == null
			   || ( MapDB.Controls.FindByName(parent.FullName) == null
			       && !ControlIdentifier.DEFAULTS.Name.Equals(parent.Name))) {
				Logger.LogError("Passed parent has name == null or wasn't added before. Throwing ArgumentException.");
				throw new ArgumentException("Passed parent has name == null or wasn't added before", "parent");
			}
			
			// Any failure from here on is only logged, so the caller is never told the entry was
			// not stored.
			try {
				// Lazy reading (DB data must be available in case we add a child).
				DBCache.Load(ctl.HelpNamespace);
				// Every control type gets a Types row, with calling by type off and the default
				// topic and file, so SearchTopicToOpen can find a row for it later.
				if(MapDB.Types.FindByType(ctl.Type) == null) {
					MapDB.Types.AddTypesRow(ctl.Type, false, HelpConstants.DEFAULT_TOPIC, HelpConstants.DEFAULT_FILENAME);
				}
				
				MappingDB.ControlsRow ctlRow = MapDB.Controls.FindByName(ctl.FullName);
				
				// An existing control keeps its Topic, HelpFile and range values; only its type,
				// parent, namespace and metadata are refreshed.
				if ( ctlRow != null) {
					
					ctlRow.Type = ctl.Type;
					ctlRow.ParentName = parent.FullName;
					ctlRow.HelpNamespace = ctl.HelpNamespace;
					// AcceptChanges marks the edited row unchanged, so these updates do not show
					// as pending changes.
					ctlRow.AcceptChanges();
					
					// Assumes every Controls row has a ControlMetadata row with the same name,
					// because both are added together below; if it is missing, the
					// NullReferenceException is logged by the catch.
					MappingDB.ControlMetadataRow metaRow = MapDB.ControlMetadata.FindByName(ctlRow.Name);
					metaRow.LastAdded = DateTime.Now;
					metaRow.HelpRequestCatchable = helpRequestCatchable;
					metaRow.GrabbersType = grabbersType;
					metaRow.AcceptChanges();
				}
				else {
					MapDB.Controls.AddControlsRow(ctl.FullName, ctl.Type, HelpConstants.DEFAULT_RANGE_VALUE,
					                              HelpConstants.DEFAULT_RANGE_VALUE, HelpConstants.DEFAULT_TOPIC, parent.FullName, HelpConstants.DEFAULT_FILENAME,
					                              ctl.HelpNamespace);
					MapDB.ControlMetadata.AddControlMetadataRow(ctl.FullName, DateTime.Now, helpRequestCatchable, grabbersType);
				}
				
				// Add "existing" entry
				existingControls.Add(ctl.FullName);
				
				// replace highlighter
				if (highlighters.ContainsKey(ctl.FullName)) {
					// At most one highlighter per control name; a later AddEntry replaces the
					// earlier one, and passing null removes it.
					highlighters.Remove(ctl.FullName);
				}
				
				if (associatedHighlighter != null) {
					highlighters.Add(ctl.FullName, associatedHighlighter);
				}
				
			} catch (Exception e) {
				Logger.LogException(e, "Caught exception while adding row to database");
			}
		}
		
		/// <summary>Adds an entry to the mappping file. Needed by the HelpGrabbers.</summary>
		/// <param name="grabbersType">The type of the Grabber calling the AddEntry method. Can be read by <see cref="HelpFactory.HelpGrabberType"/> property.</param>
		/// <param name="ctl">The Control to add plus namespace and type information.</param>
		/// <param name="parent">The parent of the Control.</param>
		/// <param name="helpRequestCatchable">Indicates if the help request for the Control can be catched by the specific grabber for the type of the Control to add.</param>
		public virtual void AddEntry(string grabbersType, ControlIdentifier ctl, ControlIdentifier parent, bool helpRequestCatchable) {
			AddEntry(grabbersType, ctl, parent, helpRequestCatchable, null);
		}
		
		/// <summary>Adds an entry to the mappping file. Needed by the HelpGrabbers.</summary>
		/// <param name="grabbersType">The type of the Grabber calling the AddEntry method. Can be read by <see cref="HelpFactory.HelpGrabberType"/> property.</param>
		/// <param name="ctl">The Control to add plus namespace and type information.</param>
		/// <param name="helpRequestCatchable">Indicates if the help request for the Control can be catched by the specific grabber for the type of the Control to add.</param>
		/// <param name="associatedHighlighter">The associated <see cref="IControlHighlighter" /> which allows to highlight the Control when it is selected in the editor.</param>
		public virtual void AddEntry(string grabbersType, ControlIdentifier ctl, bool helpRequestCatchable, IControlHighlighter associatedHighlighter) {
			AddEntry(grabbersType, ctl, ControlIdentifier.DEFAULTS, helpRequestCatchable, associatedHighlighter);
		}
		
		/// <summary>Adds an entry to the mappping file. Needed by the HelpGrabbers.</summary>
		/// <param name="grabbersType">The type of the Grabber calling the AddEntry method. Can be read by <see cref="HelpFactory.HelpGrabberType"/> property.</param>
		/// <param name="ctl">The Control to add plus namespace and type information.</param>
		/// <param name="helpRequestCatchable">Indicates if the help request for the Control can be catched by the specific grabber for the type of the Control to add.</param>
		public virtual void AddEntry(string grabbersType, ControlIdentifier ctl, bool helpRequestCatchable) {
			AddEntry(grabbersType, ctl, ControlIdentifier.DEFAULTS, helpRequestCatchable, null);
		}
		
		/// <summary>Shows the help for the Controll passed. If possible a topic for the Control or its parents is searched in the database
		/// and showed in the preferred help dis info presentation.</summary>
		/// <param name="ctl">The Control the help request should be catched for.</param>
		/// <param name="parents">The parents of the Control is needed to get help onformation. It is used if a given Control hasn't a mapping to a topic or its own.</param>
		public virtual void ShowHelp(ControlIdentifier ctl, ControlIdentifier[] parents) {
			if (state == CoreState.NOT_INITIALIZED) {
				Logger.LogError("Init() wasn't called before this method. Throwing InvalidOperationException.");
				throw new InvalidOperationException("Init() wasn't called before this method. ");
			}
			
			if (string.IsNullOrEmpty(ctl.Name)) {
				Logger.LogError("Passed ctl.Name is null or empty. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.Name is null or empty.", "ctl");
			}
			
			if (string.IsNullOrEmpty(ctl.HelpNamespace)) {
				Logger.LogError("Passed ctl.HelpNamespace is null or empty. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.HelpNamespace is null or empty.", "ctl");
			}
			
			if (string.IsNullOrEmpty(ctl.Type)) {
				Logger.LogError("Passed ctl.Type is null or empty. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.Type is null or empty.", "ctl");
			}
			
			// An empty array is accepted; the search then looks only at the control itself.
			if (parents == null) {
				Logger.LogError("Passed parents array is null. Throwing ArgumentException.");
				throw new ArgumentException("Passed parents array is null.", "parents");
			}
			
			// Defaults are used when no row on the chain has a topic, or when the search throws.
			string foundTopic = HelpConstants.DEFAULT_TOPIC;
			string foundFile = HelpConstants.DEFAULT_FILENAME;
			try {
				// Try to find a matching topic for control ctl by searching
				// its toplevel parent
				SearchTopicToOpen(ctl, parents, ref foundTopic, ref foundFile);
			} catch(Exception e) {
				Logger.LogException(e);
				
				// no topic was found, so show default topic of default file
				foundTopic = HelpConstants.DEFAULT_TOPIC;
				foundFile = HelpConstants.DEFAULT_FILENAME;
			}
			
			OpenHelp(foundTopic, foundFile);
		}
		
		/// <summary>Shows the HelpGrabbers Editor to review or manipulate the Database. Will display an error message, if the Editor couldn't be found.</summary>
		public virtual void ShowEditor() {
			
			if (state == CoreState.NOT_INITIALIZED) {
				Logger.LogError("Init() wasn't called before this method. Throwing InvalidOperationException.");
				throw new InvalidOperationException("Init() wasn't called before this method. ");
			}
			
			try {
				// Moved DB Loading to this point (not earlier)
				// because we must load it before reading meta data from database and before passing it to the editor facade.
				DBCache.LoadAll();
				
				// now enforce constraints for UI operations
				MapDB.EnforceConstraints = true;
				
				IOnlineHelpDeveloperUI editor = this.EditorLocator.Editor;
				
				if(editor != null) {
					loadedMappingUI = editor;
					
					List<string> ctlList = new List<string>();
					ctlList.AddRange(existingControls);
					// An empty Metadata table gets one row stamped with the current time and
					// DB_VERSION before the editor sees the database.
					if (MapDB.Metadata.Count < 1 ) {
						MapDB.Metadata.AddMetadataRow(DateTime.Now, HelpConstants.DB_VERSION,
						                              HelpConstants.DEFAULT_RANGE_VALUE, HelpConstants.DEFAULT_RANGE_VALUE);
					}
					
					editor.Show(this.MapDB, ctlList, this.myAppInfo.ApplicationName, this.myAppInfo.HelpDirPath);
					// unregister to avoid multiple registration
					editor.HighlightRequest -= new EventHandler<HighLightEventArgs>(ControlHighlightRequest);
					editor.HighlightRequest += new EventHandler<HighLightEventArgs>(ControlHighlightRequest);
				} else {
					Logger.LogWarning("Unable to open IOnlineHelpDeveloperUI.");
				}
				
			} catch (Exception e) {
				Logger.LogException(e, "Caught exception in ShowEditor()");
			} finally {
				// Runs even when the editor could not be found or an exception was thrown, so the
				// next ShowEditor lists only controls added after this call.
				existingControls.Clear();
			}
		}
		
		/// <summary>Shows which Control caught the help request and which topic would be displayed for it, and copies the Control's name to the clipboard.</summary>
		/// <param name="ctl">The Control.</param>
		/// <param name="parents">The parents of the Control.</param>
		public virtual void ShowControl(ControlIdentifier ctl, ControlIdentifier[] parents) {
			
			if (state == CoreState.NOT_INITIALIZED) {
				Logger.LogError("Init() wasn't called before this method. Throwing InvalidOperationException.");
				throw new InvalidOperationException("Init() wasn't called before this method. ");
			}
			
			if (string.IsNullOrEmpty(ctl.Name)) {
				Logger.LogError("Passed ctl.Name is null or empty. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.Name is null or empty.", "ctl");
			}
			
			if (string.IsNullOrEmpty(ctl.HelpNamespace)) {
				Logger.LogError("Passed ctl.HelpNamespace is null or empty. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.HelpNamespace is null or empty.", "ctl");
			}
			
			if (string.IsNullOrEmpty(ctl.Type)) {
				Logger.LogError("Passed ctl.Type is null or empty. Throwing ArgumentException.");
				throw new ArgumentException("Passed ctl.Type is null or empty.", "ctl");
			}
			
			if (parents == null) {
				Logger.LogError("Passed parents array is null. Throwing ArgumentException.");
				throw new ArgumentException("Passed parents array is null.", "parents");
			}
			
			string foundTopic = HelpConstants.DEFAULT_TOPIC;
			string foundFile = HelpConstants.DEFAULT_FILENAME;
			
			try {
				// Try to find a matching topic for control ctl by searching
				// its toplevel parent
				SearchTopicToOpen(ctl, parents, ref foundTopic, ref foundFile);
			} catch(Exception e) {
				Logger.LogException(e);
				
				// no topic was found, so show default topic of default file
				foundTopic = HelpConstants.DEFAULT_TOPIC;
				foundFile = HelpConstants.DEFAULT_FILENAME;
			}
			
			// Replaces whatever text was on the clipboard.
			Clipboard.SetData(DataFormats.Text, ctl.FullName);
			
			MessageBox.Show("Help request catched for Control: '" + ctl.FullName + "'." + Environment.NewLine
			                + "Control has type: '" + ctl.Type + "'." + Environment.NewLine
			                + "The displayed topic whould be '" + (HelpConstants.DEFAULT_TOPIC.Equals(foundTopic) ? "<default>" : foundTopic) + "'" + Environment.NewLine
			                + "in file '" + foundFile + "'." + Environment.NewLine + Environment.NewLine
			                + "The Control's name has been copied to" + " the clipboard."
			               );
		}
		
		/// <summary>
		/// True after a successful Init; the state never goes back.
		/// </summary>
		public bool IsInitialized {
			get { return (state == CoreState.INIT_CALLED); }
		}
		
		/// <summary>Use this property to replace the <see cref="IEditorLocator"/> use by this HelpGrabber.
		/// The Property defaults to an instance of <see cref="RegistryEditorLocator"/>.</summary>
		/// <returns>The current <see cref="RegistryEditorLocator"/> instance</returns>
		public virtual IEditorLocator EditorLocator {
			get {
				if (state == CoreState.NOT_INITIALIZED) {
					Logger.LogError("Init() wasn't called before this method. Throwing InvalidOperationException.");
					throw new InvalidOperationException("Init() wasn't called before this method. ");
				}
				// Created lazily, so a locator set after Init is used instead of the registry one.
				if (editorLocator == null) {
					editorLocator = new RegistryEditorLocator();
				}
				return editorLocator;
			}
			set {
				if (state == CoreState.NOT_INITIALIZED) {
					Logger.LogError("Init() wasn't called before this method. Throwing InvalidOperationException.");
					throw new InvalidOperationException("Init() wasn't called before this method. ");
				}
				this.editorLocator = value;
			}
		}
		#endregion
		#region private methods
		
		/// <summary>
		/// Only one control is highlighted at a time; the previous one is restored before the new
		/// one starts, and an unknown or null control just clears the highlight.
		/// </summary>
		private void ControlHighlightRequest(object sender, HighLightEventArgs e) {
			if (currentHighlighter != null) {
				currentHighlighter.StopHighlight();
				currentHighlighter = null;
			}
			// Looked up by CtlToHighlight.Name, which must match the FullName used as the key in
			// AddEntry.
			if (e.CtlToHighlight != null && highlighters.ContainsKey(e.CtlToHighlight.Name)) {
				currentHighlighter = highlighters[e.CtlToHighlight.Name];
				currentHighlighter.StartHighlight();
			}
		}
		
		// Searches the control and the parents uppwards in the cache for
		// matching controls.
		private void SearchTopicToOpen(ControlIdentifier ctl, ControlIdentifier[] parents, ref string foundTopic, ref string foundFile) {
			
			// first set defaults...
			foundTopic = HelpConstants.DEFAULT_TOPIC;
			foundFile = HelpConstants.DEFAULT_FILENAME;
			
			//Create a ControlIdentifier[] array big enough to hold the parents...
			List<ControlIdentifier> ctlParents = new List<ControlIdentifier>();
			
			// Search order is the control itself first, then the parents in the order given, so
			// the nearest entry with a topic wins.
			ctlParents.Add(ctl);
			ctlParents.AddRange(parents);
			MappingDB.ControlsRow mapRow = null;
			MappingDB.TypesRow typeRow = null;
			
			//...and search for an existing control row for it
			while(ctlParents.Count > 0 && HelpConstants.DEFAULT_TOPIC.Equals(foundTopic)) {
				try {
					// A namespace that fails to load is logged and skipped, and the lookup still
					// runs against what is already cached.
					this.DBCache.Load(ctlParents[0].HelpNamespace);
				} catch(Exception e) {
					Logger.LogException(e,
					                    "Caught exception while lazy reading in database content from file '{0}'", ctlParents[0].HelpNamespace);
				}
				
				mapRow = MapDB.Controls.FindByName(ctlParents[0].FullName);
				// First try to find a topic for the control...
				if( mapRow != null) {
					// Found a row for control: try to find the control's type row:
					typeRow = MapDB.Types.FindByType(mapRow.Type);
					if (typeRow != null) {
						// The type's topic is used only when the control has no topic of its own
						// and its type allows calling by type.
						if(HelpConstants.DEFAULT_TOPIC.Equals(mapRow.Topic) && typeRow.CallingByTypeAllowed) {
							foundTopic = typeRow.Topic;
							foundFile = typeRow.HelpFile;
						} else {
							foundTopic = mapRow.Topic;
							foundFile = mapRow.HelpFile;
						}
					} else {
						// no type entry: got first topic
						Logger.LogWarning("Missing row in database table 'Types'. Missing key: '{0}'.", mapRow.Type);
						foundTopic = mapRow.Topic;
						foundFile = mapRow.HelpFile;
					}
				} else {
					Logger.LogWarning("Missing row in database table 'Controls'. Missing key: '{0}'.", ctlParents[0].FullName);
				}
				ctlParents.RemoveAt(0);
			}
		}
		
		// Called by ShowHelp() after it has found
		// a matching topic for the given control
		private void OpenHelp(string foundTopic, string foundFile) {
			
			// Single quotes are doubled so the name is a valid DataTable.Select literal; for
			// example O'Neil becomes 'O''Neil'. Indexing [0] throws when no HelpFiles row matches,
			// and that exception is not caught here.
			string helpFileExtension = ((MappingDB.HelpFilesRow)MapDB.HelpFiles.Select("Name = '" + (foundFile == null ? null : foundFile.Replace("'", "''")) + "'")[0]).Extension;
			// The extension is uppercased with the invariant culture so it matches the HelpOpeners
			// keys in any locale.
			string helpFileExtensionUpper = helpFileExtension.ToUpper(CultureInfo.InvariantCulture);
			string localizedFileName = null;
			
			// The default file name goes through its own localizer call, because it is not a real
			// file name.
			if(HelpConstants.DEFAULT_FILENAME.Equals(foundFile)) {
				localizedFileName = myFileLocalizer.GetLocalizedDefaultFileName(helpFileExtension);
			} else {
				localizedFileName = myFileLocalizer.GetLocalizedHelpFileName(foundFile, helpFileExtension);
			}
			try {
				// An extension with no opener is only logged, so the help request does nothing.
				if (this.HelpOpeners.ContainsKey(helpFileExtensionUpper)) {
					// We have a HelpOpener for this file
					if(HelpConstants.DEFAULT_TOPIC.Equals(foundTopic)) {
                        this.HelpOpeners[helpFileExtensionUpper].OpenDefaultTopic(myAppInfo.HelpDirPath
						                                                                         + Path.DirectorySeparatorChar + localizedFileName);
					} else {
                        this.HelpOpeners[helpFileExtensionUpper].OpenHelp(foundTopic,
						                                                                 myAppInfo.HelpDirPath
						                                                                 + Path.DirectorySeparatorChar + localizedFileName);
					}
				} else {
					Logger.LogError("Missing HelpOpener for file extension '{0}'. Now silently ignoring the help request.",
					                helpFileExtensionUpper);
				}
			} catch (Exception e) {
				Logger.LogException(e, "Caught exception while opening help. Now silently ignoring the help request.");
			}
		}
		#endregion
		#region properties
		
		/// <summary>The single instance of the facade.</summary>
		internal static HelpCoreFacade Instance {
			get { return instance; }
		}
		
		private MappingDB MapDB {
			get { return mapDB; }
		}
		
		protected virtual IDictionary<string, IHelpOpener> HelpOpeners {
			get {
				if (helpOpeners == null) {
					this.helpOpeners = new Dictionary<string, IHelpOpener>();
					// Keys are uppercase to match the uppercased extension from OpenHelp.
					this.helpOpeners.Add("CHM", new CHMHelpOpener());
					this.helpOpeners.Add("HTML", new HTMLHelpOpener());
					// HTM and HTML share one opener instance.
					this.helpOpeners.Add("HTM", this.helpOpeners["HTML"]);
				}
				return helpOpeners;
			}
		}
		
		private DBCacheController DBCache {
			get { return dbCache; }
			set { this.dbCache = value; }
		}
		
		#endregion
		
		#region fields
		/// <summary>
		/// Created when the type is first used, before Init; callers still have to call Init on it
		/// before use.
		/// </summary>
		protected static HelpCoreFacade instance = new HelpCoreFacade();
		
		// Holds if services are initilized...
		private CoreState state;
		
		private IApplicationInfo myAppInfo;
		
		private IHelpFileLocalizer myFileLocalizer;
		
		private IEditorLocator editorLocator;
		
		private MappingDB mapDB;
		
		// references to the instantiated HelpOpeners
		private IDictionary<string, IHelpOpener> helpOpeners;
		
		private DBCacheController dbCache;
		
		private IControlHighlighter currentHighlighter;
		
		private IOnlineHelpDeveloperUI loadedMappingUI;
		
		/// <summary>Saves control names</summary>
		protected IList<string> existingControls = new List<string>();
		/// <summary>Saves highlighted controlids</summary>
		protected IDictionary<string, IControlHighlighter> highlighters = new Dictionary<string, IControlHighlighter>();
		#endregion
	}
}
