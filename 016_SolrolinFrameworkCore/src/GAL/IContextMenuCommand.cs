/*
 * Menu command that is also the framework's parameterless ICommand, pinned by the alias, with
 * SetContext added.
 */
using System.Runtime.InteropServices;
using Solrolin.Framework.Core.Commands;
using ICommand=Solrolin.Framework.Core.Commands.ICommand;

namespace Solrolin.Framework.Core.GAL
{
  /// <summary>
  /// Represents a context menu command.
  /// </summary>
  [Guid("0BE71917-A364-404e-8DDC-94F375E27285")]
  public interface IContextMenuCommand : IMenuCommand, ICommand
  {
    void SetContext(object context);
  }
}
