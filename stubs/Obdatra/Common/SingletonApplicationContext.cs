// Stand-in for the suite's application context (Torrimex.Obdatra.Common), written from the Radar application's calls.
using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common
{
    /// <summary>Runs a call on the user interface's thread, the thread of the application's open windows.</summary>
    public static class SingletonApplicationContext
    {
        /// <summary>Calls the method with the arguments on the UI thread; waits for it when asked to.</summary>
        public static void Invoke(Delegate method, bool wait = true, params object[] args)
        {
            Form form = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (form == null || !form.InvokeRequired)
            {
                method.DynamicInvoke(args);
            }
            else if (wait)
            {
                form.Invoke(method, args);
            }
            else
            {
                form.BeginInvoke(method, args);
            }
        }
    }
}
