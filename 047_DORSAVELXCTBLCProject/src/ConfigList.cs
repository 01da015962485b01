/*
 * Keeps an ordered list of configurations that belong to one project and keeps each member wired
 * to that project. Add and Insert link a configuration to the list's project and controllers, mark
 * the list modified, send an AddMember notification, raise the add events and log the change.
 * Remove undoes the links, sends a RemoveMember notification and raises the remove events. Clear
 * removes members one at a time inside a BeginModification/EndModification block and can dispose
 * each one. Set Project before adding, because a configuration takes the project at the moment it
 * is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// <para>Collection of configurations.</para>
  /// </summary>
  /// 
  /// <version>1.0.0</version>
  /// <release>6, 1</release>
  /// 
  /// <cbradiant:refID>[EA-UID]87729611-3c77-4e0e-8c22-99a9e3994488</cbradiant:refID>
  public class ConfigList
    : IConfigList, ICollection<IConfiguration>, IModifiable, INotifiable, IProjectAssignment
  {
    #region Events

    /// <cbradiant:refID>[EA-UID]21273e2c-c0f1-4b2f-8eff-23787f403fc8</cbradiant:refID>
    public event ConfigEventHandler BeforeAddConfigEventHandler;

    /// <cbradiant:refID>[EA-UID]dc1c9ef3-f1ce-47c4-bca9-9a8ed4175c34</cbradiant:refID>
    public event ConfigEventHandler OnAddConfigEventHandler;
    
    /// <summary>
    /// Raised after OnAddConfigEventHandler by both Add and Insert, with the configuration as
    /// sender.
    /// </summary>
    public event ConfigEventHandler AfterConfigurationAdded;

    /// <cbradiant:refID>[EA-UID]b3fedaa3-8846-45b6-a487-c263a889893b</cbradiant:refID>
    public event ConfigEventHandler BeforeRemoveConfigEventHandler;

    /// <cbradiant:refID>[EA-UID]9fdf52e0-9ca5-4e2b-b122-b2a866169406</cbradiant:refID>
    public event ConfigEventHandler OnRemoveConfigEventHandler;

    /// <summary>
    /// Raised for any non-null argument to Remove, even when it was not in the list.
    /// </summary>
    public event ConfigEventHandler AfterConfigurationRemoved;

    #endregion

    #region Operations

    /// <summary>
    /// The list is the Owner of its own modification and notification controllers. An exception
    /// during setup is logged and not rethrown.
    /// </summary>
    public ConfigList()
    {
      try
      {
        m_pConfigurations = new List<IConfiguration>();
        // Stays null until the Project setter runs; the log lines then show "..." as the project
        // name.
        m_pProject = null;

        m_pModificationController = new ModificationController();
        m_pModificationController.Owner = this;

        m_pNotificationController = new NotificationController();
        m_pNotificationController.Owner = this;
      }
      catch (Exception ex)
      {
        ServiceProxy.Logging.AddEntry(ex);
      }
    }
    #endregion

    #region Implementation of ICollection

    /// <cbradiant:refID>[EA-UID]afa05f37-8d37-41ce-abe7-c6bdc40f560c</cbradiant:refID>
    public int Count
    {
      get
      {
        return m_pConfigurations.Count;
      }
    }

    /// <cbradiant:refID>[EA-UID]e8dbc217-6bf1-4bca-bd75-43e9dd0cb2e6</cbradiant:refID>
    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <cbradiant:refID>[EA-UID]38d9f145-d400-457d-9820-390609dc2c72</cbradiant:refID>
    public void CopyTo(IConfiguration[] array, int index)
    {
      m_pConfigurations.CopyTo(array, index);
    }

    /// <cbradiant:refID>[EA-UID]9ab798ec-0ab2-4dec-8027-8f4332342897</cbradiant:refID>
    public IEnumerator<IConfiguration> GetEnumerator()
    {
      // Returns the enumerator of the inner list. Adding or removing while it is in use makes it
      // throw on the next MoveNext, which is why Clear gets a new one on each pass.
      return m_pConfigurations.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_pConfigurations.GetEnumerator();
    }
    #endregion

    #region Implementation of IConfigList

    /// <cbradiant:refID>[EA-UID]7B73DF54-585B-4b72-BB3E-88BC02B3434D</cbradiant:refID>
    public IProject Project
    {
      get
      {
        return m_pProject;
      }
      set
      {
        // Only the list's own reference changes; configurations already in the list keep the
        // project they were given when added.
        m_pProject = value;
      }
    }

    /// <cbradiant:refID>[EA-UID]5f882ba7-dd02-494e-85ef-922292c51e9f</cbradiant:refID>
    public IConfiguration Create(string identifier)
    {
      // Builds a configuration without adding it, using the identifier as both Identifier and
      // Name, so Create("A") gives Identifier "A" and Name "A". New calls this and then Add.
      IConfiguration configuration = new Configuration(m_pProject);
      configuration.Identifier = identifier;
      configuration.Name = identifier;
      return configuration;
    }
    
    /// <cbradiant:refID>[EA-UID]3abaf4c1-5efb-4959-8826-9833e94adca5</cbradiant:refID>
    public IConfiguration New(string identifier)
    {
      IConfiguration configuration = this.Create(identifier);
      this.Add(configuration);
      return configuration;
    }

    /// <cbradiant:refID>[EA-UID]b96f7eac-1ef8-4566-8608-953f619defc1</cbradiant:refID>
    public void Add(IConfiguration c)
    {
      // A null argument or an element the list already holds (by List.Contains equality) is
      // skipped without events or log entries.
      if ((c != null) && (!Contains(c)))
      {
        // Protocol
        string name      = (false == string.IsNullOrEmpty(c.Name))               ? c.Name               : "...";
        string nameOwner = (null != this.Project) ? this.Project.Name : "...";

        if (null != BeforeAddConfigEventHandler)
        {
          // Runs before the list changes, so handlers still see the old Count and the
          // configuration is not yet linked.
          BeforeAddConfigEventHandler(c, new EventArgs());
        }

        m_pConfigurations.Add(c);

                // Inits
                c.Project = this.Project;
        // Modification changes of the configuration go up to this list, while selection and
        // notification go to the project, which is null if Project was not set.
        c.ModificationController.Parent = this;
        c.SelectionController.Parent = this.Project;
        c.NotificationController.Parent = this.Project;
        
        // Notifications
        this.ModificationController.Modified = true;
        // The list is marked modified before the add events fire, so handlers already see the
        // changed state.
        this.NotificationController.Notify(c, new ConfigNotifyEventArgs(ConfigNotification.AddMember));

        if (null != OnAddConfigEventHandler)
        {
          OnAddConfigEventHandler(c,new EventArgs());
        }

        //fire if there is any listener
        if (null != AfterConfigurationAdded)
        {
          AfterConfigurationAdded(c, new EventArgs());
        }

        // Protocol
        ServiceProxy.Logging.AddResourceEntry("Text.Configuration.AddedToProject", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Info, new object[] { name, nameOwner });          
      }
    }

    /// <cbradiant:refID>[EA-UID]2aeec00d-eeb5-41f7-aab9-e0e5800e9f29</cbradiant:refID>
    public void Insert(int i, IConfiguration c)
    {
      // Same steps as Add, but at position i. An i outside 0..Count makes List.Insert throw after
      // BeforeAddConfigEventHandler has already run.
      if ((c != null) && (this.Contains(c) == false))
      {
        // Protocol
        string name     = (false == string.IsNullOrEmpty(c.Name)) ? c.Name : "...";
        string nameProject = (null != this.Project) ? this.Project.Name : "...";

        ServiceProxy.Logging.AddEntry(string.Format("Begin to insert the configuration \"{0}\" into the project \"{1}\".", name, nameProject), DORSAVEL.XCT.ASC.Logging.LoggingLevel.Detail);

        if (null != BeforeAddConfigEventHandler)
        {
          BeforeAddConfigEventHandler(c, new EventArgs());
        }

        // Takes position i and moves the later elements back by one.
        m_pConfigurations.Insert(i, c);

                // Inits
                c.Project = this.Project;
        c.ModificationController.Parent = this;
        c.SelectionController.Parent = this.Project;
        c.NotificationController.Parent = this.Project;
        
        // Notifications
        this.ModificationController.Modified = true;
        this.NotificationController.Notify(c, new ConfigNotifyEventArgs(ConfigNotification.AddMember));

        if (null != OnAddConfigEventHandler)
        {
          OnAddConfigEventHandler(c,new EventArgs());
        }
        //fire if there is any listener
        if (null != AfterConfigurationAdded)
        {
          AfterConfigurationAdded(c, new EventArgs());
        }

        // Protocol
        ServiceProxy.Logging.AddResourceEntry("Text.Configuration.InsertedIntoProject", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Info, new object[] { name, nameProject });          
      }
    }

    /// <cbradiant:refID>[EA-UID]75e814a4-6595-43d6-93fe-a939d4326a1a</cbradiant:refID>
    public bool Remove(IConfiguration c)
    {
      bool removed = false;

      // Unlike Add, the remove events and log entries below run for any non-null argument, whether
      // or not it is a member.
      if (c != null)
      {
        // Protocol
        string name      = ((false == string.IsNullOrEmpty(c.Name)) ? c.Name : "...");
        string nameOwner = (null != this.Project) ? this.Project.Name : "...";

        ServiceProxy.Logging.AddEntry(string.Format("Begin to remove the configuration \"{0}\" from the project \"{1}\".", name, nameOwner), DORSAVEL.XCT.ASC.Logging.LoggingLevel.Detail);

        if (null != BeforeRemoveConfigEventHandler)
        {
          // Raised before the list is checked, so handlers may get a configuration that is not in
          // the list.
          BeforeRemoveConfigEventHandler(c, new EventArgs());
        }

        removed = m_pConfigurations.Remove(c);

        if (removed)
        {
          // The plausibility check runs right after the configuration leaves the list, before its
          // parent links are cut and before listeners are told. It reads the project data, so it
          // is skipped while m_pProject is not set.
          if (null != m_pProject)
          {
            m_pProject.ProjectData.PlausibilityCheck();
          }
          // The links are cut only if the configuration still points to this list's project. For
          // example, with c.Project = P2 and this list's Project = P1, Parent and Project stay as
          // they are.
          if (c.Project == this.Project)
          {
            c.ModificationController.Parent = null;
          }

          // Notifications
          this.ModificationController.Modified = true;
          this.NotificationController.Notify(c, new ConfigNotifyEventArgs(ConfigNotification.RemoveMember));

          // Inits
          if (c.Project == this.Project)
          {
            // Cleared after the RemoveMember notification, so listeners can still read c.Project.
            c.Project = null;
          }
        }
        
        // Raised even when removed is false.
        if (null != OnRemoveConfigEventHandler)
        {
          OnRemoveConfigEventHandler(c, new EventArgs());
        }
        
        //fire if there is any listener
        if (null != AfterConfigurationRemoved)
        {
          AfterConfigurationRemoved(c, new EventArgs());
        }

        // Protocol
        ServiceProxy.Logging.AddResourceEntry("Text.Configuration.RemovedFromProject", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Info, new object[] { name, nameOwner });          
      }
      // True only when the configuration was found in the list and taken out.
      return removed;
    }

    /// <cbradiant:refID>[EA-UID]766d75a4-6b14-4ea8-aecd-1b3728e1a6e1</cbradiant:refID>
    public bool Contains(IConfiguration c)
    {
      // Uses the element's equality as List.Contains does. Add and Insert depend on this to reject
      // duplicates.
      return m_pConfigurations.Contains(c);
    }

    /// <cbradiant:refID>[EA-UID]059c6d7f-5080-40b1-b3b1-e13cf8a5a7e8</cbradiant:refID>
    public IConfiguration Find(string identifier)
    {
      // For each configuration in this list ...
      foreach (IConfiguration c in this)
      {
        // ... compare the identifier.
        // => The first equal configuration will be returned.
        // => Remark more than one configuration can have the same identifier!
        //
        if (String.Compare(c.Identifier, identifier, true) == 0)
        {
          // The comparison ignores case, so a search for "alpha" returns a configuration whose
          // identifier is "ALPHA".
          return c;
        }
      }
      // Returned when the list is empty or no identifier matches.
      return null;
    }

    /// <cbradiant:refID>[EA-UID]9974b8b8-7d02-4b92-8d46-974728a05e68</cbradiant:refID>
    public void Clear()
    {
      // Clearing through the parameterless method also disposes every removed configuration.
      Clear(true);
    }

    /// <cbradiant:refID>[EA-UID]0ce13217-fd0e-4a60-8050-7e2626b3eb31</cbradiant:refID>
    public void Clear(bool bDisposing)
    {
      // Protocol
      string nameOwner = (null != this.Project) ? this.Project.Name : "...";

      ServiceProxy.Logging.AddEntry(string.Format("Begin to remove all configurations from the project \"{0}\".", nameOwner), DORSAVEL.XCT.ASC.Logging.LoggingLevel.Detail);
      
      // blocks the modification controller
      this.ModificationController.BeginModification();

      // The loop runs on Count instead of foreach, because each Remove changes the list. Each pass
      // takes the current first element.
      while( Count > 0 )
      {
        // A fresh enumerator is needed on each pass, because the Remove in the previous pass made
        // the old one unusable.
        IEnumerator<IConfiguration> enumerator = this.GetEnumerator();
        enumerator.MoveNext();

        Remove(enumerator.Current);

        // After Remove, Current still holds the element read by MoveNext. Disposal therefore comes
        // after the remove events, so listeners see a configuration that has not been disposed
        // yet.
        if (bDisposing && (enumerator.Current != null))
        {
          enumerator.Current.Dispose();
        }
      } //while           

      // remove block
      this.ModificationController.EndModification(); 

      // Protocol
      ServiceProxy.Logging.AddResourceEntry("Text.Configuration.RemovedAllFromProject", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Info, new object[] {nameOwner});          
    } //Clear

    #endregion

    /// <cbradiant:refID>[EA-UID]3f86c8c4-339c-4684-b902-0c2e3cd928a3</cbradiant:refID>
    public IConfiguration this[int index]
    {
      get
      {
        // Read-only access by position; an index outside 0..Count-1 makes List throw
        // ArgumentOutOfRangeException.
        return m_pConfigurations[index];
      }
    }

    #region Implementation of IModifiable

    /// <cbradiant:refID>[EA-UID]9e56b0f5-e052-443b-8c46-1ebe71cc0a57</cbradiant:refID>
    public IModificationController ModificationController
    {
      get
      {
        return m_pModificationController;
      }
    }
    #endregion

    #region Implementation of INotifiable

    /// <cbradiant:refID>[EA-UID]b94b31f6-ecbf-42a4-8ada-30a4df8f9110</cbradiant:refID>
    public INotificationController NotificationController
    {
      get
      {
        return m_pNotificationController;
      }
    }

    #endregion

    #region Attributes

    /// <cbradiant:refID>[EA-UID]c48150bd-fdd5-42db-95b8-24c9f66e9c8d</cbradiant:refID>
    protected List<IConfiguration> m_pConfigurations;

    /// <cbradiant:refID>[EA-UID]A0E8335C-5034-4bcc-A641-60CF99A44A9F</cbradiant:refID>
    protected IProject m_pProject;

    /// <cbradiant:refID>[EA-UID]b18c1457-06b8-4b5e-b0ae-2930462b4ed8</cbradiant:refID>
    private IModificationController m_pModificationController;

    /// <cbradiant:refID>[EA-UID]c2708811-af34-4c3d-a281-401613b1bf02</cbradiant:refID>
    private INotificationController m_pNotificationController;
    #endregion
  }
}
