/*
 * Turns any unhandled exception in the application domain into a fatal shutdown.
 * InstallExceptionHandler hooks the domain event, and DomainException formats the exception object
 * into text. HandleException then shows a warning box, writes the text to fatal.log beside the
 * executable and kills the process. A shared lock keeps two failing threads from showing boxes or
 * writing the log at the same time.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using MobileMonitor.Properties;

namespace MobileMonitor.Process
{
    internal class ExceptionHandler
    {
        /// <summary>
        /// Rebuilt on each read from the folder of the executing assembly's first module, so the
        /// log is placed next to the program file.
        /// </summary>
        static string logPath
        {
            get
            {
                string appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                return Path.Combine(appDir, "fatal.log");
            }
        }
        public static void InstallExceptionHandler()
        {
            // Must be called before any work that can fail; exceptions thrown earlier are not
            // routed here.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DomainException);
        }

        static void HandleException(string message)
        {
            // Serializes concurrent failures so message boxes and log writes from different
            // threads do not interleave.
            lock (syncRoot)
            {
                MessageBox.Show(Resources.Critical_Message, Resources.Critical_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // Any failure while writing the log is swallowed, so the process is still killed
                // afterwards.
                try
                {
                    if (File.Exists(logPath))
                    {
                        using (StreamWriter stream = File.AppendText(logPath))
                        {
                            stream.WriteLine("Exception occured at " + DateTime.Now);
                            stream.WriteLine(message);
                            stream.WriteLine("-------------------");
                            stream.Flush();
                            stream.Close();
                        }
                    }
                    else
                    {
                        using (StreamWriter stream = File.CreateText(logPath))
                        {
                            stream.WriteLine("Exception occured at " + DateTime.Now);
                            stream.WriteLine(message);
                            stream.WriteLine("-------------------");
                            stream.Flush();
                            stream.Close();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Runs after the lock is released; the process ends here whether or not the log was
            // written.
            System.Diagnostics.Process.GetCurrentProcess().Kill();

        }

        static void DomainException(Object sender, UnhandledExceptionEventArgs e)
        {
            // Invariant culture keeps the text independent of the device locale; formatting the
            // exception object uses its ToString, which for an Exception includes type, message
            // and stack trace.
            HandleException(string.Format(CultureInfo.InvariantCulture, "Unhandled appdomain exception, {0}.", e.ExceptionObject));
        }

        static object syncRoot = new object();
    }
}
