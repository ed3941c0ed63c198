using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using MobileMonitor.Data;

namespace MobileMonitor.Tests
{
    /// <summary>
    /// Drives the program's forms as their windows do: shows a dialog, runs a script inside its
    /// modal loop, reaches private members by reflection and sends keys the way the message loop
    /// does.
    /// </summary>
    internal static class FormDriver
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Calls theShow (the form's ShowDialog) and runs theScript once the dialog is up, then closes it.</summary>
        public static void RunModal(Form theForm, Func<DialogResult> theShow, Action theScript)
        {
            Exception aFailure = null;
            Timer aTimer = new Timer { Interval = 100 };
            aTimer.Tick += delegate
            {
                aTimer.Stop();
                try { theScript(); }
                catch (Exception anException) { aFailure = anException; }
                if (theForm.DialogResult == DialogResult.None) theForm.DialogResult = DialogResult.Cancel;
            };
            Settle();
            aTimer.Start();
            theShow();
            aTimer.Dispose();
            if (aFailure != null) throw new Exception("In the dialog: " + aFailure.Message, aFailure);
        }

        /// <summary>
        /// Takes up what an earlier dialog's teardown left queued, which would otherwise end the
        /// next modal loop at once.
        /// </summary>
        public static void Settle()
        {
            Until(() => false, 300);
        }

        /// <summary>Pumps messages until theCondition holds or theMilliseconds pass; returns theCondition.</summary>
        public static bool Until(Func<bool> theCondition, int theMilliseconds = 10000)
        {
            Stopwatch aWatch = Stopwatch.StartNew();
            while (!theCondition() && aWatch.ElapsedMilliseconds < theMilliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return theCondition();
        }

        public static T Get<T>(object theObject, string theField)
        {
            return (T)theObject.GetType().GetField(theField, Private).GetValue(theObject);
        }

        /// <summary>Invokes a private handler such as menuItemOk_Click, with empty or the given event data.</summary>
        public static void Click(object theForm, string theHandler, EventArgs theArgs = null)
        {
            theForm.GetType().GetMethod(theHandler, Private).Invoke(theForm, new object[] { theForm, theArgs ?? EventArgs.Empty });
        }

        /// <summary>A key down on theControl: dialog-key processing first, then the control's window procedure.</summary>
        public static void Press(Control theControl, Keys theKey)
        {
            Send(theControl, 0x0100, (IntPtr)theKey);
        }

        /// <summary>theText typed into theControl: a character message for each character.</summary>
        public static void Type(Control theControl, string theText)
        {
            foreach (char aCharacter in theText) Send(theControl, 0x0102, (IntPtr)aCharacter);
        }

        private static void Send(Control theControl, int theMessage, IntPtr theParameter)
        {
            Message aMessage = Message.Create(theControl.Handle, theMessage, theParameter, IntPtr.Zero);
            if (!theControl.PreProcessMessage(ref aMessage))
            {
                typeof(Control).GetMethod("WndProc", Private).Invoke(theControl, new object[] { aMessage });
            }
        }

        /// <summary>Stand-in camera theNumber, read from the camera and added to the library under a new name.</summary>
        public static Device LibraryCamera(int theNumber)
        {
            Device aDevice = theNumber == 1 ? Cameras.First : Cameras.Second;
            if (theNumber != 1)
            {
                aDevice.UserName = Cameras.Credential(theNumber).UserName;
                aDevice.Password = Cameras.Credential(theNumber).Password;
            }
            ServiceMgr.Instance.DeviceActions.Update(ref aDevice, Cameras.Credential(theNumber));
            aDevice.LocalName = "Camera " + theNumber + " " + Guid.NewGuid().ToString("N");
            ServiceMgr.Instance.Library.AddDevice(aDevice, ServiceMgr.Instance.Library.Root);
            return ServiceMgr.Instance.Library.FindDevice(aDevice.DatabaseId);
        }
    }
}
