using System;
using System.Windows.Forms;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{
	/// <summary>
	/// Summary description for NullCmd.
	/// </summary>
	public class NullCmd	:
		IContextMenuCommand	
	{
		#region Methoden von ICommand

		/// <summary>
		/// Diese Methode wird aufgerufen, wenn der Benutzer die UI anwählt.
		/// Die Methode prüft die Laufzeitbedingungen und setzt den Context
		/// auf die nun gültigen Zustände.
		/// </summary>
		/// <param name="context"></param>
		public virtual void OnUpdateUI( IMenuItemContext context )
		{
			// Kept disabled, so Run is never reached from the menu.
			context.Enabled = false;
		}


		/// <summary>
		/// Diese Methode führt das Command aus
		/// </summary>
		public void Run()
		{		
		}

		#endregion

		#region IContextMenuCommand Member
		/// <summary>
		/// Diese Methode wird aufgerufen, bevor das Command im Contextmenü erzeugt wird.
		/// Die Methode setzt den korrekten Context des Commands
		/// </summary>
		/// <param name="context">Object, welches den Context des Menu-Commands darstellt
		/// Das Object ist abhängig von der Contextsensitivität des Commands
		/// 
		/// </param>
		public void SetContext( object context )
		{
		}
		#endregion
	} // class NullCmd


} // namespace DORSAVEL.XCT.UIP.HardwareList
