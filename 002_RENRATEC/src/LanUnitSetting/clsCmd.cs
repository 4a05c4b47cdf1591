/*
 * Runs line-based commands against a connected unit and parses the replies. tclsBase does the
 * exchange: it sends one command line, then blocks while received text is matched first against
 * the command text and then against the prompt. The lines received before the prompt go to
 * AnalyzeSeqEvent. Each tcls_ class builds its command string, subscribes its own parser, runs a
 * fresh tclsBase and unsubscribes, leaving the parsed result in its public fields. The return
 * value reports only whether the wait dialog was left uncancelled; the parsed fields show whether
 * a reply was recognised.
 */
using System;
using System.Collections.Generic;

namespace LanUnitSetting
{
    /// <summary>
    /// Each DoGetSeq call stores the dialog, the networking handle and the receive matcher in
    /// fields that the receive callback reads. It clears the dialog and handle before returning.
    /// </summary>
    public class tclsBase
    {

        private Shared<clsNetworking> m_Networking;
        private IWaitDlg m_WaitDlg;
        private clsRecvItem m_RecvItem;

        public delegate void AnalyzeSeqEventHandlerT(List<string> strLines);
        /// <summary>
        /// Starts with an empty handler so AnalyzeGetSeq can raise the event without a null check.
        /// </summary>
        public event AnalyzeSeqEventHandlerT AnalyzeSeqEvent = delegate(List<string> strLines) { return; };


        /// <summary>
        /// Handlers are attached before SendData so no early reply is missed. They are detached
        /// only after the blocking wait returns.
        /// </summary>
        public bool DoGetSeq(IWaitDlg WaitDlg, Shared<clsNetworking> Networking, string strCmdMsg)
        {
            if (strCmdMsg != null)
            {
                // Line breaks are stripped so the command goes out as one line. The first text
                // waited for is then exactly the command plus CRLF.
                strCmdMsg = strCmdMsg.Replace("\r", "").Replace("\n", "");
            }

            m_WaitDlg = WaitDlg;
            m_WaitDlg.OnUnloadingEvent += m_WaitDlg_OnUnloadingEvent;
            m_RecvItem = new clsRecvItem();
            m_RecvItem.WaitString = strCmdMsg + "\r\n";

            // Q yields a handle that this method owns and disposes at the end.
            m_Networking = Networking.Q;
            m_Networking.T.DataRecvEvent += m_Networking_DataRecv;
            m_Networking.T.SendData(strCmdMsg + Resource.theIniFile.CRSend);

            // wait
            m_WaitDlg.Success(false);
            // Blocks until one of two things happens: m_Networking_DataRecv sees the prompt and
            // calls BlockingRelease, or the dialog unloads and releases the wait.
            m_Networking.T.GetDataBlocking();
            // The returned value is the negation of Cancelled, so true means the user did not
            // cancel.
            var canceled = !m_WaitDlg.Cancelled;

            m_WaitDlg.OnUnloadingEvent -= m_WaitDlg_OnUnloadingEvent;
            m_Networking.T.DataRecvEvent -= m_Networking_DataRecv;
            // Both handlers are detached before disposal, so later data or dialog events no longer
            // reach this instance.
            m_Networking.Dispose();
            m_Networking = null;
            m_WaitDlg = null;
            return canceled;
        }

        /// <summary>
        /// Runs once per received chunk. The chunk is appended to the matcher and each match found
        /// is analysed in turn. The first match switches the wait to the prompt, and the second
        /// match completes the sequence.
        /// </summary>
        private void m_Networking_DataRecv(string strData, ref bool Cancel)
        {
            Cancel = false;
            bool finished = false;
            m_WaitDlg.Beat();

            // After completion m_RecvItem is null, so later chunks are dropped.
            if (m_RecvItem == null) return;
            m_RecvItem.RecvData(strData, false);
            // The loop ends when the buffered text holds no further match or the matcher has been
            // dropped after completion.
            while (m_RecvItem != null)
            {

                if ((m_RecvItem.DoSearch() == false))
                {
                    break;
                }

                if (AnalyzeGetSeq(m_RecvItem) == true)
                {
                    m_RecvItem = null;
                    finished = true;
                }
            }
            // Success(true) is set before the release, so the dialog already shows success when
            // DoGetSeq resumes.
            if (finished == true)
            {
                m_WaitDlg.Success(true);
                m_Networking.T.BlockingRelease();
            }
        }


