/*
 * Shows one configuration in a form with a header (project location and hardware device) above a
 * tab control whose pages are built from extension nodes registered under "XCT.GUI.TabPage".
 * Assigning Configuration moves the event subscriptions from the old configuration to the new one,
 * refreshes the header, window title and icon through UpdateView, and hands the configuration to
 * every page control that accepts one. Modification, download, device and save events from the
 * configuration, its project and the workspace all lead back to UpdateView or UpdateDevice.
 * Activating and deactivating the form toggles the configuration's selection flag, guarded by a
 * reentrancy counter. Closing the form runs the close-project command and cancels the close when
 * the user cancels that command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Core;
using Syncfusion.Windows.Forms.Tools;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.UIP.Project;

using FunctionLibrary.SAFWrapping;


namespace DORSAVEL.XCT.GUI.Tabbing
{
  public partial class TabbingForm : Form, IConfigurationView
  {
    #region Member Variables
    private const int SPACE = 100;

    protected IConfiguration m_pConfiguration;
    /// <summary>
    /// Reentrancy counter raised by BlockEvents and lowered by UnblockEvents; while it is above
    /// zero, the guarded handlers skip their work, so an event raised during one of them does
    /// nothing.
    /// </summary>
    protected int            m_iEventBlocking;
    /// <summary>
    /// True while OnCloseConfigTab is running the close-project command, or when set from outside
    /// through ClosedViaMenuCommand; while true, FormClosing does not run the command.
    /// </summary>
    protected bool           m_bClosedViaMenuCommand;
    #endregion

    #region C'Tors / D'Tor

    public TabbingForm()
    {
      m_iEventBlocking = 0;
      m_pConfiguration = null;

      // InitializeComponent must come first so the label, text boxes and m_TabControl exist before
      // InitializeCustom sets text and colours and InitializeTabPages fills the tab control.
      InitializeComponent();   
      InitializeCustom();
        
      try
      {
        // Failures while creating single pages are caught and logged inside InitializeTabPages;
        // only an OverflowException from the surrounding code is swallowed here, leaving whatever
        // pages were already added.
        InitializeTabPages();
      }
      catch (OverflowException)
      { }
    }

    #endregion

    #region IView Members

    public object Interior
    {
      get
      {
        // The form itself serves as the view's control.
        return this;
      }
    }

    #endregion

    #region ITabPage Members

    /// <summary>
    /// Get the tab page icon for the configuration.
    /// </summary>
    public object TabIcon
    {
      get
      {
        // A configuration with a project is required; otherwise null is returned and UpdateTab
        // keeps the current form icon.
        if ( m_pConfiguration != null && m_pConfiguration.Project != null )
        {
          // Project.Index 1 to 8 picks a numbered document icon and any other index picks the
          // plain one; e.g. Index 3 loads "Icon.Document3", while Index 0 or 9 loads
          // "Icon.Document".
          switch ( m_pConfiguration.Project.Index )
          {
            case 1:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document1");
            case 2:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document2");
            case 3:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document3");
            case 4:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document4");
            case 5:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document5");
            case 6:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document6");
            case 7:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document7");
            case 8:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document8");
            default:
              return ServiceProxy.ResourceService.LoadIcon("Icon.Document");
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Get the tab(page) text.
    /// </summary>
    public string TabText
    {
      get
      {
        // An asterisk is appended when either the configuration or its project's data is modified;
        // e.g. a configuration named "Main" with modified project data shows "Main*". Without a
        // configuration the text is "...".
        if (m_pConfiguration != null)
        {
          if (m_pConfiguration.ModificationController.Modified)
          {
            return string.Format("{0}{1}", m_pConfiguration.Name, "*");
          }
          else if (m_pConfiguration.Project != null && 
                     m_pConfiguration.Project.ProjectData != null && 
                    m_pConfiguration.Project.ProjectData.ModificationController.Modified)
          {
            return string.Format("{0}{1}", m_pConfiguration.Name, "*");
          }
          else
          {
            return m_pConfiguration.Name;
          }
        }
        return "...";
      }
    }


    ///<summary>
    /// Gets the tooltip.
    /// </summary>
    public string Tooltip
    {
      get
      {
        return null;
      }
    }
    #endregion

    #region IConfigAssignment Members

    /// <summary>
    /// Get/set the configuration.
    /// </summary>
    public IConfiguration Configuration
    {
      get
      {
        return m_pConfiguration;
      }
      set
      {
        // Handlers are detached from the previous configuration before the field is replaced, so
        // its events stop refreshing this form; each -= builds a new delegate to the same method
        // on this instance, which matches and removes the earlier subscription.
        if ( m_pConfiguration != null )
        {
          WorkspaceProxy.Workspace.AfterSaveProjectEventHandler -= new ProjectEventHandler(AfterSaveProject);

          m_pConfiguration.ModificationController.OnModifiedChangedEventHandler -= new System.EventHandler(OnModifiedChangedConfig);
          m_pConfiguration.AfterDownloadConfigEventHandler -= new ConfigEventHandler(OnConfigurationDownloaded);
          m_pConfiguration.ModificationController.OnModifiedEventHandler -= new DORSAVEL.XCT.BLC.Project.ModificationEventHandler(OnModifiedConfig);
          m_pConfiguration.ConfigData.ProjectData.Project.OnChangeProjectDataEventHandler -= new DORSAVEL.XCT.BLC.Project.ModificationEventHandler(OnModifiedProjectData);
          m_pConfiguration.OnDeviceReferenceModified -= new ConfigEventHandler(DeviceReferenceModified);
        }
        
        m_pConfiguration = value;
        
        if ( m_pConfiguration != null )
        {
          // The workspace save event is attached and detached together with the configuration
          // handlers, so it is only subscribed while a configuration is shown.
          WorkspaceProxy.Workspace.AfterSaveProjectEventHandler += new ProjectEventHandler(AfterSaveProject);

          m_pConfiguration.ModificationController.OnModifiedChangedEventHandler += new System.EventHandler(OnModifiedChangedConfig);
          m_pConfiguration.AfterDownloadConfigEventHandler += new ConfigEventHandler(OnConfigurationDownloaded);
          m_pConfiguration.ModificationController.OnModifiedEventHandler += new DORSAVEL.XCT.BLC.Project.ModificationEventHandler(OnModifiedConfig);
          m_pConfiguration.ConfigData.ProjectData.Project.OnChangeProjectDataEventHandler += new DORSAVEL.XCT.BLC.Project.ModificationEventHandler(OnModifiedProjectData);
          m_pConfiguration.OnDeviceReferenceModified += new ConfigEventHandler(DeviceReferenceModified);
        }

        // UpdateView also runs for a null value: the device box is cleared and the title becomes
        // "...", while the location text and icon keep their previous values because those updates
        // need a configuration.
        UpdateView();

        // Pushes the same configuration to each direct child of each tab page that implements
        // IConfigAssignment, so pages created at construction, when the field was still null,
        // receive the real one here.
        foreach (Control tab in m_TabControl.Controls)
        {
          TabPageAdv tabPage = tab as TabPageAdv;
          if (tabPage != null)
          {
            foreach (Control tabPageControl in tabPage.Controls)
            {
              IConfigAssignment configAssignment = tabPageControl as IConfigAssignment;
              if (configAssignment != null) configAssignment.Configuration = value;
            }
          }
        }
      }
    }

    private void DeviceReferenceModified(IConfiguration sender, EventArgs e)
    {
      // A changed device reference refreshes only the device line, not the location or title.
      UpdateDevice();
    }

    public bool ClosedViaMenuCommand
    {
      set 
      {
        // Write-only; OnCloseConfigTab reads the flag, and it stays set until something sets it
        // back.
        m_bClosedViaMenuCommand = value; 
      }
    }
        
    #endregion

    #region public / protected functions

    protected void InitializeCustom()
    {
      // The device label text is replaced by the resource string, so the designer text is only a
      // placeholder at design time.
      m_pLabelDevice.Text = ServiceProxy.ResourceService.LoadString("Text.Tabbing.HardwareDevice");

      UpdateStyle();

      // Without a main window, no style-change subscription is made and colours are not refreshed
      // later.
      if (ServiceProxy.MainWindow != null)
      {
        ServiceProxy.MainWindow.OnVisualStyleChanged += new EventHandler(OnVisualStyleChanged);
      }
    }

    private void InitializeTabPages()
    {
      TabPageAdv pPage;
      ITabPage pTabPage = null;

      // New pages are numbered after the highest TabIndex already present in the control; e.g.
      // with existing pages at 0 and 2, nextTabIndex becomes 3.
      int nextTabIndex = 0;
      foreach (TabPageAdv existingPage in m_TabControl.TabPages)
      {
        if (nextTabIndex <= existingPage.TabIndex)
          nextTabIndex = existingPage.TabIndex + 1;
      }

      IExtensionManagerNode pTabControlNode = FrameworkApplication.Instance.GetExtensionManager().GetNode("XCT.GUI.TabPage");
      if (pTabControlNode != null)
      {
        // Each item of SubNodes is a KeyValuePair of name and extension node; pairs with a null
        // node are skipped.
        IEnumerator pEnumurator = pTabControlNode.SubNodes;
        pEnumurator.Reset();

        while (pEnumurator.MoveNext())
        {
          IExtensionManagerNode pSubTabNode = null;
          KeyValuePair<string, IExtensionManagerNode> pNodePair = (KeyValuePair<string, IExtensionManagerNode>)pEnumurator.Current;
          if (pNodePair.Value != null)
          {
            pSubTabNode = pNodePair.Value;
            // Any exception from creating or wiring one page is logged, and the loop continues
            // with the next node.
            try
            {
              Object pObj = pSubTabNode.CreateInstance(ErrorPolicy.Throw);
              if (pObj is ITabPage)
              {
                pTabPage = pObj as ITabPage;

                // Objects that are not ITabPage, or whose Interior is not a Control, get no tab
                // page.
                if (!(pTabPage.Interior is Control))
                  continue;
                  
                Control pControl = pTabPage.Interior as Control;
                pControl.Dock = DockStyle.Fill;

                // The page takes its name and TabIndex from nextTabIndex and its caption from
                // TabText, and the ITabPage goes into Tag.
                pPage = new TabPageAdv();
                pPage.SuspendLayout();
                pPage.Location = new Point(1, 1);
                pPage.TabIndex = nextTabIndex;
                pPage.Name = string.Format("TabPage{0}", nextTabIndex);
                pPage.Text = pTabPage.TabText;
                pPage.ThemesEnabled = true;
                pPage.Controls.Add(pControl);
                pPage.ResumeLayout(true);
                // Tag must be set before InsertTabPage, which returns without adding the page when
                // Tag holds no ITabPage; OnVisibilityChanged also finds pages through Tag.
                pPage.Tag = pTabPage;

                InsertTabPage(pPage);
                
                // The configuration goes to the ITabPage object if it accepts one, otherwise to
                // its control.
                if ( pTabPage is IConfigAssignment ) 
                  ( pTabPage as IConfigAssignment ).Configuration = m_pConfiguration;
                else if ( pControl is IConfigAssignment ) 
                  ( pControl as IConfigAssignment ).Configuration = m_pConfiguration;
              }
              pObj = null;
            }
            catch (Exception pException)
            {
              ServiceProxy.Logging.AddEntry(pException);
            }
          }
        }
      }
      // Selects the first tab once all pages are added; with no pages the selection is left alone.
      if (m_TabControl.TabCount > 0)
      {
        m_TabControl.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Insert the given tab page into the tab control.
    /// </summary>
    /// <param name="tabPage">TabPage that has to inserted in the TabControl</param>
    private void InsertTabPage(TabPageAdv tabPage)
    {
      ITabPage page = tabPage.Tag as ITabPage;

      if (page == null)
        return;

      // The page is appended at the end first and then moved to its requested TabPosition if that
      // position is earlier.
      m_TabControl.Controls.Add(tabPage);

      page.VisibilityChanged += OnVisibilityChanged;

      // Negative positions count as 0, and positions at or past the end leave the page last; e.g.
      // with three pages present, a new page asking for 1 is moved from index 3 to 1.
      int lastPosition = m_TabControl.TabCount - 1;
      int newPosition = page.TabPosition;

      if (newPosition < 0)
        newPosition = 0;

      if (newPosition < lastPosition)
      {
        m_TabControl.TabPages.MoveTabPage(lastPosition, newPosition);

        // Later pages that now sit right of their requested position are moved back to it; e.g. if
        // page A already held index 1 with TabPosition 1 and the new page also asks for 1, A is
        // moved back to 1 and the new page ends at 2, so the page added earlier wins a tie.
        for (int i = newPosition + 1; i < m_TabControl.TabCount; i++)
        {
          ITabPage nextPage = ((m_TabControl.TabPages[i]).Tag as ITabPage);

          if (nextPage.TabPosition < i)
            m_TabControl.TabPages.MoveTabPage(i, nextPage.TabPosition);
        }
      }
    }

    private void OnVisibilityChanged(ITabPage page, bool visibility)
    {
      // Hides or shows the tab whose Tag is the reporting page by setting TabVisible; pages that
      // are not found are ignored.
      foreach (TabPageAdv tabPage in m_TabControl.TabPages)
      {
        if (tabPage.Tag == page)
        {
          tabPage.TabVisible = visibility;
          break;
        }
      }
    }

    /// <summary>
    /// Set the background color of the config frame and tab control
    /// to the system value.
    /// </summary>
    protected void UpdateStyle()
    {
      try
      {
        // Colours are reset to the system control colour only when a main window exists;
        // exceptions are logged rather than rethrown, since this runs from the constructor and
        // from the style-change event.
        if (ServiceProxy.MainWindow != null)
        {
          BackColor = SystemColors.Control;
          m_TabControl.BackColor = BackColor;
        }
      }
      catch (System.Exception pException)
      {
        ServiceProxy.Logging.AddEntry(pException);
      }
    }
      
    private void OnVisualStyleChanged(object sender, EventArgs e)
    {
      UpdateStyle();
    }

    private void OnActivated(object sender, EventArgs e)
    {
      // Marks the configuration selected when the form is activated; the counter makes an
      // Activated or Deactivate event raised while Selected is being set do nothing.
      if (!IsBlockedEvents())
      {
        BlockEvents();
        if (m_pConfiguration != null)
        {
          m_pConfiguration.SelectionController.Selected = true;
        }
        UnblockEvents();
      }
    }

    private void OnDeactivate(object sender, EventArgs e)
    {
      // Mirror of OnActivated: clears the selection flag under the same guard.
      if (!IsBlockedEvents())
      {
        BlockEvents();
        if (m_pConfiguration != null)
        {
          m_pConfiguration.SelectionController.Selected = false;
        }
        UnblockEvents();
      }
    }
 
    private void OnLocationDropDown(object sender, EventArgs e)
    {
      // Refreshes the location text under the same blocking guard as activation.
      if (!IsBlockedEvents())
      {
        BlockEvents();
        UpdateLocation();
        UnblockEvents();
      }
    }

    private void OnModifiedChangedConfig(object sender, EventArgs e)
    {
      // Events from any other configuration are ignored.
      if (sender == m_pConfiguration)
      {
        UpdateView();
      }
    }

    private void OnConfigurationDownloaded(IConfiguration sender, EventArgs e)
    {
      if (sender == m_pConfiguration)
      {
        UpdateView();
      }
    }

    private void OnModifiedConfig(IModifiable sender, IModificationEventArgs e)
    {
      if (sender == m_pConfiguration)
      {
        UpdateView();
      }
    }
    
    private void OnModifiedProjectData(IModifiable sender, IModificationEventArgs e)
    {
      // Counts only when the sender is the project reached through this configuration's
      // ConfigData.ProjectData, with each link checked for null first.
      if (sender is IProject && 
          m_pConfiguration != null &&
          m_pConfiguration.ConfigData != null &&
          m_pConfiguration.ConfigData.ProjectData != null &&
          m_pConfiguration.ConfigData.ProjectData.Project == sender)
      {
        UpdateView();
      }
    }

    protected void AfterSaveProject(IProject pProject, EventArgs e)
    {
      // Refreshes title and location after a save of the project this configuration belongs to;
      // saves of other projects are ignored.
      if (m_pConfiguration != null && m_pConfiguration.Project == pProject)
      {
        UpdateView();
      }
    }

    protected void UpdateView()
    {
      // Refreshes the header text boxes first, then the window icon and title.
      UpdateLocation();
      UpdateDevice();
      UpdateTab();
    }

    protected void UpdateLocation()
    {
      if (WorkspaceProxy.Workspace != null && 
        WorkspaceProxy.Workspace.Projects != null && 
        m_pConfiguration != null && 
        m_pConfiguration.Project != null)
      {
        // The project's ToString is the location text; the tooltip repeats it in full in case the
        // box cuts it off.
        m_pTextBoxLocation.Text = m_pConfiguration.Project.ToString();
        toolTip.SetToolTip(m_pTextBoxLocation, m_pTextBoxLocation.Text);
      }
    }

    protected void UpdateDevice()
    {
      if (m_pConfiguration != null && 
          m_pConfiguration.Device != null)
      {
        // E.g. a device named "Unit" with serial number 42 shows "Unit (S/N 42)"; without a
        // configuration or device the box is emptied.
        m_pTextBoxDevice.Text = string.Format("{0} (S/N {1})", m_pConfiguration.Device.Name, m_pConfiguration.Device.SerialNumber);
      }
      else
      {
        m_pTextBoxDevice.Text = "";
      }
    }

    protected void UpdateTab()
    {
      // The icon changes only when TabIcon yields an Icon, and the title only when TabText is
      // non-empty, so a null icon keeps the current one.
      if (( TabIcon as Icon ) != null)
      {
        this.Icon = TabIcon as Icon;
      }
 
      if (!string.IsNullOrEmpty(TabText))
      {
        Text = TabText;
      }
    }

    protected void BlockEvents()
    {
      // A counter rather than a flag, so nested Block/Unblock pairs stay balanced; each
      // BlockEvents needs a matching UnblockEvents or the guarded handlers stay disabled.
      m_iEventBlocking++;
    }

    protected void UnblockEvents()
    {
      m_iEventBlocking--;
    }

    protected bool IsBlockedEvents()
    {
      return m_iEventBlocking > 0;
    }
    #endregion

    #region IDisposable Implementation
    /// <summary>
    /// Dispose object.
    /// </summary>
    public new void Dispose()
    {
      // This method hides Form.Dispose() rather than overriding it, so it runs only when called
      // through a TabbingForm reference; it detaches the configuration handlers before the base
      // dispose.
      if ( m_pConfiguration != null )
      {
        WorkspaceProxy.Workspace.AfterSaveProjectEventHandler -= new ProjectEventHandler(AfterSaveProject);

        m_pConfiguration.ModificationController.OnModifiedChangedEventHandler -= new System.EventHandler(OnModifiedChangedConfig);
        m_pConfiguration.AfterDownloadConfigEventHandler -= new ConfigEventHandler(OnConfigurationDownloaded);
        m_pConfiguration.ModificationController.OnModifiedEventHandler -= new DORSAVEL.XCT.BLC.Project.ModificationEventHandler(OnModifiedConfig);
        
        if ( m_pConfiguration.Project != null )
        {
          m_pConfiguration.Project.OnChangeProjectDataEventHandler -= new DORSAVEL.XCT.BLC.Project.ModificationEventHandler(OnModifiedProjectData);
        }
      }

      // The field is cleared before the base dispose, so later calls find no configuration and
      // detach nothing.
      m_pConfiguration = null;

      base.Dispose();
    }


    private void OnCloseConfigTab(object sender, FormClosingEventArgs e)
    {
      try
      {
        // This is a close started by the close-project command itself, so running the command
        // again is skipped; so is a main window close another view has cancelled already (Mono
        // asks every view even after one cancels).
        if (m_bClosedViaMenuCommand || e.Cancel)
          return;

        // The project comes from the closing form's configuration chain; if any link is null, the
        // command runs with a null project.
        IProject pProject = null;
        TabbingForm pTabbing = sender as TabbingForm;
        if (pTabbing != null && pTabbing.Configuration != null && pTabbing.Configuration.ConfigData != null && pTabbing.Configuration.ConfigData.ProjectData != null)
          pProject = pTabbing.Configuration.ConfigData.ProjectData.Project;

        // The close-project command is fetched by name; if nothing is returned, the form simply
        // closes.
        ICloseProjectCmd pCommand = SAFWrapperProvider.New<ICloseProjectCmd>("Application.GUI.MainWindow.MenuSystem.Items.CloseProjectCmdObject");
        if (pCommand != null)
        {
          pCommand.Project = pProject;

          // The flag is raised only for the duration of Run, so a FormClosing that the command
          // raises on this form returns at once, and later closes run the command again.
          m_bClosedViaMenuCommand = true;
          pCommand.Run();
          m_bClosedViaMenuCommand = false;

          // Cancelling the close-project command also cancels closing this form.
          if (pCommand.UserCanceled) e.Cancel = true;
        }
      }
      catch (System.Exception pException)
      {
        // On failure, the exception is logged and e.Cancel is left as it was, so the close goes
        // ahead unless something else cancelled it.
        ServiceProxy.Logging.AddEntry(pException);
      }
    }
    #endregion
  }
}
