/*
 * Holds an IPv4 address with an optional prefix length and checks address and gateway text.
 * Original and the Ip/Mask pair are kept in step: setting Original splits it at '/', and setting
 * Ip or Mask rebuilds Original. Validate checks the current pair, while the static IsIpAddress,
 * IPAdrsHelper and IsDefGateway check dotted text without an instance.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LanUnitSetting
{
    class clsIPv4
    {
        public static void DEBUG_TEST()
        {

            TESTRUN("10.222.33.4", true);
            TESTRUN("0.0.0.0", true);
            TESTRUN("10.222.33.4/1", true);
            TESTRUN("10.222.33.4/32", true);
            TESTRUN("10.222.33.4/", true);
            TESTRUN("10.222.33.4.", false);
            TESTRUN("10..222.33.4", false);
            TESTRUN("/", false);
            TESTRUN("1.1.1.1/", true);
            TESTRUN("1.1.1./", false);
            TESTRUN("1.1. 1./", false);
        }

        public static void TESTRUN(string addr, bool result)
        {
            clsIPv4 test = new clsIPv4();
            test.Original = addr;
        }

        #region "Properties"
        private string m_OrgString = "";
        private string m_Ip = "";
        private string m_Mask = "";

        public string Original
        {
            get { return m_OrgString; }
            set { m_OrgString = value; SplitIpMask(); }
        }

        public string Ip
        {
            get { return m_Ip; }
            set { m_Ip = value; JoinIpMask(); }
        }

        public string Mask
        {
            get { return m_Mask; }
            set { m_Mask = value; JoinIpMask(); }
        }
        #endregion

        private void SplitIpMask()
        {
            string[] spls = m_OrgString.Split('/');
            if (spls.Count() == 0)
            {
                m_Ip = "";
                m_Mask = "";
                return;
            }
            else
            {
                m_Ip = spls[0];
            }

            if (spls.Count() > 1)
            {
                if (spls.Count() > 2)
                {
                    m_Mask = "/";
                    return;
                }
                m_Mask = spls[1];
            }
            else
            {
                m_Mask = "";
                return;
            }
        }

        private void JoinIpMask()
        {
            if (m_Mask != "")
            {
                m_OrgString = m_Ip + "/" + m_Mask;
            }
            else
            {
                m_OrgString = m_Ip;
            }
        }

        /// <summary>
        /// Ip/Mask  ((1.1.1.1  ,1.1.1.1/32)))
        /// </summary>
        public bool Validate()
        {
            if (IsIpAddress(m_Ip) == false)
            {
                return false;
            }

            string maskstr = Mask;
            // Masks longer than two characters are refused before any parsing.
            if (maskstr.Length > 2)
            {
                return false;
            }
            else if (maskstr.Length > 0)
            {
                if (UTL.IsDecString(maskstr) == false)
                {
                    return false;
                }

                // The round trip through {0:0} rejects leading zeros: "05" parses to 5 and formats
                // as "5", which differs from the input.
                if (maskstr != string.Format("{0:0}", Convert.ToInt32(maskstr)))
                {
                    return false;
                }

                return UTL.IsInRange(0, Convert.ToInt32(maskstr), 32);
            }

            // An empty mask is accepted, so a bare address validates.
            return true;
        }

        public static bool IPAdrsHelper(string str)
        {
            // A leading zero is refused only on multi-digit octets, so "01" fails while "0" goes
            // on to the next checks.
            if (str.Length > 1 && VBX.Left(str, 1) == "0")
            {
                return false;
            }

            if (UTL.IsDecString(str) == false)
            {
                return false;
            }

            return UTL.IsInRange(0, Convert.ToInt32(str), 255);
        }

        public static bool IsIpAddress(string str)
        {
            if (!UTL.IsInRange("0.0.0.0".Length, str.Length, "255.255.255.255".Length))
            {
                return false;
            }

            // With a limit of 4, the last piece keeps any extra dots. For example, "1.2.3.4.5"
            // gives "4.5" as its fourth piece, which then goes to IPAdrsHelper.
            var atoz = str.Split(new string[] { "." }, 4, StringSplitOptions.None);

            if (atoz.Count() < 4)
            {
                return false;
            }

            foreach (string astr in atoz)
            {
                if (IPAdrsHelper(astr) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <param name="ip">ip address</param>
        /// <param name="subnet">subnet mask</param>
        /// <param name="gateway">about gateway address</param>
        /// <returns>False: gateway address is same as one of ip/subnet addresses
        /// or Not IP address format</returns>
        public static bool IsDefGateway(string ip, string subnet, string gateway)
        {
            int[] IpArry = new int[4];
            int[] SubArry = new int[4];
            int[] GateWayArry = new int[4];

            // check params
            if (IsIpAddress(ip) == false) return false;
            if (IsIpAddress(subnet) == false) return false;
            if (IsIpAddress(gateway) == false) return false;

            // is there same one of IP/SUBNET intergers in IP of gateway
            string[] sIpArry = ip.Split(new string[] { "." }, 4, StringSplitOptions.None);
            string[] sSubArry = subnet.Split(new string[] { "." }, 4, StringSplitOptions.None);
            string[] sGateWayArry = gateway.Split(new string[] { "." }, 4, StringSplitOptions.None);

            for (int i = 0; i < 4; i++)
            {
                // A failed parse here still returns false, even though IsIpAddress has already
                // passed all three values.
                if (int.TryParse(sIpArry[i], out IpArry[i]) == false) return false;
                if (int.TryParse(sSubArry[i], out SubArry[i]) == false) return false;
                if (int.TryParse(sGateWayArry[i], out GateWayArry[i]) == false) return false;
            }

            // same as ip
            if (GateWayArry[0] == IpArry[0] &&
                GateWayArry[1] == IpArry[1] &&
                GateWayArry[2] == IpArry[2] &&
                GateWayArry[3] == IpArry[3])
            {
                return false;
            }

            if (GateWayArry[0] != 0 || GateWayArry[1] != 0 || GateWayArry[2] != 0 || GateWayArry[3] != 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    if ((GateWayArry[i] & SubArry[i]) != (IpArry[i] & SubArry[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

    }

}
