/*
 * Finds other running instances of this program by matching the current process name and excluding
 * the current process by Id; ExistOtherRunningProcesses reports whether there are any.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace MelsaTor.Win.Helpers
{
    public static class ProcessHelper
    {
        public static bool ExistOtherRunningProcesses()
        {
            if (GetOtherRunningProcesses().Any())
            {
                return true;
            }

            return false;
        }

        public static IEnumerable<Process> GetOtherRunningProcesses()
        {
            Process _currentProcess = Process.GetCurrentProcess();

            return Process.GetProcessesByName(_currentProcess.ProcessName).Where(p => !p.Id.Equals(_currentProcess.Id));
        }
    }
}
