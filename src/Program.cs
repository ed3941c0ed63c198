/*
 * Installs the fatal exception handler before creating the main form, then runs its message loop.
 */
using System;
using System.Windows.Forms;

using MobileMonitor.UI;

namespace MobileMonitor
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Process.ExceptionHandler.InstallExceptionHandler();
            Application.Run(new MainForm());
        }
    }
}
