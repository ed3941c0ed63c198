using System;
using System.IO;
using System.Net;
using System.Globalization;

using MobileMonitor.Data;

namespace MobileMonitor.Network {
	/// <summary>
	/// Class that manages PTZ operations.
	/// </summary>
	class PtzCGI {
		#region	Instance variables
		private ServiceMgr myManager;
		#endregion

		#region	-	Factory methods	-
		public PtzCGI(ServiceMgr theManager) {
			myManager = theManager;
		}
		#endregion

		#region	-	Public Methods	-
		/// <summary>
		/// Moves the PTZ to the edge.
		/// </summary>
		/// <param name="theAddress">The address.</param>
		/// <param name="thePort">The port.</param>
		/// <param name="deviceKey">Device ID of the Device.</param>
		/// <param name="theDirection">The direction.</param>
		public DeviceStatus MoveToEdge(String theAddress, Int32 thePort, string deviceKey, PtzMoveDirection theDirection) {
			string aMoveValue = null;
			String aPrefix = null;
			String theURL;

			switch(theDirection) {
				case PtzMoveDirection.Up:
					// A value of 180 in either direction is passed so that the camera moves to the
					// end of its range on that axis.
					aMoveValue = HttpAPI.PTZ_MoveToEdge_Max;
					aPrefix = HttpAPI.PTZ_MoveToEdge_Tilt_URL;
					break;
				case PtzMoveDirection.Down:
					aMoveValue = HttpAPI.PTZ_MoveToEdge_Min;
					aPrefix = HttpAPI.PTZ_MoveToEdge_Tilt_URL;
					break;
				case PtzMoveDirection.Left:
					aMoveValue = HttpAPI.PTZ_MoveToEdge_Min;
					aPrefix = HttpAPI.PTZ_MoveToEdge_Pan_URL;
					break;
				case PtzMoveDirection.Right:
					aMoveValue = HttpAPI.PTZ_MoveToEdge_Max;
					aPrefix = HttpAPI.PTZ_MoveToEdge_Pan_URL;
					break;
			}

			if(aPrefix != null) {
				theURL = String.Format(CultureInfo.InvariantCulture, aPrefix, theAddress, thePort, aMoveValue);
			}
			else {
				// Any direction not listed above sends pan and tilt back to zero.
				theURL = String.Format(CultureInfo.InvariantCulture, HttpAPI.PTZ_MoveToEdge_Center_URL, theAddress, thePort);
			}
			return this.PerformePtzOperation(theURL, deviceKey);
		}	//	End of MoveToEdge

		/// <summary>
		/// Centers to the position.
		/// </summary>
		/// <param name="theAddress">The address.</param>
		/// <param name="thePort">The port.</param>
		/// <param name="deviceKey">Database ID of the device.</param>
		/// <param name="posX">The pos X.</param>
		/// <param name="posY">The pos Y.</param>
		/// <param name="imageWidht">The image widht.</param>
		/// <param name="imageHeight">The image height.</param>
		public DeviceStatus Center(String theAddress, Int32 thePort, string deviceKey, Int32 posX, Int32 posY, Int32 imageWidht, Int32 imageHeight) {
			// The position is given in pixels of an image of the stated size.
			String theURL = String.Format(CultureInfo.InvariantCulture, 
				HttpAPI.PTZ_Center, theAddress, thePort,
				posX, posY, imageWidht, imageHeight);
			return this.PerformePtzOperation(theURL, deviceKey);
		}	//	End of Center

		/// <summary>
		/// Zoom in PTZ camera by the specified factor.
		/// </summary>
		/// <param name="theAddress">The address.</param>
		/// <param name="thePort">The port.</param>
		/// <param name="deviceKey">Database ID of the device.</param>
		/// <param name="theZoom">The zoom.</param>
		public DeviceStatus RZoom(String theAddress, Int32 thePort, string deviceKey, Int32 theZoom) {
			String theURL = String.Format(CultureInfo.InvariantCulture,
				HttpAPI.PTZ_rzoom, theAddress, thePort, theZoom);
			return this.PerformePtzOperation(theURL, deviceKey);
		}	//	End of RZoom

		/// <summary>
		/// Moves PTZ in the specified direction.
		/// </summary>
		/// <param name="theAddress">The address.</param>
		/// <param name="thePort">The port.</param>
		/// <param name="deviceKey">Database ID of the device.</param>
		/// <param name="theDirection">The direction.</param>
		public DeviceStatus Move(String theAddress, Int32 thePort, string deviceKey, PtzMoveDirection theDirection) {
			string aDirection = null;

			switch (theDirection) {
				case PtzMoveDirection.Up:		aDirection = HttpAPI.PTZ_Move_Up;		break;
				case PtzMoveDirection.Down:		aDirection = HttpAPI.PTZ_Move_Down;	break;
				case PtzMoveDirection.Left:		aDirection = HttpAPI.PTZ_Move_Left;	break;
				case PtzMoveDirection.Right:	aDirection = HttpAPI.PTZ_Move_Right;	break;
			}
			// An unlisted direction leaves the value null and sends an empty move parameter.
			String theURL = String.Format(CultureInfo.InvariantCulture,
				HttpAPI.PTZ_Move_URL, theAddress, thePort, aDirection);
			return this.PerformePtzOperation(theURL, deviceKey);
		}	//	End of Move
		#endregion

		#region	-	Private Methods	-
		/// <summary>
		/// Performes the ptz operation.
		/// </summary>
		/// <param name="theURL">The URL.</param>
		/// <param name="deviceKey">Database ID of the device.</param>
		private DeviceStatus PerformePtzOperation(string theURL, string deviceKey) {
			WebResponse aResponse = null;
			// Enclose the request in try/finally to handle any exceptions and to make sure close resource when leaving the method
			try {
				// Create request request and set timeout and credentials
				WebRequest aWebRequest = WebRequest.Create(theURL);
				aWebRequest.Timeout = HttpAPI.WebRequest_Timeout;
				aWebRequest.Credentials = myManager.Library.GetAnyCredentials(deviceKey);
				aWebRequest.PreAuthenticate = true;
				// Every PTZ request sends the same fixed cookie value.
				aWebRequest.Headers["Cookie"] = "ptz_ctl_id=41993";

				// Perform request
				aResponse = aWebRequest.GetResponse();

				// Close the response
				aResponse.Close();

				// The device is valid return ok
				return DeviceStatus.Ok;
			}
			// Exception
			catch (WebException aWebException) {
				// An error reply's response is closed in finally as well
				aResponse = aResponse ?? aWebException.Response;
				if (aWebException.Status == WebExceptionStatus.ProtocolError && ((HttpWebResponse)aWebException.Response).StatusCode == HttpStatusCode.Unauthorized) {
					return DeviceStatus.CredentialsMismatch;
				}
			}
			catch (Exception) {
			}
			finally {
				if (aResponse != null) aResponse.Close();
			}
			// Some error happened
			return DeviceStatus.NotAccessible;
		}
		#endregion
	}
}
