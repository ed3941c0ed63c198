// A stand-in for a network camera, for running and testing Mobile Monitor on a machine that has
// none. It answers the HTTP requests the application sends (parameters, PTZ, I/O ports and an
// MJPEG stream, behind HTTP Basic authentication) and its multicast DNS query, written from what
// the application's code sends and reads. One process serves one camera.
using System;
using System.Threading;

namespace StandInCamera
{
    internal static class Program
    {
        private const string Usage =
            "usage: mono Camera.exe --address IP --serial 12HEX [--port 80] [--user root] [--password pass]\n" +
            "       [--api 2|3] [--ptz yes|no] [--dciris yes|no] [--inputs N] [--outputs N] [--sources N] [--name NAME]";

        private static int Main(string[] theArgs)
        {
            CameraSettings aSettings;
            try
            {
                aSettings = CameraSettings.Parse(theArgs);
            }
            catch (ArgumentException anException)
            {
                Console.Error.WriteLine(anException.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            CameraState aState = new CameraState(aSettings);

            MulticastDnsResponder aResponder = new MulticastDnsResponder(aSettings);
            Thread aThread = new Thread(aResponder.Run);
            aThread.IsBackground = true;
            aThread.Name = "mDNS";
            aThread.Start();

            HttpServer aServer = new HttpServer(aSettings, aState);
            aServer.Start();
            Console.WriteLine("camera '{0}' ({1}) on http://{2}:{3}/, API {4}", aSettings.Name, aSettings.SerialNumber,
                aSettings.Address, aSettings.Port, aSettings.ApiVersion);
            aServer.Run();
            return 0;
        }
    }
}
