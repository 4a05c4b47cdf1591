/*
 * Holds process-wide static state shared across the program: configuration objects, one global
 * event object and the controls currently tracked as the active popup, mic gain popup and
 * dropdown.
 */
using System.Windows.Forms;
using System.Net.Sockets;
namespace ZalsaRen
{
    class Global
    {
        public static IniFile theIniFile;
        public static SupportKeyFile theRestoreRemoteSupportKeyFile;

        public static clsConnectionSetup theConnectionSetup = new clsConnectionSetup();

        public static GlobalEvent WellavioEvent = new GlobalEvent();
        /// <summary>
        /// Alias of WellavioEvent, so both names reach the same instance.
        /// </summary>
        public static GlobalEvent KameEvent { get { return WellavioEvent; } }
        public static Control ActivePopup
        {
            get;
            set;
        }
        public static Control MicGainPopup
        {
            get;
            set;
        }
        public static Control ActiveDropdown
        {
            get;
            set;
        }
    }
}