        /// <summary>
        /// Returns true only for the prompt match. For example, HistPreKeyword "a\r\nb\r\n" splits
        /// to ["a","b",""]; the last element is removed and ["a","b"] is passed on. A lone element,
        /// such as from "a", is cleared, so subscribers get an empty list.
        /// </summary>
        private bool AnalyzeGetSeq(clsRecvItem RecvItem)
        {
            var complete = false;
            // analyze cmd string
            if (RecvItem.WaitString == Resource.thePrompt)
            {
                complete = true;
                List<string> tl = new List<string>(RecvItem.HistPreKeyword.Split(new string[] { "\r\n" }, StringSplitOptions.None));
                if (tl.Count <= 1)
                {
                    tl.Clear();
                }
                else
                {
                    tl.RemoveAt(tl.Count - 1);
                }
                AnalyzeSeqEvent(tl);
                RecvItem.RemoveHist();
            }
            else
            {
                // The command match only discards history, so text up to it never reaches the
                // parser. The next search looks for the prompt.
                RecvItem.RemoveHist();
                RecvItem.WaitString = Resource.thePrompt;
            }

            return complete;
        }

        /// <summary>
        /// Closing the dialog releases the blocking wait, so DoGetSeq can return when no reply has
        /// come.
        /// </summary>
        private void m_WaitDlg_OnUnloadingEvent()
        {
            if (m_Networking != null)
            {
                m_Networking.T.BlockingRelease();
            }
        }

    }


    /// <summary>
    /// Sends "version" and fills the version and info fields from the reply lines that mention
    /// BOOT, KERNEL or PSOC. Fields for names absent from the reply keep their earlier values.
    /// </summary>
    public class tcls_version
    {

        public string BOOT_ver = "";
        public string KERNEL_ver = "";
        public string PSOC_ver = "";

        public string BOOT_ActInfo = "";
        public string KERNEL_ActInfo = "";
        public string PSOC_ActInfo = "";

        private tclsBase m_BaseSeq;

