/*
 * Holds a device model: a stored identifier, model data created on demand through the wrapper
 * provider, the owning workspace, and a modification controller and a selection controller that
 * this model owns. Identifier and Name fall back on each other. Identifier returns the model
 * data's name while the stored identifier is empty, and Name returns the stored identifier while
 * the model data or its name is missing.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  using DORSAVEL.XCT.ASC.Logging;
  using FunctionLibrary;
  using FunctionLibrary.SAFWrapping;

  /// <summary />
  public class Model : IModel
  {
    /// <summary />
    protected string m_strIdentifier;

    /// <summary />
    protected DORSAVEL.XCT.BLC.Model.IModelData m_pModelData;

    /// <summary />
    protected IWorkspace m_pWorkspace;

    private IModificationController m_pModificationController;

    private ISelectionController m_pSelectionController;

    /// <summary />
    public Model()
    {
      // Any exception during construction is logged and swallowed, so a model can exist with some
      // fields left unset.
      try
      {
        ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of a device model.", LoggingLevel.Verbose);
        this.m_strIdentifier = "";
        this.m_pWorkspace = null;
        this.m_pModificationController = new ModificationController();
        this.m_pModificationController.Owner = this;
        this.m_pSelectionController = new SelectionController();
        this.m_pSelectionController.Owner = this;
        ServiceProxy.Logging.AddEntry("Initialized a new instance of a device model.", LoggingLevel.Verbose);
      }
      catch (System.Exception e)
      {
        ServiceProxy.Logging.AddEntry(e);
      }
    }

    public void InitializeModelData()
    {
      // Each call replaces any model data created or assigned before.
      this.m_pModelData = SAFWrapperProvider.New<DORSAVEL.XCT.BLC.Model.IModelData>("XCT.BLC.ModelData");
    }

    public IWorkspace Workspace
    {
      get { return this.m_pWorkspace; }
      set { this.m_pWorkspace = value; }
    }

    public string Identifier
    {
      get
      {
        // For example, with an empty stored identifier and ModelName "A", Identifier returns "A".
        // Once an identifier is stored, it wins over the model name.
        if ( System.String.IsNullOrEmpty(this.m_strIdentifier) && this.m_pModelData != null)
        {
          return this.m_pModelData.ModelName;
        }

        return this.m_strIdentifier;
      }
      set { this.m_strIdentifier = value; }
    }

    public string Name
    {
      get 
      { 
        if (this.m_pModelData == null || System.String.IsNullOrEmpty(this.m_pModelData.ModelName))
        {
          return this.m_strIdentifier;
        }

        return this.m_pModelData.ModelName;
      }
      set
      {
        // Without model data, a new name is discarded and the stored identifier is left unchanged.
        if (this.m_pModelData != null)
        {
          this.m_pModelData.ModelName = value;
        }
      }
    }

    public DORSAVEL.XCT.BLC.Model.IModelData ModelData
    {
      get { return this.m_pModelData; }
      set { this.m_pModelData = value; }
    }

    public IModificationController ModificationController
    {
      get { return this.m_pModificationController; }
    }

    public ISelectionController SelectionController
    {
      get { return this.m_pSelectionController; }
    }
  }
}
