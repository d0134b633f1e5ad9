// Stand-in for the suite's exception manager (Torrimex.Toolkit.ExceptionManagement), written from the Radar application's calls.
using System;

namespace Torrimex.Toolkit.ExceptionManagement
{
    /// <summary>Publishes exceptions: this stand-in writes them to standard error.</summary>
    public static class ExceptionManager
    {
        public static void Publish(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }
    }
}
