/*
 * Runs device operations off the calling thread. Each public Async method packs its arguments and
 * callback into a small state object and queues a matching worker on the thread pool. The worker
 * casts the state back, calls a device-facing component (device actions, PTZ, parameter or IO CGI)
 * and passes the outcome to the callback. Callbacks therefore run on a pool thread, so a caller
 * that touches controls must marshal back itself. Status results are reduced to a bool that is
 * true only for DeviceStatus.Ok, and the device update also writes credentials to the library and
 * the discovered-device list.
 */
using System;
using System.Net;
using System.Threading;

using MobileMonitor.Network;
using MobileMonitor.Data;

namespace MobileMonitor.Process
{
    internal class JobStarter
    {
        /// <summary>
        /// Supplies the device actions, CGI helpers, library and discovered-device list that most
        /// workers call; set once in the constructor.
        /// </summary>
        ServiceMgr myManager;

        public JobStarter(ServiceMgr theManager)
        {
            myManager = theManager;
        }

        /// <summary>
        /// Returns at once; the state object carries the device, credentials and callback to the
        /// pool thread, and the callback later receives the device as it stands after the update.
        /// </summary>
        public void AsyncUpdateDevice(Device device, NetworkCredential credentials, Action<Device> callback)
        {
            UpdateDeviceState state = new UpdateDeviceState(device, credentials, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerUpdateDevice), state);
        }

