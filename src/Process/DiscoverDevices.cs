using System;
using System.Collections.Generic;
using System.Threading;

using MobileMonitor.Data;
using MobileMonitor.Network;

namespace MobileMonitor.Process
{
    internal class DiscoverDevices : IDisposable
    {
        #region Variables

        /// <summary> Number of threads to use to process queue. </summary>
        private const int WorkerThreadCount = 2;

        /// <summary> Bonjour container. </summary>
        private Bonjour myBonjour;
        /// <summary> Queue for events. </summary>
        private Queue<BonjourEventArgs> myWorkQueue;
        /// <summary> Manual reset event trigger. </summary>
        private ManualResetEvent myQueuePulse;
        /// <summary> Should object shutdown. </summary>
        private bool myShutdown;
        /// <summary> Should object pause. </summary>
        private bool myPause;
        /// <summary> Service manager. </summary>
        private ServiceMgr myManager;
        /// <summary> Worker threads. </summary>
        private Thread[] myWorkerThreads;
        #endregion

        /// <summary> Initializes a new instance of the DiscoverDevices class. </summary>
        /// <param name="theManager">Service manager</param>
        public DiscoverDevices(ServiceMgr theManager)
        {
            this.myManager = theManager;

            this.myWorkQueue = new Queue<BonjourEventArgs>();
            myWorkerThreads = new Thread[WorkerThreadCount];
        }

        /// <summary> Start the process. </summary>
        /// <returns>True on successful start, otherwise false</returns>
        public bool Start()
        {
            myQueuePulse = new ManualResetEvent(false);

            myShutdown = false;
            myPause = false;

            for (int i = 0; i < WorkerThreadCount; i++)
            {
                myWorkerThreads[i] = new Thread(QueueWorker);
                // Background threads do not keep the process alive if a Join times out.
                myWorkerThreads[i].IsBackground = true;
                myWorkerThreads[i].Name = "DiscoverDevices Worker " + i;
                myWorkerThreads[i].Start();
            }

            this.myBonjour = new Bonjour();
            this.myBonjour.DiscoveryUpdate += DiscoveryUpdate;
            return this.myBonjour.Start();
        }

        /// <summary> Stop the process. </summary>
        public void Stop()
        {
            // Bonjour is stopped first so no new announcements are queued while the workers shut
            // down.
            this.myBonjour.Stop();
            // The event is manual-reset, so one Set wakes every waiting worker, and each then sees
            // myShutdown and exits. Both are done under the queue lock, so a worker cannot reset
            // the event between them.
            lock (this.myWorkQueue)
            {
                this.myShutdown = true;
                this.myQueuePulse.Set();
            }

            foreach (var t in this.myWorkerThreads)
            {
                // Waits up to 12000 ms (120 * 100) per worker.
                t.Join(120 * 100);
            }
        }

        /// <summary> Re-join the multicast group. </summary>
        public void ReJoinMulticastGroup()
        {
            this.myBonjour.DropMulticastGroup();
            this.myBonjour.JoinMulticastGroup();
        }

        /// <summary> Refresh the devices. </summary>
        public void Refresh()
        {
            this.myBonjour.Refresh();
        }

        /// <summary> Discovery update event. </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void DiscoveryUpdate(object sender, BonjourEventArgs e)
        {
            lock (this.myWorkQueue)
            {
                this.myWorkQueue.Enqueue(e);
                myQueuePulse.Set();
            }
        }

        /// <summary> Process the work queue. </summary>
        private void QueueWorker()
        {
            BonjourEventArgs e = null;

            try
            {
                while (!this.myShutdown)
                {
                    lock (myWorkQueue)
                    {
                        while ((this.myWorkQueue.Count == 0 || this.myPause) && !myShutdown)
                        {
                            // Release the queue lock while waiting, so DiscoveryUpdate can take it
                            // to enqueue and signal; waiting while holding it would block every
                            // producer. The lock is retaken before the count is checked again.
                            Monitor.Exit(myWorkQueue);
                            myQueuePulse.WaitOne();
                            Monitor.Enter(myWorkQueue);
                        }
                        if (!myShutdown)
                        {
                            e = this.myWorkQueue.Dequeue();
                            // Reset after dequeuing so the other worker waits again. Items left in
                            // the queue are still taken, because the loop checks the count before
                            // waiting.
                            myQueuePulse.Reset();
                        }
                    }

                    // An item dequeued before shutdown is dropped rather than processed.
                    if (myShutdown)
                    {
                        return;
                    }

                    // An event that fails to process is dropped, and the worker goes on with the
                    // next one.
                    try
                    {
                        var newDevice = new Device();

                        newDevice.Address = e.IPAddress;
                        newDevice.AutoIPAddress = e.AutoIPAddress;
                        newDevice.SerialNumber = e.SerialNumber;
                        // A port of 0 means the announcement gave no port, so the configured default
                        // is used.
                        newDevice.Port = e.Port != 0 ? e.Port : this.myManager.ApplicationSettings.DefaultPort;

                        // The device is recorded only when Update returns true, using the instance
                        // Update may have replaced.
                        if (myManager.DeviceActions.Update(ref newDevice, null))
                        {
                            this.myManager.DiscoveredDevices.UpdateDevice(newDevice);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region IDisposable methods

        /// <summary> Dispose method. </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary> Virtual dispose method. </summary>
        /// <param name="disposing">Is this disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.myQueuePulse != null)
                {
                    this.myQueuePulse.Close();
                    this.myQueuePulse = null;
                }
            }
        }
        #endregion
    }
}
