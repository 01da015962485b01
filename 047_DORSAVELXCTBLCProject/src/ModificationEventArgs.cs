/*
 * Event arguments that carry the modified objects. The list passed to the constructor is stored by
 * reference and returned unchanged by Modifications.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  using System;
  using System.Collections.Generic;

  /// <summary />
  public class ModificationEventArgs : EventArgs, IModificationEventArgs
  {
    /// <summary />
    protected IList<IModifiable> m_pModifications;

    /// <summary />
    /// <returns></returns>
    public IList<IModifiable> Modifications
    {
      get { return this.m_pModifications; }
    }

    /// <summary />
    /// <returns></returns>
    public ModificationEventArgs(IList<IModifiable> m)
    {
      this.m_pModifications = m;
    }
  }
}
