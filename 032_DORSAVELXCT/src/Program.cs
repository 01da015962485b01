using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;

// You can have several entry points. You can choose the one to use
// from the project properties.

namespace DORSAVEL.XCT
{
  public class EntryPoint
  {
    static Mutex m_Mutex;
    static FileStream m_Lock;
    /// <summary>
    /// Each read creates a new mutex and tries to take it without waiting. It is true only when no
    /// other instance holds it. The name comes from the assembly's full name, which includes its
    /// version.
    /// </summary>
    static bool IsFirstInstance
    {
        get
      {
        m_Mutex = new Mutex(false, "Mutex "+Assembly.GetExecutingAssembly().ToString());

        // Under Mono a named mutex is seen by its own process only; a lock on a file of the same name in
        // the temp folder is seen by every process and ends with the process that holds it.
        try { m_Lock = new FileStream(Path.Combine(Path.GetTempPath(), "Mutex " + Assembly.GetExecutingAssembly().GetName().Name), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite); m_Lock.Lock(0, 1); }
        catch (IOException) { return false; }

        return m_Mutex.WaitOne(TimeSpan.Zero, false);
      }
    }

    [STAThread]
    public static void Main(string[] Args)
    {
			if (IsFirstInstance)
			{
				// en-US applies until XCT sets the user's culture in OnInitialize.
				System.Windows.Forms.Application.CurrentCulture = new System.Globalization.CultureInfo("en-US", false);
				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

				AppDomain.CurrentDomain.DomainUnload += new EventHandler(OnExit);

				XCT application = new XCT(Args);

				try
				{
					application.Run(RunMode.StandAlone);
				}
				catch (Exception) 
        {
        }
      }
    }
    /// <summary>
    /// Releases the mutex taken in IsFirstInstance so the next start succeeds.
    /// </summary>
    private static void OnExit(object sender, EventArgs args) 
    {
      m_Mutex.ReleaseMutex();
      m_Mutex.Close();
    }
  }
}
