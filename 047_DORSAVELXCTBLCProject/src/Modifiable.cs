/*
 * Gives an object a modification controller of its own, created in the constructor with this
 * object set as its owner.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary />
  public class Modifiable : IModifiable
  {
    private IModificationController m_pModificationController;

    /// <summary />
    public Modifiable()
    {
      this.m_pModificationController = new ModificationController();
      this.m_pModificationController.Owner = this;
    }

    /// <summary />
    public IModificationController ModificationController
    {
      get { return this.m_pModificationController; }
    }
  }
}
