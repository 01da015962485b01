/*
 * Replaces control text with the output of the string utility service's Parse. A ListView has its
 * own Text and every item's sub-item texts parsed instead. RecursionLevel.Recursive also descends
 * through all child controls.
 */
using Solrolin.Framework.Core;
using System.Windows.Forms;

namespace Solrolin.Framework.Base
{
	public sealed class ResourceHelper
	{
		/// <summary>
		/// The private constructor leaves only the static methods usable.
		/// </summary>
		private ResourceHelper()
		{
		}

		private static void Localize(ListView listView)
		{
			listView.Text = ServiceProvider.StringUtilityService.Parse(listView.Text);
			for ( int i = 0 ; i < listView.Items.Count ; i++ )
			{
				// SubItems includes the item's first column, so the item's own text is parsed as
				// well.
				for ( int j = 0 ; j < listView.Items[i].SubItems.Count ; j++ )
				{
					listView.Items[i].SubItems[j].Text = ServiceProvider.StringUtilityService.Parse(listView.Items[i].SubItems[j].Text);
				}
			}
		}

		public static void Localize(Control control, RecursionLevel level)
		{
			// A null control is ignored, including a null child met while recursing.
			if ( control == null )
			{
				return;
			}
			ListView listView = control as ListView;
			if ( listView != null )
			{
				Localize(listView);
			}
			else
			{
				control.Text = ServiceProvider.StringUtilityService.Parse(control.Text);
			}
			if ( level == RecursionLevel.Recursive )
			{
				for ( int i = 0 ; i < control.Controls.Count ; i++ )
				{
					Localize(control.Controls[i], level);
				}
			}
		}
	}
}
