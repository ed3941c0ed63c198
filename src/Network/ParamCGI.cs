using System;
using System.IO;
using System.Net;
using System.Globalization;
using System.Collections.Generic;

using MobileMonitor.Data;

namespace MobileMonitor.Network {
	/// <summary>
	/// Class suites manages devices using VAPIX api. VAPIX is HTTP api which can controll camera options.
	/// There is currently one version named HTTP API v2 (HTTP DLL API v2).
	/// </summary>
	class ParamCGI {
		#region -	Member Variables	-
		#region -	Static Constants	-
		/// <summary>Timeout in milliseconds after which HTTP CGI connection will timeout.</summary>
		private const Int32 WebRequest_Timeout = 12000;
		#endregion

		#region	Instance variables
		private ServiceMgr myManager;
		#endregion
		#endregion

		#region	-	Factory methods	-
		/// <summary>
		/// The manager is only used by SetParameter to look up credentials; GetParameters is static
		/// and takes them directly.
		/// </summary>
		public ParamCGI(ServiceMgr theManager) {
			myManager = theManager;
		}
		#endregion

		#region -	Public methdos	-
		/// <summary>
		/// Determines and gets VAPIX device parameters.
		/// </summary>
		/// <param name="theAddress">The address.</param>
		/// <param name="thePort">The port.</param>
		/// <param name="theCredentials">The credentials.</param>
		/// <param name="theURL">The URL.</param>
		/// <param name="theParameters">The query parameters.</param>
		/// <returns>Ok if device talks CGI and that its listed name is AXIS camera.</returns>
		public static DeviceStatus GetParameters(String theAddress, Int32 thePort, NetworkCredential theCredentials, string theURL,
			out Dictionary<string, string> theParameters) {

			// Set default out result
			theParameters = null;
			WebResponse aResponse = null;

			// Enclose the request in try/finally to handle any exceptions and to make sure close resource when leaving the method
			try {
				// Create URL from paramters
				String aRequestAddress = String.Format(CultureInfo.InvariantCulture, theURL, theAddress, thePort);

				// Create request request and set timeout and credentials
				WebRequest aWebRequest = WebRequest.Create(aRequestAddress);
				aWebRequest.Timeout = WebRequest_Timeout;
				aWebRequest.Credentials = theCredentials;
				// Sending credentials with the first request avoids an extra unauthorised round
				// trip on each call.
				aWebRequest.PreAuthenticate = true;

				// Perform request
				aResponse = aWebRequest.GetResponse();

				// Save the response
				StreamReader aStreamData = new StreamReader(aResponse.GetResponseStream());

				// Create dictionary of results and add every result
				theParameters = new Dictionary<string, string>();
				string aLine;
				while ((aLine = aStreamData.ReadLine()) != null) {
					// Lines starting with "#" are skipped, and lines without "=" are ignored; the
					// value keeps everything after the first "=", including further "=" signs.
					if (aLine.StartsWith("#")) continue;
					Int32 aDelimeterPosition = aLine.IndexOf('=');
					if (aDelimeterPosition != -1) {
						// Add throws on a duplicate key, which drops the whole result and reports
						// NotAccessible.
						theParameters.Add(aLine.Substring(0, aDelimeterPosition), aLine.Substring(aDelimeterPosition + 1 ));
					}
				}

				// Close the response
				aStreamData.Close();
				aResponse.Close();

				// The device is valid return ok
				return DeviceStatus.Ok;
			}
			// Exception
			catch (WebException aWebException) {
				// An error reply's response is closed in finally as well
				aResponse = aResponse ?? aWebException.Response;
				// A 401 reply is reported separately so callers can tell wrong credentials from an
				// unreachable device; every other failure becomes NotAccessible.
				if (aWebException.Status == WebExceptionStatus.ProtocolError) {
					if (((HttpWebResponse)aWebException.Response).StatusCode == HttpStatusCode.Unauthorized) {
						return DeviceStatus.CredentialsMismatch;
					}
				}
			}
			catch (Exception) { }
			finally {
				if (aResponse != null) aResponse.Close();
			}

			// Some error happened and device is not an Axis camera or we are not authroized
			return DeviceStatus.NotAccessible;
		}

		/// <summary>
		/// Sets the parameter.
		/// </summary>
		/// <param name="theAddress">The address.</param>
		/// <param name="thePort">The port.</param>
		/// <param name="deviceKey">Database ID of the device.</param>
		/// <param name="theURL">The URL.</param>
		/// <param name="theValue">The value.</param>
		/// <param name="theResult">if set to <c>true</c> [the result].</param>
		public DeviceStatus SetParameter(String theAddress, Int32 thePort, string deviceKey, string theURL, string theValue, out Boolean theResult) {
			// Set default out result
			theResult = false;
			WebResponse aResponse = null;

			// Enclose the request in try/finally to handle any exceptions and to make sure close resource when leaving the method
			try {
				// Create URL from paramters
				string aRequestAddress = String.Format(CultureInfo.InvariantCulture, theURL, theAddress, thePort, theValue);

				// Create request request and set timeout and credentials
				WebRequest aWebRequest = WebRequest.Create(aRequestAddress);
				aWebRequest.Timeout = WebRequest_Timeout;
				aWebRequest.Credentials = myManager.Library.GetAnyCredentials(deviceKey);
				aWebRequest.PreAuthenticate = true;

				// Perform request
				aResponse = aWebRequest.GetResponse();

				// Save the response
				StreamReader aStreamData = new StreamReader(aResponse.GetResponseStream());
				string aResult = aStreamData.ReadToEnd();
				// The request counts as successful unless the reply body contains the lowercase
				// word "error"; the status stays Ok either way.
				theResult = aResult.IndexOf("error") == -1;

				// Close the response
				aStreamData.Close();
				aResponse.Close();

				// The parameter is set ok
				return DeviceStatus.Ok;
			}
			// Exception
			catch (WebException aWebException) {
				// An error reply's response is closed in finally as well
				aResponse = aResponse ?? aWebException.Response;
				if (aWebException.Status == WebExceptionStatus.ProtocolError) {
					if (((HttpWebResponse)aWebException.Response).StatusCode == HttpStatusCode.Unauthorized) {
						return DeviceStatus.CredentialsMismatch;
					}
				}
			}
			catch (Exception) { }
			finally {
				if (aResponse != null) aResponse.Close();
			}

			// Some error happened
			return DeviceStatus.NotAccessible;
		}
		#endregion
	}
}
