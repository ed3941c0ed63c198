/*
 * Reads the Windows CE platform-type and OEM strings through SystemParametersInfoW in coredll and
 * classifies the device as Pocket PC, Smartphone or plain Windows CE. Each classification queries
 * the OS once and caches the answer in a nullable flag.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace MobileMonitor.Process
{
    internal static class PlatformInfo
    {
        static readonly string pocketPC = "PocketPC";
        static readonly string smartPhone = "SmartPhone";
        static bool? myPlatformIsPocketPc;
        static bool? myPlatformIsSmartPhone;

        [DllImport("Coredll.dll", EntryPoint = "SystemParametersInfoW", CharSet = CharSet.Unicode)]
        private static extern int SystemParametersInfo4Strings(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);
      
        public static string GetPlatformType()
        {
            return GetSystemInfoString(SystemParametersInfoActions.SPI_GETPLATFORMTYPE);
        }

        public static string GetOemInfo()
        {
            return GetSystemInfoString(SystemParametersInfoActions.SPI_GETOEMINFO);
        }
        private static string GetSystemInfoString(SystemParametersInfoActions iAction)
        {
            // The buffer holds 50 characters and its capacity is passed as the size; a zero return
            // from the native call means failure and yields null.
            StringBuilder szTemp = new StringBuilder(50);
            if (0 == SystemParametersInfo4Strings((uint)iAction, (uint)szTemp.Capacity, szTemp, 0))
            {
                return null;
            }
            return szTemp.ToString();
        }

        public static bool IsWinCE()
        {
            // Anything that is neither a Pocket PC nor a Smartphone, including a failed query,
            // counts as plain Windows CE.
            return !IsPocketPC() && !IsSmartPhone();
        }
        public static bool IsPocketPC()
        {
            if(myPlatformIsPocketPc.HasValue)
            {
                return myPlatformIsPocketPc.Value;
            }
            // A null platform string compares unequal, so a failed query caches false and is not
            // retried.
            myPlatformIsPocketPc = GetPlatformType() == pocketPC;
            return myPlatformIsPocketPc.Value;
        }

        public static bool IsSmartPhone()
        {
            if (myPlatformIsSmartPhone.HasValue)
            {
                return myPlatformIsSmartPhone.Value;
            }
            myPlatformIsSmartPhone = GetPlatformType() == smartPhone;
            return myPlatformIsSmartPhone.Value;
        }

        enum SystemParametersInfoActions : uint
        {
            SPI_GETPLATFORMTYPE = 0x101,
            SPI_GETOEMINFO = 0x102,
        }
    }
}
