using System;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using System.IO;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Runtime.Serialization;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.PropertyService;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI{
  /// <summary>
  /// Summary description for SfMainWindow.
  /// </summary>
  public abstract class AbstractMdiMainWindow : Form, IMainWindow{
    /// <summary>
    /// Read once when the instance is created. ApplicationTitle replaces it later and refreshes the
    /// caption.
    /// </summary>
    private string m_ApplicationTitle = ServiceProvider.ResourceService.LoadString("Text.MainWindow.Caption");
    private string m_DocumentTitle = "";
    private Dictionary<Form, IView> m_viewDictionary = new Dictionary<Form, IView>();
    private SfMainFrameBarManager m_mainFrameBarManager;
    private DockingManager m_dockingManager;
    private IContainer components;
    private bool m_sizeInitialized = false;
    private bool m_isInitialDisplay = true;

    public event OnViewOpenEventHandler OnViewOpen;
    public event OnViewShowEventHandler OnViewShow;
    public event OnViewHideEventHandler OnViewHide;
    public event OnViewClosingEventHandler OnViewClosing;
    public event OnViewCloseEventHandler OnViewClose;
    #region Public API
    #region Constructing and Destruction
#pragma warning disable 108
    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractMdiMainWindow"/> class.
    /// </summary>
    protected AbstractMdiMainWindow()
    #pragma warning restore 108 
    {
      //
      //  Initializes all controls
      //
      InitializeComponent();

      //
			// Attach general menue system to window
      //
			m_mainFrameBarManager.Form = this;

			this.Text = this.ExtractTitle();
			this.Icon = ServiceProvider.ResourceService.LoadIcon("Icon.MainWindow");
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // Errors raised while disposing are logged and swallowed, so shutdown carries on.
      try{
        if( disposing && components != null ) {
          components.Dispose();
        }
        base.Dispose( disposing ); 
      } 
      catch(Exception ex){
        FrameworkApplication.Instance.GetLoggingManager().AddEntry(FrameworkApplication.Instance.GetLogServiceId(), String.Format(CultureInfo.InvariantCulture, "Error disposing AbstractMdiMainWindow: {0}", ex.ToString()), MessageType.Error);
      }
    }


    /// <summary>
		/// Retrieves the appropriate <see cref="AppStateSerializer"/>.
		/// </summary>
		/// <returns>The <see cref="AppStateSerializer"/> object to be used.</returns>
		private static AppStateSerializer GetAppStateSerializer(){
			string sPath = FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.UserApplication);
			sPath = System.IO.Path.GetFullPath(sPath);

			//
			// Check if path exist, if not create it
			//
			if ( !Directory.Exists(sPath) ){
				Directory.CreateDirectory(sPath);
			}

			// The serializer writes to the registry, keyed under the user application directory
			// joined with the application name. ShowWindow loads from the same key and OnClosing
			// saves to it.
			AppStateSerializer appStateSerializer = new AppStateSerializer(SerializeMode.WindowsRegistry, System.IO.Path.Combine(sPath, FrameworkApplication.Instance.ApplicationName));
	
			return appStateSerializer;
		}

    /// <summary>
    /// Handles OnClosing event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
      // The Closing handler has run by now and may have set Cancel when the framework refused to
      // quit. The layout is saved only when the close goes ahead.
      base.OnClosing (e);

      if (!e.Cancel){
        AppStateSerializer appStateSerializer = GetAppStateSerializer();
        DockingManager.SaveDockState(appStateSerializer);
        m_mainFrameBarManager.SaveBarState(appStateSerializer);
        // SaveDockState and SaveBarState only fill the serializer. Nothing is written until
        // PersistNow runs.
        appStateSerializer.PersistNow ();
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // This runs only on the first display. Later OnShown calls leave TopMost as it is.
      if (m_isInitialDisplay)
      {
        m_isInitialDisplay = false;
        TopMost = false;
      }
    }

		/// <summary>
		/// Restore main window size and position.
		/// </summary>
		private void RestoreWindowSettings(IPropertySet propertySet){
			// The stored mode is passed to Enum.Parse with case ignored. A text that is not a
			// FormWindowState name, such as "restore", throws here.
			RestoreWindowState(propertySet.GetProperty("Appearance.MainWindow.Current.ApplicationRunMode",  "normal"));
			RestoreWindowLocation(propertySet.GetProperty("Appearance.MainWindow.Current.Location.X", null), propertySet.GetProperty("Appearance.MainWindow.Current.Location.Y", null));
			RestoreWindowSize(propertySet.GetProperty("Appearance.MainWindow.Current.Size.X", null), propertySet.GetProperty("Appearance.MainWindow.Current.Size.Y", null));
		}

		/// <summary>
		/// Restore main window size
		/// </summary>
		private void RestoreWindowSize(object oSizeX, object oSizeY){
			Size size = this.Size;
			// A missing or non-int value keeps the current width or height, so a partial record
			// changes only one dimension.
			if(oSizeX != null && oSizeX is int){
				size.Width = (int)oSizeX;
			}
			if(oSizeY != null && oSizeY is int){
				size.Height = (int)oSizeY;
			}
			this.Size = size;
		}

		/// <summary>
		/// Restore main window position
		/// </summary>
		private void RestoreWindowLocation(object oLocationX, object oLocationY){
			Point point = this.Location;
			if(oLocationX != null && oLocationX is int){
				point.X = (int)oLocationX;
			}
			if(oLocationY != null && oLocationY is int){
				point.Y = (int)oLocationY;
			}
			this.Location = point;
		}

		/// <summary>
		/// Restore main application state.
		/// </summary>
		private void RestoreWindowState(object oMode){
			// A null or non-string mode falls back to "normal".
			string sWindowStateValue = (oMode != null && oMode is string) ? ((string)oMode).ToLower(CultureInfo.InvariantCulture) : "normal";
			this.WindowState = (FormWindowState)System.Enum.Parse(this.WindowState.GetType(), sWindowStateValue, true);
		}

    /// <summary>
    /// Handle OnClosing event of MainWindow.
    /// </summary>
    /// <param name="sender">Event sending object.</param>
    /// <param name="e">Event parameters.</param>
    /// <remarks>
    ///  Persist application properties:<br/>
    ///  Appearance.MainWindow.Current.ApplicationRunMode<br/>
    ///  Appearance.MainWindow.Current.Location.X<br/>
    ///  Appearance.MainWindow.Current.Location.Y<br/>
    ///  Appearance.MainWindow.Current.Size.X<br/>
    ///  Appearance.MainWindow.Current.Size.Y<br/>
    /// </remarks>
    private void OnClosing(object sender, CancelEventArgs e){
      // Notify framework to shutdown
      if ( !FrameworkApplication.Instance.Quit() ){
        // Cancelling here also stops OnClosing from saving the dock and bar state.
        e.Cancel = true;
      }
      else
      {
        //
        //  Save application properties
        //
        IPropertySet propertySet = ServiceProvider.PropertyService.GetPropertySet("WindowManager");
        if ( propertySet != null ){
          // These are the "Current" keys. InitializeSize reads them back only when the startup
          // mode is "restore".
          propertySet.SetProperty("Appearance.MainWindow.Current.ApplicationRunMode", WindowState.ToString().ToLower(CultureInfo.InvariantCulture));
          propertySet.SetProperty("Appearance.MainWindow.Current.Location.X", Location.X);
          propertySet.SetProperty("Appearance.MainWindow.Current.Location.Y", Location.Y);
          propertySet.SetProperty("Appearance.MainWindow.Current.Size.X", Size.Width);
          propertySet.SetProperty("Appearance.MainWindow.Current.Size.Y", Size.Height);
        }
      }
    }

    
    /// <summary>
    /// The "Startup" mode decides which values apply. "restore" uses the window saved at the last
    /// close. Minimized and maximized ignore the size keys. Any other value, including an empty
    /// string, gives a normal window with the startup size, which defaults to 800 x 600.
    /// </summary>
    private void InitializeSize(){
      // Apply application properties
			IPropertySet propertySet = ServiceProvider.PropertyService.GetPropertySet("WindowManager");
      if ( propertySet != null ){
        object oMode =   propertySet.GetProperty("Appearance.MainWindow.Startup.ApplicationRunMode", "normal");
        object oSizeCx = propertySet.GetProperty("Appearance.MainWindow.Startup.Size.Width", 800);
        object oSizeCy = propertySet.GetProperty("Appearance.MainWindow.Startup.Size.Height", 600);
        // Set application run mode.
        string sWindowStateValue = (oMode != null && oMode is string) ? ((string)oMode).ToLower(CultureInfo.InvariantCulture) : string.Empty;
				switch (sWindowStateValue){
					case "restore":
						this.RestoreWindowSettings(propertySet);              
						break;
					case "minimized":
            this.WindowState = FormWindowState.Minimized;
						break;
					case "maximized":
						this.WindowState = FormWindowState.Maximized;
						break;
					default:
						this.WindowState = FormWindowState.Normal;
            Size size = this.Size;
            size.Width = (oSizeCx != null && oSizeCx is int) ? (int)oSizeCx : size.Width;
            size.Height = (oSizeCy != null && oSizeCy is int) ? (int)oSizeCy : size.Height;
            this.Size = size;
						break;
				}
      }

      // Set even when the "WindowManager" property set is missing, so ShowWindow never tries to
      // apply the size twice.
      m_sizeInitialized = true;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Sets the document title.
    /// </summary>
    public string DocumentTitle{
      set{
        m_DocumentTitle = value;
        this.Text = ExtractTitle();
      }
    }

    /// <summary>
    /// Sets the application title.
    /// </summary>
    public string ApplicationTitle{
      set{
        m_ApplicationTitle = value;
        this.Text = ExtractTitle();
      }
    }

    #endregion

    #region Windowing related Methods

    /// <summary>
    /// Show application window.
    /// </summary>
    public void ShowWindow(){
      //
			//	Load the DockingState
      //
			AppStateSerializer appStateSerializer = GetAppStateSerializer();
			// For loading the states of the Pad windows
			DockingManager.LoadDockState(appStateSerializer);

			// For loading the position of the toolbars
			m_mainFrameBarManager.LoadBarState (appStateSerializer);

			// The dock and bar layout is loaded on every call, but the size is applied only on the
			// first one.
			if (!m_sizeInitialized){
        InitializeSize();
      }

			this.Show();
      this.Activate();
    }

    /// <summary>
    /// Close application window.
    /// </summary>
    public void CloseWindow(){
      Close();
    }
    #endregion

    #region Pad management

    /// <summary>
    /// These delegates let BeginInvoke marshal pad calls onto the UI thread.
    /// </summary>
    private delegate void ShowPadAsyncDelegate(IPad pad);
    private delegate void ShowPadWithPositionAsyncDelegate(IPad pad, object position);
    private delegate void HidePadAsyncDelegate(IPad pad);
    
    #region Pad management - helper methods

    private static void CheckPadInterior(IPad pad){
			if(pad.Interior == null){
				throw new InvalidArgumentException("pad.Iterior", "The pad content must not be null.", "Check the pad implementation.");
			}
			if(!(pad.Interior is Control)){
				throw new InvalidArgumentException("pad.Iterior", "The pad content must derived from 'System.Windows.Forms.Control'.", "*) Check the pad implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
			}
    }

    private static void CheckPadIcon(IPad pad){
			if(pad.TabIcon != null){
				if(!(pad.TabIcon is Icon)){
					throw new InvalidArgumentException("pad.TabIcon", "The pad icon must derived from 'System.Drawing.Icon'.", "*) Check the pad implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
				}
			}
    }

    /// <summary>
    /// A position hint may be null, a DockingStyle or another pad. When it is a pad, that pad's
    /// Interior must be a Control, because it becomes the parent of a tab group.
    /// </summary>
    private static void CheckPadPositionHint(IPad pad){
			IPad positionPad = pad.PositionHint as IPad;

			if(pad.PositionHint != null){
				if(!(pad.PositionHint is DockingStyle) && positionPad == null){
					throw new InvalidArgumentException("pad.PositionHint", "The pad position hint must derived from 'Syncfusion.Windows.Forms.Tools.DockingStyle' or 'Solrolin.Framework.Core.GAL.IPad'.", "*) Check the pad implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
				}
			}

			if(positionPad != null){
				if(positionPad.Interior == null){
					throw new InvalidArgumentException("( ( IPad ) pad.PositionHint ).Interior", "The pad content must not be null.", "Check the pad implementation.");
				}
				if(!(positionPad.Interior is Control)){
					throw new InvalidArgumentException("( ( IPad ) pad.PositionHint ).Interior", "The pad content must derived from 'System.Windows.Forms.Control'.", "*) Check the pad implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
				}
			}
    }

    private static void CheckPadPosition(object position){
			IPad positionPad = position as IPad;

			if(position != null){
				if(!(position is DockingStyle) && positionPad == null){
					throw new InvalidArgumentException("position", "The pad position must derived from 'Syncfusion.Windows.Forms.Tools.DockingStyle' or 'Solrolin.Framework.Core.GAL.IPad'.", "*) Check the pad implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
				}
			}

			if(positionPad != null){
				if(positionPad.Interior == null){
					throw new InvalidArgumentException("( ( IPad ) position ).Interior", "The pad content must not be null.", "Check the pad implementation.");
				}
				if(!(positionPad.Interior is Control)){
					throw new InvalidArgumentException("( ( IPad ) position ).Interior", "The pad content must derived from 'System.Windows.Forms.Control'.", "*) Check the pad implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
				}
			}
    }

    private static void CheckPadArgument(IPad pad){
			if(pad == null){
				throw new InvalidArgumentException("pad", "The pad reference must not be null.", "Lookup stack dump for calling method to fix.");
			}
    }

    /// <summary>
    /// A null position leaves both ref arguments as they were. A pad position means tabbing into
    /// that pad's control. Anything else is cast to DockingStyle, so callers validate the position
    /// first.
    /// </summary>
    private static void ExtractPadPosition(object position, ref DockingStyle dockingStyle, ref Control parent){
			if(position != null){
				IPad positionPad = position as IPad;
				if(positionPad != null){
					dockingStyle = DockingStyle.Tabbed;
					parent = (Control)positionPad.Interior;
				}
				else{
					dockingStyle = (DockingStyle)position;
				}
			}
    }

    /// <summary>
    /// Adding a pad that is already docked would dock its control a second time. A known pad is
    /// made visible and activated instead.
    /// </summary>
    private void ShowPad(IPad pad, Control parent, DockingStyle dockingStyle){
			if(!this.HasPad(pad)){
				this.AddPad(pad, parent, dockingStyle);
			}
			else{
				// Set tab visible if not done
				if(!DockingManager.GetDockVisibility((Control)pad.Interior)){
					DockingManager.SetDockVisibility((Control)pad.Interior, true);
				}
				// Activate only, if tab is not actived
				if(DockingManager.ActiveControl == null || !DockingManager.ActiveControl.Equals(pad.Interior)){
					DockingManager.ActivateControl((Control)pad.Interior);
				}
			}
    }

    private void AddPad(IPad pad, Control parent, DockingStyle dockingStyle){
			Control padControl = (Control)pad.Interior;

			// The initial dock size comes from the control's width for left or right docking and
			// from its height otherwise. For example, a 200 x 300 control docked Left gets 200.
			int size = (dockingStyle == DockingStyle.Left || dockingStyle == DockingStyle.Right) ? padControl.Width : padControl.Height;
      DockingManager.DockControl(padControl , parent, dockingStyle, size);

			if(pad.TabText != null){
				DockingManager.SetDockLabel((Control)pad.Interior, ServiceProvider.StringUtilityService.Parse(pad.TabText));
			}
			if(pad.TabIcon != null){
                // The icon is scaled to 16 x 16 for the dock tab.
                DockingManager.SetDockIcon((Control)pad.Interior, new Icon((Icon)pad.TabIcon,16,16));
			}
    }

    private bool HasPad(IPad pad){
			// Searches linearly by reference for the pad's Interior among the controls the docking
			// manager holds.
			IEnumerator controls = this.DockingManager.Controls;
			while(controls.MoveNext()){
				if(pad.Interior == controls.Current){
					return true;
				}
			}
			return false;
    }

    #endregion

    #region Pad management - interface methods

		/// <summary>
		/// Register and show new IPad. The position is given by the IPad.PositionHint property.
		/// </summary>
    /// <param name="pad">The pad to show.</param>
    public void ShowPad(IPad pad){
			AbstractMdiMainWindow.CheckPadArgument(pad);
			AbstractMdiMainWindow.CheckPadInterior(pad);
			AbstractMdiMainWindow.CheckPadIcon(pad);
			AbstractMdiMainWindow.CheckPadPositionHint(pad);

			// Without a hint the pad docks on the left of the main window.
			DockingStyle dockingStyle = DockingStyle.Left;
      Control parent = this;
			AbstractMdiMainWindow.ExtractPadPosition(pad.PositionHint, ref dockingStyle, ref parent);
      this.ShowPad(pad, parent, dockingStyle);
    }

		/// <summary>
		/// Register and show new IPad. The position is given by the position argument.
		/// </summary>
    /// <param name="pad">The pad to show.</param>
    /// <param name="position">Der Ankerpunkt des Pads. Die Ankerposition wird durch ein Element aus der Enumeration <see cref="Syncfusion.Windows.Forms.Tools.DockingStyle">DockingStyle'</see> oder durch ein <see cref= "Solrolin.Framework.Core.GAL.IPad" />-Objekt definiert.</param>
    public void ShowPad(IPad pad, object position){
			AbstractMdiMainWindow.CheckPadArgument(pad);
			AbstractMdiMainWindow.CheckPadInterior(pad);
			AbstractMdiMainWindow.CheckPadIcon(pad);
			AbstractMdiMainWindow.CheckPadPositionHint(pad);
			AbstractMdiMainWindow.CheckPadPosition(position);

			DockingStyle dockingStyle = DockingStyle.Left;
      Control parent = this;

			// An explicit position overrides the pad's own hint.
			AbstractMdiMainWindow.ExtractPadPosition(position != null ? position : pad.PositionHint, ref dockingStyle, ref parent);

      this.ShowPad(pad, parent, dockingStyle);
    }

    /// <summary>
		/// Register and show new IPad asynchronously. The position is given by the IPad.PositionHint property.
    /// </summary>
    /// <param name="pad">The pad to show.</param>
    public void ShowPadAsync(IPad pad){
        // The call is queued, so any validation exception is raised on the UI thread, not in the
        // caller.
        BeginInvoke(new ShowPadAsyncDelegate(ShowPad), new object[]{pad});
    }

    /// <summary>
		/// Register and show new IPad asynchronously. The position is given by the position argument.
    /// </summary>
    /// <param name="pad">The pad to show.</param>
    /// <param name="position">The pad position. This is defined by a member of DockingStyle' or by <see cref= "Solrolin.Framework.Core.GAL.IPad" />.</param>
    public void ShowPadAsync(IPad pad, object position){
        BeginInvoke(new ShowPadWithPositionAsyncDelegate(ShowPad), new object[]{pad, position});
    }

    /// <summary>
    /// Hide pad. The pad will be unloaded!
    /// </summary>
    /// <param name="pad">The pad to hide.</param>
		public void HidePad(IPad pad){
			AbstractMdiMainWindow.CheckPadArgument(pad);
			AbstractMdiMainWindow.CheckPadInterior(pad);

			// This only clears dock visibility. The control stays registered, so a later ShowPad
			// takes the HasPad branch and shows it again.
			this.DockingManager.SetDockVisibility((Control)pad.Interior, false);
    }

    /// <summary>
    /// Hide pad asynchronously. The pad will be unloaded!
    /// </summary>
    /// <param name="pad">The pad to hide.</param>
    public void HidePadAsync(IPad pad){
        BeginInvoke(new HidePadAsyncDelegate(HidePad), new object[]{pad});
    }

    /// <summary>
    /// DEPRECATED METHOD! The pad will be only hidden, but not unloaded!
    /// </summary>
    /// <param name="pad">The pad to hide.</param>
    /// <remarks>
    /// This method will be removed later!
    /// </remarks>
		public void RemovePad(IPad pad){
			AbstractMdiMainWindow.CheckPadArgument(pad);
			AbstractMdiMainWindow.CheckPadInterior(pad);
            FrameworkApplication.Instance.GetLoggingManager().AddEntry(FrameworkApplication.Instance.GetLogServiceId(), "'RemovePad' is not supported by SyncFusionUI. The pad is hide.", MessageType.Warning);
			((Control)pad.Interior).Hide();
    }
    #endregion
    #endregion

    #region View management interface methods

    /// <summary>
    /// Opens a new view or sets the mdi focus to an existing one.
    /// </summary>
    /// <param name="view">The View to show.</param>
    public void ShowView(IView view){
      // Unlike HideView and RemoveView, this method does no null or type checks. A null view or a
      // non-Form Interior throws here.
      Form control = (Form)view.Interior;

      // Create view instance.
      if ( !m_viewDictionary.ContainsKey(control) ){
        // The caption is parsed from the view's TabText, or from the form's own Text when TabText
        // is empty.
        control.Text = ServiceProvider.StringUtilityService.Parse(string.IsNullOrEmpty(view.TabText) ? control.Text : view.TabText);
        control.Icon = view.TabIcon == null ? control.Icon : (Icon)view.TabIcon;
        // Store control object.
        m_viewDictionary.Add(control, view);
        
        // Register closing event handler.
        control.Closing += new CancelEventHandler(this.OnMDIChildClosing);
        // Closed removes the map entry. Without it a closed form stays mapped and ShowView would
        // try to show it again.
        control.Closed += new EventHandler(this.OnMdiChildClosed);

        // Add MDI child window.
        control.MdiParent = this;
        
        // Fire open event.
        if (OnViewOpen != null){
          // OnViewOpen fires before the form is shown. OnViewShow fires on every call, for new
          // views and existing ones alike.
          OnViewOpen(this, new MainWindowViewEventArguments(view));
        }

        control.Show();
      }
      else{ // Activate view.
        // The stored view's Interior is the same form used as the key.
        Form ctrl = (Form)m_viewDictionary[control].Interior;
        ctrl.Visible = true;
        ctrl.Activate();
      }

      if (OnViewShow != null){
        OnViewShow(this, new MainWindowViewEventArguments(view));
      }
    }

    /// <summary>
    /// Hide view.
    /// </summary>
    /// <param name="view">The view to hide.</param>
    public void HideView(IView view){
      if ( view == null ){
        throw new InvalidArgumentException("view", "The view reference must not be null.", "Lookup stack dump for calling method to fix.");
      }
      if ( view.Interior == null ){
        throw new InvalidArgumentException("view.Iterior", "The view content must not be null.", "Check the view implementation.");
      }
      if ( !(view.Interior is Form)){
        throw new InvalidArgumentException("view.Iterior", "The view content must derived from 'System.Windows.Forms.Form'.", "*) Check the view implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
      }

      Form control = (Form) view.Interior;
      // Views that were never shown here are ignored quietly, with no event.
      if (m_viewDictionary.ContainsKey(control)) {
        ((Form)m_viewDictionary[control].Interior).Hide();

        if (OnViewHide != null) {
          OnViewHide(this, new MainWindowViewEventArguments(view));
        }
      }
    }

    /// <summary>
    /// Close view.
    /// </summary>
    /// <param name="view">The view to close.</param>
    public void RemoveView(IView view){
      if ( view == null ){
        throw new InvalidArgumentException("view", "The view reference must not be null.", "Lookup stack dump for calling method to fix.");
      }
      if ( view.Interior == null ){
        throw new InvalidArgumentException("view.Iterior", "The view content must not be null.", "Check the view implementation.");
      }
      if ( !(view.Interior is Form)){
        throw new InvalidArgumentException("view.Iterior", "The view content must derived from 'System.Windows.Forms.Form'.", "*) Check the view implementation.\r\n*) Revise your plugin configurations (Check your GAL dependent settings).");
      }

      Form control = (Form) view.Interior;
      // Closing goes through OnMDIChildClosing, so handlers can still cancel the close or turn it
      // into a hide.
      if (m_viewDictionary.ContainsKey(control)) {
        ((Form)m_viewDictionary[control].Interior).Close();
      }
    }
    #endregion

    #region View management events

    /// <summary>
    /// Event is fired whenever the child window is going to close.
    /// </summary>
    /// <param name="sender">The child widow.</param>
    /// <param name="e">Additional arguments.</param>
    private void OnMDIChildClosing(object sender, CancelEventArgs e) {
      Form control = sender as Form;
      if (m_viewDictionary.ContainsKey(control)) {
        IView view = m_viewDictionary[control];

        // With no OnViewClosing subscriber the close always goes ahead.
        if (OnViewClosing != null) {
          MainWindowViewClosingEventArguments args = new MainWindowViewClosingEventArguments(view);
          OnViewClosing(this, args);

          // Cancel takes priority over Hide. Hide cancels the close and hides the form instead,
          // which fires OnViewHide.
          if (args.Cancel) {
            e.Cancel = true;
          }
          else {
            if (args.Hide) {
              e.Cancel = true;
              HideView(view);
            }
          }
        }
      }
    }

    /// <summary>
    /// Event is fired after the child window was closed.
    /// </summary>
    /// <param name="sender">The child window.</param>
    /// <param name="e">Additional arguments.</param>
    private void OnMdiChildClosed(object sender, EventArgs e) {
      Form control = sender as Form;
      if (m_viewDictionary.ContainsKey(control)) {
        IView view = m_viewDictionary[control];

        if (OnViewClose != null) {
          OnViewClose(this, new MainWindowViewEventArguments(view));
        }

        // Remove view from dictionary.  
        m_viewDictionary.Remove(control);
      }
    }
    #endregion

    #region CurrentView Property

    /// <summary>
    /// Returns the currently active view. If there is no active view this value will be null.
    /// </summary>
    public IView CurrentView{
      get{
        Form current =  this.ActiveMdiChild;
        // This returns null when the active MDI child is a form that was not opened through
        // ShowView.
        return (current != null && m_viewDictionary.ContainsKey(current)) ? m_viewDictionary[current] : null;
      }
    }

    /// <summary>
    /// All open views as array.
    /// </summary>
    public IView[] Views{
        get{
            // Returns a snapshot copy, so callers can close views while iterating over it.
            IView[] values = new IView[m_viewDictionary.Values.Count];
            m_viewDictionary.Values.CopyTo(values, 0);
            return values;
        }
    }
    #endregion

    /// <summary>
    /// The internal HostControl of the <see cref="Syncfusion.Windows.Forms.Tools.DockingManager"/>.
    /// </summary>
    protected DockingManager DockingManager{
			get{
				return m_dockingManager;
			}
    }

    /// <summary>
    /// Extract window title.
    /// </summary>
    private string ExtractTitle(){
      string sTitle = m_ApplicationTitle;
      // With a document title the caption is "Document - Application". Otherwise it is just the
      // application title.
      if ( m_DocumentTitle.Length > 0 ){
        sTitle = m_DocumentTitle + " - " + m_ApplicationTitle;
      }
      return sTitle;
    }

    /// <summary>
    /// Initializes the bar manager, the docking manager and the window settings.
    /// </summary>
    private void InitializeComponent(){
			this.components = new Container();
			System.Resources.ResourceManager resources = new ResourceManager(typeof(AbstractMdiMainWindow));
			m_mainFrameBarManager = new SfMainFrameBarManager();
			m_dockingManager = new DockingManager(this.components);
			((System.ComponentModel.ISupportInitialize)(m_mainFrameBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(m_dockingManager)).BeginInit();

      this.m_mainFrameBarManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("m_mainFrameBarManager.BarPositionInfo")));
      this.m_mainFrameBarManager.CurrentBaseFormType = "";
      this.m_mainFrameBarManager.Form = this;
      this.m_mainFrameBarManager.ImageList = new System.Windows.Forms.ImageList();
      this.m_mainFrameBarManager.LargeImageList = new System.Windows.Forms.ImageList();
      this.m_mainFrameBarManager.ResetCustomization = false;
      this.m_mainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
      this.m_mainFrameBarManager.UpdateUIMFCStyle = true;

      this.m_dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("m_dockingManager.DockLayoutStream")));
      this.m_dockingManager.HostControl = this;
      this.m_dockingManager.ShowToolTips = true;

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Name = "AbstractMdiMainWindow";
			this.Closing += new CancelEventHandler(this.OnClosing);
			
			((System.ComponentModel.ISupportInitialize)(m_mainFrameBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(m_dockingManager)).EndInit();
		}

    #endregion
  }
}