        public bool DoGetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
        {
            string cmdStr = "version";
            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }
        //"BOOT 1.0.0 100110101"
        //"KERNEL 1.0.0 101010110"
        //"PSOC1 1.0.0 10101010"

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            // analyze string
            foreach (string astr in strLines)
            {
                if (astr.IndexOf("BOOT") >= 0)
                {
                    var tmpps = Kit.SplitTokenFix(astr.Replace("BOOT", "").Trim(), " ", 2);
                    BOOT_ver = tmpps[0].Trim();
                    BOOT_ActInfo = tmpps[1].Trim();
                }
                if (astr.IndexOf("KERNEL") >= 0)
                {
                    // For example, "KERNEL 1.0.0 101010110" becomes "1.0.0 101010110" after the
                    // name is removed and trimmed, giving version 1.0.0 and info 101010110.
                    var tmpps = Kit.SplitTokenFix(astr.Replace("KERNEL", "").Trim(), " ", 2);
                    KERNEL_ver = tmpps[0].Trim();
                    KERNEL_ActInfo = tmpps[1].Trim();
                }
                if (astr.IndexOf("PSOC") >= 0)
                {
                    // Any line containing PSOC is taken, but only the text PSOC1 is removed before
                    // splitting.
                    var tmpps = Kit.SplitTokenFix(astr.Replace("PSOC1", "").Trim(), " ", 2);
                    PSOC_ver = tmpps[0].Trim();
                    PSOC_ActInfo = tmpps[1].Trim();
                }
            }
        }
    }

    /// <summary>
    /// Sends "getaddr". Each reply line overwrites all three fields, so the last line wins.
    /// </summary>
    public class tcls_getaddr
    {
        public string IPAddr = "";
        public string SubnetMask = "";
        public string DefGateway = "";

        // base Seq
        private tclsBase m_BaseSeq;

        public bool DoGetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
        {
            string cmdStr = "getaddr";
            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            // analyze string
            foreach (string FullReplyString in strLines)
            {
                // Tokens 0, 1 and 3 are stored as address, mask and gateway; token 2 is not
                // stored.
                var astk = Kit.SplitTokenFix(FullReplyString, " ", 4);
                IPAddr = astk[0];
                SubnetMask = astk[1];
                DefGateway = astk[3];
            }
        }

    }

    /// <summary>
    /// Sends "getmac" and keeps the last reply line, whole, as MACAddress.
    /// </summary>
    public class tcls_getmac
    {
        public string MACAddress = "";
        // base Seq
        private tclsBase m_BaseSeq;

        public bool DoGetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
        {
            string cmdStr = "getmac";
            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            // analyze string
            foreach (string FullReplyString in strLines)
            {
                MACAddress = FullReplyString;
            }
        }

    }

    public class tcls_users
    {
        public List<string> user_list = new List<string>();
        // base Seq
        private tclsBase m_BaseSeq;

        public bool DoGetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
        {
            // Cleared here so each run lists only the users from this reply.
            user_list.Clear();
            string cmdStr = "users";
            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            // analyze string
            foreach (string FullReplyString in strLines)
            {
                var str_arry = Kit.SplitTokenFix(FullReplyString, " ", 2);
                // Lines reading "no user", in any case, are skipped, so an empty list means the
                // unit reported no users.
                if (str_arry[0].ToUpper() == "NO" && str_arry[1].ToUpper() == "USER") continue;
                foreach (string str in str_arry)
                {
                  // Empty tokens are not added to the list.
                  if (str != "")
                    user_list.Add(str);
                }
            }

        }
    }

    public class tcls_showfil
    {
        public List<string> Filters = new List<string>();
        public bool complete = false;
        // base Seq
        private tclsBase m_BaseSeq;

        public bool DoGetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking,string param)
        {
            // complete is reset on each run but Filters is not, so lines from earlier runs stay in
            // the list.
            complete = false;
            string cmdStr = "showfil " +param;
            // Trim drops the trailing space left when param is empty.
            cmdStr = cmdStr.Trim();

            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            // analyze string
            foreach (string FullReplyString in strLines)
            {
                // complete becomes true when a line's first token is EOF in any case. Every line,
                // including the EOF line, is still added to Filters.
                string typechk = Kit.SplitTokenFix(FullReplyString, " ", 2)[0].ToUpper();
                switch(typechk)
                {
                  case("EOF"):
                    complete = true;
                    break;
                  case("NO FILE"):
                    break;
                }
                Filters.Add(FullReplyString);
            }
        }
    }


    /// <summary>
    /// Sends "getrmtport" and keeps only the first reply line.
    /// </summary>
    public class tcls_getrmtport
    {
        public string RmtPort = "";
        // base Seq
        private tclsBase m_BaseSeq;

        public bool DoGetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
        {
            string cmdStr = "getrmtport";
            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            // analyze string
            foreach (string FullReplyString in strLines)
            {
                RmtPort = FullReplyString;
                break;
            }
        }

    }

  /// <summary>
  /// Sends "adduser" followed by the account and password as separate words. The result is read
  /// from the reply line led by the command name.
  /// </summary>
  public class tcls_adduser
  {
    public bool complete = false;
    public string res = "";
    // base Seq
    private tclsBase m_BaseSeq;

    public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking, string new_account, string new_password)
    {
      complete = false;
      string cmdStr = "adduser " + new_account + " " + new_password;
      m_BaseSeq = new tclsBase();
      m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
      var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
      m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
      return result;
    }

    public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
    {
      // analyze string
      foreach (string FullReplyString in strLines)
      {
        // Only lines whose first token is the command name count. The second token is split on
        // spaces: OK sets complete and clears res, while ERR stores the following word,
        // uppercased, in res.
        var ss = Kit.SplitTokenFix(FullReplyString, " ", 2);
        if (ss[0].ToLower() != "adduser") continue;
        var args = ss[1].Split(new string[]{" "}, StringSplitOptions.None);
        if (!(args.Length > 0)) continue;
        switch (args[0].ToUpper().Trim())
        {
          case "OK":
            res = "";
            complete = true;
            break;
          case "ERR":
            res = args[1].ToUpper().Trim();
            break;
        }
      }
    }
  }

  /// <summary>
  /// Same send and reply handling as tcls_adduser, with the old and new passwords as arguments and
  /// upasswd as the reply keyword.
  /// </summary>
  public class tcls_upasswd
    {
      public bool complete = false;
      public string res = "";
      // base Seq
      private tclsBase m_BaseSeq;

      public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking, string old_password, string new_password)
      {
        complete = false;
        string cmdStr = "upasswd " + old_password + " " + new_password;
        m_BaseSeq = new tclsBase();
        m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
        var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
        m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
        return result;
      }

      public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
      {
        // analyze string
        foreach (string FullReplyString in strLines)
        {
          var ss = Kit.SplitTokenFix(FullReplyString, " ", 2);
          if (ss[0].ToLower() != "upasswd") continue;
          var args = ss[1].Split(new string[] { " " }, StringSplitOptions.None);
          if (!(args.Length > 0)) continue;
          switch (args[0].ToUpper().Trim())
          {
            case "OK":
              res = "";
              complete = true;
              break;
            case "ERR":
              res = args[1].ToUpper().Trim();
              break;
          }
        }
      }
    }

  /// <summary>
  /// Same send and reply handling as tcls_adduser, with one account argument and deluser as the
  /// reply keyword.
  /// </summary>
  public class tcls_deluser
  {
    public bool complete = false;
    public string res = "";

    // base Seq
    private tclsBase m_BaseSeq;

    public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking, string account)
    {
      complete = false;
      string cmdStr = "deluser " + account;
      m_BaseSeq = new tclsBase();
      m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
      var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
      m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
      return result;
    }

    public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
    {
      // analyze string
      foreach (string FullReplyString in strLines)
      {
        var ss = Kit.SplitTokenFix(FullReplyString, " ", 2);
        if (ss[0].ToLower() != "deluser") continue;
        var args = ss[1].Split(new string[] { " " }, StringSplitOptions.None);
        if (!(args.Length > 0)) continue;
        switch (args[0].ToUpper().Trim())
        {
          case "OK":
            res = "";
            complete = true;
            break;
          case "ERR":
            res = args[1].ToUpper().Trim();
            break;
        }
      }
    }
  }

  public class tcls_setaddr
  {

        //Response
        //Setting OK  'OK' sent when address changed.
        //Setting is not OK  'ERR' sent when address not changed.
        //If ERR, another message 'addrinuse' , 'addrnotavail' or 'errmsg' is sent.
        public bool complete = false;

    public string res = "";
    // base Seq
    private tclsBase m_BaseSeq;

    /// <summary>
    /// The gateway word is left out when defgw is empty, so the unit then gets two arguments
    /// instead of three.
    /// </summary>
    public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking, string ip_addr, string subnetmask,string defgw)
    {
      string cmdStr = "";
      complete = false;
      if (defgw != "")
      {
        cmdStr = "setaddr " + ip_addr + " " + subnetmask + " " + defgw;
      }
      else
      {
        cmdStr = "setaddr " + ip_addr + " " + subnetmask;
      }
      cmdStr = cmdStr.Trim();

      m_BaseSeq = new tclsBase();
      m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
      var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
      m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
      return result;
    }

    public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
    {
      // analyze string
      foreach (string FullReplyString in strLines)
      {
        // For example, a line whose second token is "ERR addrinuse" leaves complete false and sets
        // res to "ADDRINUSE".
        var ss = Kit.SplitTokenFix(FullReplyString, " ", 2);
        if (ss[0].ToLower() != "setaddr") continue;
        var args = ss[1].Split(new string[] { " " }, StringSplitOptions.None);
        if (!(args.Length > 0)) continue;
        switch (args[0].ToUpper().Trim())
        {
          case "OK":
            res = "";
            complete = true;
            break;
          case "ERR":
            res = args[1].ToUpper().Trim();
            break;
        }
      }
    }
  }

  /// <summary>
  /// Sends "updatefil" with no arguments and uses the tcls_adduser reply handling keyed on
  /// updatefil.
  /// </summary>
  public class tcls_updatefil
  {
    public bool complete = false;
    public string res = "";
    // base Seq
    private tclsBase m_BaseSeq;

    public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
    {
      complete = false;
      string cmdStr = "updatefil";
      cmdStr = cmdStr.Trim();

      m_BaseSeq = new tclsBase();
      m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
      var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
      m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
      return result;
    }

    public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
    {
      // analyze string
      foreach (string FullReplyString in strLines)
      {
        var ss = Kit.SplitTokenFix(FullReplyString, " ", 2);
        if (ss[0].ToLower() != "updatefil") continue;
        var args = ss[1].Split(new string[] { " " }, StringSplitOptions.None);
        if (!(args.Length > 0)) continue;
        switch (args[0].ToUpper().Trim())
        {
          case "OK":
            res = "";
            complete = true;
            break;
          case "ERR":
            res = args[1].ToUpper().Trim();
            break;
        }
      }
    }
  }

  /// <summary>
  /// Sends "setrmtport" with the port text and uses the tcls_adduser reply handling keyed on
  /// setrmtport.
  /// </summary>
  public class tcls_setrmtport
  {
    public bool complete = false;
    public string res = "";
    // base Seq
    private tclsBase m_BaseSeq;

    public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking, string rmtport)
    {
      complete = false;
      string cmdStr = "setrmtport " + rmtport;
      m_BaseSeq = new tclsBase();
      m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
      var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
      m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
      return result;
    }

    public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
    {
      // analyze string
      foreach (string FullReplyString in strLines)
      {
        var ss = Kit.SplitTokenFix(FullReplyString, " ", 2);
        if (ss[0].ToLower() != "setrmtport") continue;
        var args = ss[1].Split(new string[] { " " }, StringSplitOptions.None);
        if (!(args.Length > 0)) continue;
        switch (args[0].ToUpper().Trim())
        {
          case "OK":
            res = "";
            complete = true;
            break;
          case "ERR":
            res = args[1].ToUpper().Trim();
            break;
        }
      }
    }
  }


    public class tcls_reboot
    {
        public bool complete = false;
        // base Seq
        private tclsBase m_BaseSeq;

        public bool DoSetSeqa(IWaitDlg WaitDlg, Shared<clsNetworking> NetWorking)
        {
            string cmdStr = "reboot";
            m_BaseSeq = new tclsBase();
            m_BaseSeq.AnalyzeSeqEvent += m_BaseSeq_AnalyzeSeqEvent;
            var result = m_BaseSeq.DoGetSeq(WaitDlg, NetWorking, cmdStr);
            m_BaseSeq.AnalyzeSeqEvent -= m_BaseSeq_AnalyzeSeqEvent;
            return result;
        }

        public void m_BaseSeq_AnalyzeSeqEvent(List<string> strLines)
        {
            //"[reboot] restart......"
            // analyze string
            foreach (string FullReplyString in strLines)
            {
                // complete is set when a line's second token is restart...... in any case.
                // DoSetSeqa does not reset it.
                if (Kit.SplitTokenFix(FullReplyString, " ", 2)[1].ToLower() == "restart......")
                {
                    complete = true;
                }
            }
        }

    }

}
