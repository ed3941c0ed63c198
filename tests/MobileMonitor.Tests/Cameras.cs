using System;
using System.Net;
using MobileMonitor.Data;

namespace MobileMonitor.Tests
{
    /// <summary>
    /// The stand-in cameras that tests/run.sh starts, as stubs/netns.sh hands them on.
    /// </summary>
    internal static class Cameras
    {
        public static Device First { get { return Camera(1); } }
        public static Device Second { get { return Camera(2); } }

        public static string Serial(int number)
        {
            // Returns null when the variable is not set.
            return Environment.GetEnvironmentVariable("MM_CAM" + number + "_SERIAL");
        }

        public static NetworkCredential Credential(int number)
        {
            return new NetworkCredential(Environment.GetEnvironmentVariable("MM_CAM" + number + "_USER"),
                Environment.GetEnvironmentVariable("MM_CAM" + number + "_PASSWORD"));
        }

        private static Device Camera(int number)
        {
            // int.Parse throws when the port variable is missing or not a number.
            return new Device
            {
                Address = Environment.GetEnvironmentVariable("MM_CAM" + number + "_ADDRESS"),
                Port = int.Parse(Environment.GetEnvironmentVariable("MM_CAM" + number + "_PORT"))
            };
        }
    }
}