        /// <summary>
        /// Nothing waits for the move to finish; the callback reports true only if the PTZ request
        /// returned Ok.
        /// </summary>
        public void AsyncPtzMove(Device device, PtzMoveDirection direction, Action<bool> callback)
        {
            PTZMoveState state = new PTZMoveState(device, direction, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerPtzMove), state);
        }

        public void AsyncPtzMoveToEdge(Device device, PtzMoveDirection direction, Action<bool> callback)
        {
            PTZMoveState state = new PTZMoveState(device, direction, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerPtzMoveToEdge), state);
        }

        /// <summary>
        /// The point is passed on as separate X and Y values together with the image width and
        /// height.
        /// </summary>
        public void AsyncPtzCenter(Device device, System.Drawing.Point centerPoint, int imageWidht, int imageHeight, Action<bool> callback)
        {
            PTZCenterState state = new PTZCenterState(device, callback, centerPoint, imageWidht, imageHeight);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerPtzCenter), state);
        }

        /// <summary>
        /// The zoom value is handed to the PTZ RZoom request unchanged.
        /// </summary>
        public void AsyncPtzRZoom(Device device, int zoom, Action<bool> callback)
        {
            PTZRZoomState state = new PTZRZoomState(device, callback, zoom);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerPtzRZoom), state);
        }

        public void AsyncIsDCIrisEnabled(Device device, Action<bool> callback)
        {
            IsDCIrisEnabled state = new IsDCIrisEnabled(device, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerIsDCIrisEnabled), state);
        }

        public void AsyncSetDCIris(Device device, bool isEnabled, Action<bool> callback)
        {
            SetDCIrisState state = new SetDCIrisState(device, isEnabled, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerSetDCIris), state);
        }

        /// <summary>
        /// The callback receives the port list exactly as GetIONames returns it, with no status
        /// check in between.
        /// </summary>
        public void AsyncGetIONames(Device device, Action<System.Collections.Generic.IList<Port>> callback)
        {
            IONames state = new IONames(device, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerIONames), state);
        }

        public void AsyncGetActiveStates(Device device, Action<System.Collections.Generic.IList<bool>> callback)
        {
            ActiveIOState state = new ActiveIOState(device, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerActiveIOState), state);
        }

        /// <summary>
        /// The port number and desired state go to the IO CGI; only an Ok status is reported as
        /// success.
        /// </summary>
        public void AsyncSetActiveOutput(Device device, int port, bool active, Action<bool> callback)
        {
            SetActiveOutputState state = new SetActiveOutputState(device, port, active, callback);
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkerSetActiveOutput), state);
        }

        /// <summary>
        /// Update takes the device by ref, so it may replace state.Device; the callback gets
        /// whatever device is held there afterwards, whether or not the update succeeded.
        /// </summary>
        void WorkerUpdateDevice(object theState)
        {
            UpdateDeviceState state = (UpdateDeviceState)theState;
            if (myManager.DeviceActions.Update(ref state.Device, state.Credentials))
            {
                // Credentials are stored only when Update returned true and the device answered
                // Ok; otherwise the library and discovered list are left untouched.
                if (state.Device.DeviceStatus == DeviceStatus.Ok)
                {
                    // Null credentials clear the stored entry for this database id; otherwise the
                    // user name and password are saved under it.
                    if (state.Credentials == null)
                    {
                        myManager.Library.ClearDeviceCredentials(state.Device.DatabaseId);
                    }
                    else
                    {
                        myManager.Library.SetDeviceCredentials(state.Device.DatabaseId, state.Credentials.UserName, state.Credentials.Password);
                    }
                    // The discovered-device list receives the same credentials, with nulls when
                    // none were given.
                    if (state.Credentials == null)
                    {
                        myManager.DiscoveredDevices.UpdateDevice(state.Device, null, null);
                    }
                    else
                    {
                        myManager.DiscoveredDevices.UpdateDevice(state.Device, state.Credentials.UserName, state.Credentials.Password);
                    }
                }
            }
            // Reached on every path through the method, so the caller always hears back unless an
            // earlier call throws.
            state.Callback(state.Device);
        }

        void WorkerSetActiveOutput(object theState)
        {
            SetActiveOutputState state = (SetActiveOutputState)theState;
            MobileMonitor.Data.DeviceStatus result = myManager.IoCGI.SetOutputActive(state.Device, state.OutputPort, state.Active);
            state.Callback(result == MobileMonitor.Data.DeviceStatus.Ok);
        }

        void WorkerIONames(object theState)
        {
            IONames state = (IONames)theState;
            // No status is checked here; whatever GetIONames returns goes straight to the
            // callback.
            state.Callback(myManager.DeviceActions.GetIONames(state.Device));
        }

        void WorkerActiveIOState(object theState)
        {
            ActiveIOState state = (ActiveIOState)theState;
            // The active states are passed on as returned by the IO CGI, without a status check.
            state.Callback(myManager.IoCGI.GetActiveState(state.Device));
        }
        void WorkerPtzMove(object theState)
        {
            PTZMoveState state = (PTZMoveState)theState;

            MobileMonitor.Data.Device actualDevice = state.Device;
            // PTZ workers resolve the address through the ServiceMgr singleton's adapter, then
            // send the command with the device port and database id.
            string communicationAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(actualDevice);
            DeviceStatus result = myManager.PtzCGI.Move(communicationAddress, actualDevice.Port, actualDevice.DatabaseId, state.Direction);
            state.Callback(result == DeviceStatus.Ok);
        }

        void WorkerPtzMoveToEdge(object theState)
        {
            PTZMoveState state = (PTZMoveState)theState;

            MobileMonitor.Data.Device actualDevice = state.Device;
            string communicationAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(actualDevice);
            // Same path as WorkerPtzMove, but issues MoveToEdge for the given direction.
            DeviceStatus result = myManager.PtzCGI.MoveToEdge(communicationAddress, actualDevice.Port, actualDevice.DatabaseId, state.Direction);
            state.Callback(result == DeviceStatus.Ok);
        }

        void WorkerPtzCenter(object theState)
        {
            PTZCenterState state = (PTZCenterState)theState;

            MobileMonitor.Data.Device actualDevice = state.Device;
            string communicationAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(actualDevice);
            // The center point is split into X and Y here and sent with the image size in one
            // request.
            DeviceStatus result = myManager.PtzCGI.Center(communicationAddress, actualDevice.Port, actualDevice.DatabaseId, state.CenterPoint.X, state.CenterPoint.Y, state.ImageWidth, state.ImageHeight);
            state.Callback(result == DeviceStatus.Ok);
        }

        void WorkerPtzRZoom(object theState)
        {
            PTZRZoomState state = (PTZRZoomState)theState;

            MobileMonitor.Data.Device actualDevice = state.Device;
            string communicationAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(actualDevice);
            DeviceStatus result = myManager.PtzCGI.RZoom(communicationAddress, actualDevice.Port, actualDevice.DatabaseId, state.RZoom);
            state.Callback(result == DeviceStatus.Ok);
        }

        void WorkerIsDCIrisEnabled(object theState)
        {
            IsDCIrisEnabled state = (IsDCIrisEnabled)theState;
            // Queries through the ServiceMgr singleton rather than myManager, and passes its bool
            // straight on.
            state.Callback(ServiceMgr.Instance.DeviceActions.IsDCIrisEnabled(state.Device));
        }

        void WorkerSetDCIris(object theState)
        {
            SetDCIrisState state = (SetDCIrisState)theState;
            bool accepted;

            // The requested state picks one of two parameter values for the DC iris URL; accepted
            // is set by SetParameter to report whether the device took the change.
            DeviceStatus result = myManager.ParamCGI.SetParameter(ServiceMgr.Instance.Adapter.GetCommunicationAddress(state.Device), state.Device.Port, state.Device.DatabaseId, HttpAPI.DCIrisURL, state.IsEnabled ? HttpAPI.DCIris_Enabled : HttpAPI.DCIris_Disabled, out accepted);
            if (result == DeviceStatus.Ok)
            {
                // Discovered devices are refreshed only when the device accepted the update, not on
                // every Ok result.
                if (accepted)
                {
                    myManager.DiscoveredDevices.UpdateDevice(state.Device);
                }
            }
            // Success requires both an Ok status and an accepted update.
            state.Callback((result == DeviceStatus.Ok) && accepted); 
        }

        #region Nested classes
        /// <summary>
        /// Carries the requested iris setting with its device and callback to WorkerSetDCIris.
        /// </summary>
        class SetDCIrisState
        {
            public Device Device;
            public bool IsEnabled;
            public Action<bool> Callback;
 
            public SetDCIrisState(Device device, bool isEnabled, Action<bool> callback)
            {
                Device = device;
                IsEnabled = isEnabled;
                Callback = callback;
            }
        }

        /// <summary>
        /// State for the DC iris query: only the device and the bool callback are needed.
        /// </summary>
        class IsDCIrisEnabled
        {
            public Device Device;
            public Action<bool> Callback;

            public IsDCIrisEnabled(Device device, Action<bool> callback)
            {
                Device = device; 
                Callback = callback;
            }
        }

        /// <summary>
        /// Shared by plain moves and moves to the edge; only the worker differs.
        /// </summary>
        class PTZMoveState
        {
            public Device Device;
            public PtzMoveDirection Direction;
            public Action<bool> Callback;

            public PTZMoveState(Device device, PtzMoveDirection direction, Action<bool> callback)
            {
                Device = device;
                Direction = direction;
                Callback = callback;
            }
        }

        /// <summary>
        /// Holds the point and image size so WorkerPtzCenter can send them together.
        /// </summary>
        class PTZCenterState
        {
            public Device Device;
            public Action<bool> Callback;
            public System.Drawing.Point CenterPoint;
            public int ImageWidth;
            public int ImageHeight;

            public PTZCenterState(Device device, Action<bool> callback, System.Drawing.Point centerPoint, int imageWidth, int imageHeight)
            {
                Device = device;
                Callback = callback;
                CenterPoint = centerPoint;
                ImageHeight = imageHeight;
                ImageWidth = imageWidth;
            }
        }

        class PTZRZoomState
        {
            public Device Device;
            public Action<bool> Callback;
            public int RZoom;

            public PTZRZoomState(Device device, Action<bool> callback, int rZoom)
            {
                Device = device;
                Callback = callback;
                RZoom = rZoom;
            }
        }

        /// <summary>
        /// State for the IO name query, with a callback taking the port list.
        /// </summary>
        class IONames
        {
            public Device Device;
            public Action<System.Collections.Generic.IList<Port>> Callback;

            public IONames(Device device, Action<System.Collections.Generic.IList<Port>> callback)
            {
                Device = device;
                Callback = callback;
            }
        }
        class ActiveIOState
        {
            public Device Device;
            public Action<System.Collections.Generic.IList<bool>> Callback;

            public ActiveIOState(Device device, Action<System.Collections.Generic.IList<bool>> callback)
            {
                Device = device;
                Callback = callback;
            }
        }
        /// <summary>
        /// Holds the output port index and the on/off state for WorkerSetActiveOutput.
        /// </summary>
        class SetActiveOutputState
        {
            public Device Device;
            public Action<bool> Callback;
            public bool Active;
            public int OutputPort;

            public SetActiveOutputState(Device device, int outputPort, bool active, Action<bool> callback)
            {
                Device = device;
                Callback = callback;
                Active = active;
                OutputPort = outputPort;
            }
        }

        class UpdateDeviceState
        {
            /// <summary>
            /// A public field rather than a property, so WorkerUpdateDevice can pass it by ref and
            /// see a replaced device.
            /// </summary>
            public Device Device;
            public Action<Device> Callback;
            public NetworkCredential Credentials;

            public UpdateDeviceState(Device device, NetworkCredential credentials, Action<Device> callback)
            {
                Device = device;
                Credentials = credentials;
                Callback = callback;
            }
        }
        #endregion
    }
}
