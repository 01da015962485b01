// Stand-in for the registration helper COM class of Interop.Asap1bAccess (RegistrationHelperClass): records
// the applications that register with the driver stack in registrations.txt of the stand-in state folder.
using System.IO;
using System.Linq;

namespace Interop.Asap1bAccess
{
    public class RegistrationHelperClass : IRegistrationHelper
    {
        public void RegisterApplication(string appName)
        {
            string folder = StandInDevice.StateRoot;
            string file = Path.Combine(folder, "registrations.txt");
            Directory.CreateDirectory(folder);
            if (!File.Exists(file) || !File.ReadAllLines(file).Contains(appName))
            {
                File.AppendAllText(file, appName + "\n");
            }
        }
    }
}
