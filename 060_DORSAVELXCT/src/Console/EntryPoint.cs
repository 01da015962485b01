/*
 * Starts the console application only when no other holder owns the named mutex. A second
 * concurrent start returns at once with exit code 0. The first start builds the app and runs it,
 * and the mutex is released when the application domain unloads.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;
using DORSAVEL.XCT;
using System.Reflection;
using FunctionLibrary;

namespace DORSAVEL.XCT.Console
{
	public class EntryPoint
	{
		#region Fields

		private static Mutex m_Mutex;

		#endregion

		#region Member Functions

		[STAThread]
		public static void Main(String[] Args)
		{
			if (IsFirstInstance == false)
			{
				return;
			}

			Application.CurrentCulture = new CultureInfo("en-US", false);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			AppDomain.CurrentDomain.DomainUnload += OnExit;
			XCTConsoleApp app = new XCTConsoleApp(Args);

			// Exceptions from the app are written to the error stream and give a non-zero
			// exit code.
			try
			{
				app.Run();
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.Message);
				Environment.ExitCode = 1;
			}
		}

		#region IsFirstInstance

		private static bool IsFirstInstance
		{
			get
			{
				// The mutex name includes the assembly's display name from Assembly.ToString, so
				// assemblies with different versions get different mutexes.
				m_Mutex = new Mutex(false, "Mutex " + Assembly.GetExecutingAssembly());
				// A zero timeout makes this a non-blocking probe; the mutex stays owned by this
				// thread until OnExit releases it.
				return m_Mutex.WaitOne(TimeSpan.Zero, false);
			}
		}

		#endregion

		#region OnExit

		private static void OnExit(object sender, EventArgs args)
		{
			m_Mutex.ReleaseMutex();
			m_Mutex.Close();
		}

		#endregion

		#endregion
	}
}
