/*
 * Keeps an ordered list of device models and connects each added model to the list and its
 * workspace. Add and Insert ignore null and duplicate models. For an accepted model they raise the
 * before event, store the model, register its model data under its name, set its workspace, make
 * the list the parent of its modification controller and the workspace the parent of its selection
 * controller, mark the list modified, then raise the on and after events. Remove raises the remove
 * events and, only when the model was actually in the list, unregisters it and clears its
 * workspace and modification parent.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using DORSAVEL.XCT.ASC.Logging;

  /// <summary />
  public class ModelList : IModelList
  {
    /// <summary />
    protected List<IModel> m_pModels;

    /// <summary />
    protected IWorkspace m_pWorkspace;

    private IModificationController m_pModificationController;

    /// <summary />
    public event ModelEventHandler BeforeAddModelEventHandler;

    /// <summary />
    public event ModelEventHandler OnAddModelEventHandler;

    /// <summary />
    public event ModelEventHandler AfterAddModelEventHandler;

    /// <summary />
    public event ModelEventHandler BeforeRemoveModelEventHandler;

    /// <summary />
    public event ModelEventHandler OnRemoveModelEventHandler;

    /// <summary />
    public event ModelEventHandler AfterRemoveModelEventHandler;

    /// <summary />
    public ModelList()
    {
      // Construction failures are logged and swallowed. If the list field was never assigned,
      // later calls on it fail.
      try
      {
        ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of a list of device models.", LoggingLevel.Verbose);
        this.m_pModels = new List<IModel>();
        this.m_pWorkspace = null;
        this.m_pModificationController = new ModificationController();
        this.m_pModificationController.Owner = this;
        ServiceProxy.Logging.AddEntry("Initialized a new instance of a list of device models.", LoggingLevel.Verbose);
      }
      catch (System.Exception e)
      {
        ServiceProxy.Logging.AddEntry(e);
      }
    }

    /// <summary />
    /// <returns></returns>
    public int Count
    {
      get { return this.m_pModels.Count; }
    }

    /// <summary />
    public bool IsReadOnly
    {
      get { return false; }
    }

    /// <summary />
    /// <returns></returns>
    public IWorkspace Workspace
    {
      get { return this.m_pWorkspace; }
      set { this.m_pWorkspace = value; }
    }

    /// <summary />
    /// <returns></returns>
    public IModificationController ModificationController
    {
      get { return this.m_pModificationController; }
    }

    /// <summary />
    /// <param name="array"></param>
    /// <param name="index"></param>
    public void CopyTo(IModel[] array, int index)
    {
      // This delegates to List.CopyTo, which throws when the array is null, the index is negative,
      // or too little room is left after the index.
      this.m_pModels.CopyTo(array, index);
    }

    /// <summary />
    /// <returns></returns>
    public IEnumerator<IModel> GetEnumerator()
    {
      return this.m_pModels.GetEnumerator();
    }

    /// <summary />
    /// <returns></returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.m_pModels.GetEnumerator();
    }

    /// <summary />
    /// <param name="identifier"></param>
    /// <returns></returns>
    public IModel Create(string identifier)
    {
      // A null identifier is logged as "..."; an empty one is logged as is.
      ServiceProxy.Logging.AddEntry(string.Format("Begin to create the device model \"{0}\" via the corresponding list.", identifier != null ? identifier : "..."), LoggingLevel.Verbose);
      // Create only builds the model with fresh model data and does not add it to the list. New
      // below both creates and adds.
      Model pModel = new Model();
      pModel.InitializeModelData();
      pModel.Identifier = identifier;
      ServiceProxy.Logging.AddEntry(string.Format("Created the device model \"{0}\" via the corresponding list.", identifier != null ? identifier : "..."), LoggingLevel.Verbose);
      return pModel;
    }

    /// <summary />
    /// <param name="identifier"></param>
    /// <returns></returns>
    public IModel New(string identifier)
    {
      IModel pModel = this.Create(identifier);
      this.Add(pModel);
      return pModel;
    }
    
    /// <summary />
    /// <param name="m"></param>
    /// <returns></returns>
    public void Add(IModel m)
    {
      // Duplicates are detected with List.Contains, so the model's own equality decides. Adding
      // the same instance twice has no effect.
      if (m != null && !this.Contains(m))
      {
        ServiceProxy.Logging.AddEntry(string.Format("Begin to add the device model \"{0}\" to the corresponding list.", string.IsNullOrEmpty(m.Name) ? "..." : m.Name), LoggingLevel.Verbose);
        // The before event fires while the model is not yet in the list. The on and after events
        // fire only after it is stored and wired up.
        if (BeforeAddModelEventHandler != null)
        {
          BeforeAddModelEventHandler(m, new EventArgs());
        }
        
        this.m_pModels.Add(m);

        // The model is registered under its name at this moment. A name that changes later is not
        // re-registered here.
        ConfigFeaturesInfoProvider.RegisterModel(m.ModelData, m.Name);

        // The workspace is copied at add time. Setting Workspace on the list afterwards does not
        // update models that are already in it.
        m.Workspace = this.Workspace;
        m.ModificationController.Parent = this;
        m.SelectionController.Parent = this.Workspace;

        this.ModificationController.Modified = true;
        
        if (OnAddModelEventHandler != null)
        {
          OnAddModelEventHandler(m, new EventArgs());
        }

        if (AfterAddModelEventHandler != null)
        {
          AfterAddModelEventHandler(m, new EventArgs());
        }
        ServiceProxy.Logging.AddEntry(string.Format("Added the device model \"{0}\" to the corresponding list.", string.IsNullOrEmpty(m.Name) ? "..." : m.Name), LoggingLevel.Verbose);
      }
    }

    /// <summary />
    /// <param name="i"></param>
    /// <param name="m"></param>
    /// <returns></returns>
    public void Insert(int i, IModel m)
    {
      if (m != null && !this.Contains(m))
      {
        ServiceProxy.Logging.AddEntry(string.Format("Begin to insert the device model \"{0}\" into the corresponding list.", string.IsNullOrEmpty(m.Name) ? "..." : m.Name), LoggingLevel.Verbose);
        if (this.BeforeAddModelEventHandler != null)
        {
          this.BeforeAddModelEventHandler(m, new EventArgs());
        }
        
        // List.Insert throws ArgumentOutOfRangeException for an index below 0 or above Count. The
        // before event has already fired by then.
        this.m_pModels.Insert(i, m);

        ConfigFeaturesInfoProvider.RegisterModel(m.ModelData, m.Name);

        m.Workspace = this.Workspace;
        m.ModificationController.Parent = this;
        m.SelectionController.Parent = this.Workspace;

        this.ModificationController.Modified = true;

        if (OnAddModelEventHandler != null)
        {
          OnAddModelEventHandler(m, new EventArgs());
        }

        if (AfterAddModelEventHandler != null)
        {
          AfterAddModelEventHandler(m, new EventArgs());
        }
        ServiceProxy.Logging.AddEntry(string.Format("Inserted the device model \"{0}\" into the corresponding list.", string.IsNullOrEmpty(m.Name) ? "..." : m.Name), LoggingLevel.Verbose);
      }
    }
    
    /// <summary />
    /// <param name="m"></param>
    /// <returns></returns>
    public bool Remove(IModel m)
    {
      bool bReturn = false;

      if (m != null)
      {
        ServiceProxy.Logging.AddEntry(string.Format("Begin to remove the device model \"{0}\" from the corresponding list.", string.IsNullOrEmpty(m.Name) ? "..." : m.Name), LoggingLevel.Verbose);
        // The before, on and after remove events fire for any non-null model, even one that is not
        // in the list. Only the return value tells whether anything was removed.
        if (this.BeforeRemoveModelEventHandler != null)
        {
          this.BeforeRemoveModelEventHandler(m, new EventArgs());
        }

        // List.Remove removes only the first equal entry and returns false when there is none. In
        // that case no unregistration or Modified change happens.
        bReturn = this.m_pModels.Remove(m);
        
        if (bReturn)
        {
          ConfigFeaturesInfoProvider.UnregisterModel(m.ModelData);

          m.Workspace = null;
          // Only the modification parent is reset here; the selection controller's parent is left
          // as it is.
          m.ModificationController.Parent = null;
          this.ModificationController.Modified = true;
        }

        if (OnRemoveModelEventHandler != null)
        {
          OnRemoveModelEventHandler(m, new EventArgs());
        }

        if (AfterRemoveModelEventHandler != null)
        {
          AfterRemoveModelEventHandler(m, new EventArgs());
        }
        ServiceProxy.Logging.AddEntry(string.Format("Removed the device model \"{0}\" from the corresponding list.", string.IsNullOrEmpty(m.Name) ? "..." : m.Name), LoggingLevel.Verbose);
      }
      
      return bReturn;
    }

    /// <summary />
    /// <param name="m"></param>
    /// <returns></returns>
    public bool Contains(IModel m)
    {
      return this.m_pModels.Contains(m);
    }

    /// <summary />
    /// <param name="identifier"></param>
    /// <returns></returns>
    public IModel Find(string identifier)
    {
      foreach (IModel m in this)
      {
        // The comparison ignores case and returns the first match in list order; for example,
        // "abc" finds a model identified as "ABC". Null is returned when none match.
        if (String.Compare(m.Identifier, identifier, true) == 0)
        {
          return m;
        }
      }

      return null;
    }

    /// <summary />
    /// <returns></returns>
    public void Clear()
    {
      this.Clear(true);
    }

    public void Clear(bool bDisposing)
    {
      ServiceProxy.Logging.AddEntry("Begin to remove all device models from the corresponding list.", LoggingLevel.Verbose);
      // All removals run between BeginModification and EndModification on the list's own
      // controller, while each Remove still sets Modified.
      this.ModificationController.BeginModification();
      
      while (this.Count > 0)
      {
        // A fresh enumerator is taken on every pass, because Remove changes the list and a List
        // enumerator cannot be used after the list changes. Current is read right after MoveNext,
        // so it still refers to the removed model.
        IEnumerator<IModel> pEnumerator = this.GetEnumerator();
        pEnumerator.MoveNext();
        this.Remove(pEnumerator.Current);
        // The removed model is disposed only when bDisposing is true and the model implements
        // IDisposable. The parameterless Clear passes true.
        if (bDisposing && pEnumerator.Current is IDisposable)
        {
          (pEnumerator.Current as IDisposable).Dispose();
        }
      }

      this.ModificationController.EndModification();
      ServiceProxy.Logging.AddEntry("Removed all device models from the corresponding list.", LoggingLevel.Verbose);
    }

    /// <summary />
    /// <returns></returns>
    public IModel[] ToArray()
    {
      // The result is a new array. Later changes to the list do not affect it.
      return this.m_pModels.ToArray();
    }
  }
}
