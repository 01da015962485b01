/*
 * View-closing event arguments with writable Cancel and Hide flags.
 */
namespace Solrolin.Framework.Core.GAL
{
    public interface IMainWindowViewClosingEventArguments : IMainWindowViewEventArguments
    {
      bool Cancel { get; set; }

      bool Hide { get; set; }
    }
}
