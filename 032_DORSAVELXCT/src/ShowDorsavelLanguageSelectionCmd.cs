/*
 * Menu command, always enabled, that shows the language selection dialog. Only when the dialog
 * closes with OK and returns a non-empty language ID does it pass that ID to
 * SetApplicationLanguage.
 */
using System.Windows.Forms;
using DORSAVEL.XCT.Dialogs;
using FunctionLibrary;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT
{
	public class ShowDorsavelLanguageSelectionCmd : IMenuCommand
	{
		public void OnUpdateUI(IMenuItemContext context)
		{
			context.Enabled = true;
		}

		// called when menu item is clicked
		public void Run()
		{
			var dlg = new LanguageSelectionDlg();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string sel = dlg.SelectedLanguage;

				if (!string.IsNullOrEmpty(sel))
				{
					DorsavelGeneralDll.SetApplicationLanguage(sel);
				}
			}
		}
	}
}
