/*
 * Menu command that shows the about dialog modally when run and always reports itself as enabled
 * to the menu framework.
 */
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;
using Dorsavel.Base.UI.Framework.Help;
using FunctionLibrary;

namespace DORSAVEL.XCT
{
  public class AboutFormCmd : IMenuCommand
  {
    public void Run()
    {
      AboutForm theAboutForm = new AboutForm();

      theAboutForm.ShowDialog();

    }
    public virtual void OnUpdateUI(IMenuItemContext context)
    {
      context.Enabled = true;
    }
  }
}
