/*
 * Builds the LAN unit settings window in code: address and port with Connect and Cancel, a column
 * of menu items, a page panel and a read-only result box. Connecting opens a VSock. Its connect
 * event creates one shared clsNetworking, and the close and error events dispose it. Each menu
 * item rebuilds the page panel with named fields and buttons. A button checks its fields, then
 * calls RunCmd, which gives a WaitCancel tied to Cancel and the shared networking object to a
 * command object's get or set sequence. Results and refusals are written both to the log and to
 * the result box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;
using WS2;

namespace LanUnitSetting
{
    // LAN ユニット設定のメイン画面: 接続と、コマンドごとのメニュー・入力欄・応答表示
    class frmConnect : Form
    {
        private VSock m_Sock = new VSock();
        /// <summary>
        /// Null while not connected: it is created in the connect event and disposed in
        /// Disconnected, and RunCmd sends nothing while it is null.
        /// </summary>
        private Shared<clsNetworking> m_Net;

        private TextBox txtAddr = new TextBox();
        private TextBox txtPort = new TextBox();
        private Button btnConnect = new Button();
        private Button btnCancel = new Button();
        private Label lblState = new Label();
        private TextBox txtResult = new TextBox();
        private Panel pnlPage = new Panel();
        private List<MyMenuItemClass> m_Menu = new List<MyMenuItemClass>();
        /// <summary>
        /// The current page's text boxes, keyed by their label text; ShowPage clears and refills
        /// this map, and F reads it.
        /// </summary>
        private Dictionary<string, TextBox> m_Fields = new Dictionary<string, TextBox>();

        public frmConnect()
        {
            Text = "LAN Unit Setting";
            ClientSize = new Size(640, 460);
            // Fixed border and no maximize box, because every control is placed at absolute
            // positions in a 640 × 460 client area.
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;

            AddLabel(this, "Address", 10, 12, 58);
            txtAddr.SetBounds(70, 9, 120, 22);
            // The initial address and port come from the INI file, read once when the form is
            // built.
            txtAddr.Text = Resource.theIniFile.Address;
            AddLabel(this, "Port", 200, 12, 38);
            txtPort.SetBounds(240, 9, 60, 22);
            txtPort.Text = Resource.theIniFile.Port;
            btnConnect.SetBounds(310, 8, 90, 24);
            btnConnect.Text = "Connect";
            btnConnect.Click += btnConnect_Click;
            btnCancel.SetBounds(410, 8, 70, 24);
            btnCancel.Text = "Cancel";
            btnCancel.Enabled = false;
            lblState.SetBounds(490, 12, 145, 20);
            lblState.Text = "Not connected";
            Controls.AddRange(new Control[] { txtAddr, txtPort, btnConnect, btnCancel, lblState, m_Sock });

            // These texts are also the keys ShowPage switches on, so a renamed entry needs a
            // matching case there.
            string[] menus = { "Version", "IP Address", "MAC Address", "Users", "Filters", "Remote Port", "Reboot" };
            for (int i = 0; i < menus.Length; i++)
            {
                var item = new MyMenuItemClass(menus[i]);
                // Items stack 34 pixels apart from y 45, so the seventh item, Reboot, sits at 45 +
                // 6 × 34 = 249.
                item.SetBounds(10, 45 + i * 34, 130, 30);
                item.Click += (so, ea) => ShowPage((MyMenuItemClass)so);
                m_Menu.Add(item);
                Controls.Add(item);
            }
            // The page panel sits to the right of the menu column; AddField and AddButton place
            // the page controls inside it.
            pnlPage.SetBounds(150, 45, 480, 235);
            pnlPage.BorderStyle = BorderStyle.FixedSingle;
            txtResult.SetBounds(10, 290, 620, 160);
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;
            txtResult.ScrollBars = ScrollBars.Vertical;
            Controls.AddRange(new Control[] { pnlPage, txtResult });

            m_Sock.ConnectEvent += m_Sock_ConnectEvent;
            m_Sock.CloseEvent += m_Sock_CloseEvent;
            m_Sock.ErrorEvent += m_Sock_ErrorEvent;
            // Winsock is set up here and released in OnFormClosed. SetConnected(false) keeps the
            // page panel disabled until a connection is made, and the first page is shown.
            VSock.InitWinsock2();
            SetConnected(false);
            ShowPage(m_Menu[0]);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only an open socket is closed before Winsock is released.
            if (m_Sock.State == VSockState.sckConnected)
            {
                m_Sock.Close();
            }
            VSock.DeleteWinsock2();
            base.OnFormClosed(e);
        }

        //----------------------------------------
        //		接続

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // The same button disconnects while connected, disposing the shared networking object
            // right away through Disconnected.
            if (m_Sock.State == VSockState.sckConnected)
            {
                m_Sock.Close();
                Disconnected("Disconnected");
                return;
            }
            // Both fields go through the same Kit helpers that F uses before they are checked; the
            // address must pass clsIPv4.IsIpAddress and the port Kit.IsGoodPortString.
            Kit.TextColorNormal(Kit.TrimSelf(txtAddr));
            Kit.TextColorNormal(Kit.TrimSelf(txtPort));
            if (!clsIPv4.IsIpAddress(txtAddr.Text))
            {
                Refuse(txtAddr, "Address: not an IPv4 address");
                return;
            }
            if (!Kit.IsGoodPortString(txtPort.Text))
            {
                Refuse(txtPort, "Port: 0 - 65535");
                return;
            }
            App.theWellavioLog.PutText("Connect {0}:{1}", txtAddr.Text, txtPort.Text);
            lblState.Text = "Connecting...";
            // Connect stays disabled until the connect or error event turns it back on through
            // SetConnected, or until the catch below does.
            btnConnect.Enabled = false;
            try
            {
                // The port text has already passed the port check, so the conversion gets digits
                // in range.
                m_Sock.Connect(txtAddr.Text, Convert.ToInt32(txtPort.Text));
            }
            catch (VSockException ex)
            {
                // A connect call that throws is only logged, and the button is enabled again so
                // the user can retry.
                Put("Connect: " + ex.Message);
                btnConnect.Enabled = true;
            }
        }

        private void m_Sock_ConnectEvent()
        {
            // One clsNetworking per connection, wrapped in Shared so that command lambdas receive
            // it; it handles the socket's data arrivals until it is disposed.
            m_Net = new Shared<clsNetworking>(new clsNetworking(m_Sock));
            Put("Connected to " + txtAddr.Text + ":" + txtPort.Text);
            lblState.Text = "Connected";
            SetConnected(true);
        }

        private void m_Sock_CloseEvent()
        {
            Put("Connection closed by the unit");
            Disconnected("Not connected");
        }

        private void m_Sock_ErrorEvent(SocketError Number, string Description, int Scode, string Source, string HelpFile, int HelpContext, ref bool CancelDisplay)
        {
            // Logs the SocketError name, its number and the trimmed description, then resets to
            // the unconnected state.
            Put(string.Format("Error {0} ({1}): {2}", Number, (int)Number, Description.Trim()));
            Disconnected("Not connected");
        }

        private void Disconnected(string state)
        {
            // The null check lets the close event, the error event and the Disconnect button each
            // end up here without a second Dispose.
            if (m_Net != null)
            {
                m_Net.Dispose();
                m_Net = null;
            }
            lblState.Text = state;
            SetConnected(false);
        }

        private void SetConnected(bool connected)
        {
            // Connect stays usable in both states because it also serves as Disconnect. Address
            // and port are locked while connected, and the page panel works only while connected.
            btnConnect.Enabled = true;
            btnConnect.Text = connected ? "Disconnect" : "Connect";
            txtAddr.Enabled = txtPort.Enabled = !connected;
            pnlPage.Enabled = connected;
        }

        //----------------------------------------
        //		コマンドの実行

        // コマンドを送り応答を待つ (待つ間は Cancel で中止できる)
        private bool RunCmd(string name, Func<IWaitDlg, Shared<clsNetworking>, bool> cmd)
        {
            // With no connection nothing is sent and the caller gets false, so its result branch
            // is skipped.
            if (m_Net == null)
            {
                Put(name + ": not connected");
                return false;
            }
            App.theWellavioLog.PutText("Command {0}", name);
            bool ok;
            // WaitCancel ties the wait to btnCancel. The menu, Connect and the page panel stay
            // disabled while cmd runs, so none of them can start another command or a disconnect
            // in the meantime.
            using (var wait = new ZalsaRen.WaitCancel(btnCancel))
            {
                EnableMenu(false);
                btnCancel.Enabled = true;
                ok = cmd(wait, m_Net);
                btnCancel.Enabled = false;
                EnableMenu(true);
            }
            if (!ok)
            {
                Put(name + ": no answer (cancelled or disconnected)");
            }
            return ok;
        }

        private void EnableMenu(bool enable)
        {
            foreach (var m in m_Menu)
            {
                m.Enabled = enable;
            }
            btnConnect.Enabled = enable;
            // The page panel also needs a live connection, so a link lost during the command
            // leaves it disabled.
            pnlPage.Enabled = enable && m_Net != null;
        }

        // OK / ERR の応答
        private void PutResult(string name, bool ok, bool complete, string res)
        {
            // Only an answered command is reported here, since RunCmd has already logged an
            // unanswered one; complete chooses between OK and ERR followed by res.
            if (ok)
            {
                Put(name + ": " + (complete ? "OK" : "ERR " + res));
            }
        }

        /// <summary>
        /// Each message goes to App.theWellavioLog and is appended to the result box.
        /// </summary>
        private void Put(string text)
        {
            App.theWellavioLog.PutText(text);
            txtResult.AppendText(text + Environment.NewLine);
        }

        /// <summary>
        /// Marks the field with Kit.TextColorError and logs the message with "(not sent)"; every
        /// caller returns right after, so the command is not run.
        /// </summary>
        private void Refuse(TextBox field, string message)
        {
            Kit.TextColorError(field);
            Put(message + " (not sent)");
        }

        /// <summary>
        /// Reads a page field by its label through the Kit helpers. A name missing from the current
        /// page throws KeyNotFoundException from the dictionary.
        /// </summary>
        private string F(string name)
        {
            return Kit.TrimSelf(Kit.TextColorNormal(m_Fields[name])).Text;
        }

        //----------------------------------------
        //		メニューとページ

        private void ShowPage(MyMenuItemClass item)
        {
            foreach (var m in m_Menu)
            {
                // Highlights only the chosen item, then empties the panel and the field map and
                // rebuilds them for that page.
                m.ON = (m == item);
            }
            pnlPage.Controls.Clear();
            m_Fields.Clear();
            switch (item.Text)
            {
                case "Version":
                    AddButton("Read", () =>
                    {
                        // Each click makes a new command object, and its properties are read only
                        // after RunCmd reports an answer.
                        var c = new tcls_version();
                        if (RunCmd("version", (w, n) => c.DoGetSeqa(w, n)))
                        {
                            Put(string.Format("BOOT {0} {1} / KERNEL {2} {3} / PSOC {4} {5}",
                                c.BOOT_ver, c.BOOT_ActInfo, c.KERNEL_ver, c.KERNEL_ActInfo, c.PSOC_ver, c.PSOC_ActInfo));
                        }
                    });
                    break;
                case "IP Address":
                    AddField("IP address");
                    AddField("Subnet mask");
                    AddField("Gateway");
                    AddButton("Read", () =>
                    {
                        var c = new tcls_getaddr();
                        if (RunCmd("getaddr", (w, n) => c.DoGetSeqa(w, n)))
                        {
                            // Fields are filled only after a successful read, so a later Set sends
                            // what is shown, edited or not.
                            m_Fields["IP address"].Text = c.IPAddr;
                            m_Fields["Subnet mask"].Text = c.SubnetMask;
                            m_Fields["Gateway"].Text = c.DefGateway;
                            Put(string.Format("getaddr: {0} {1} gateway {2}", c.IPAddr, c.SubnetMask, c.DefGateway));
                        }
                    });
                    AddButton("Set", SetAddress);
                    break;
                case "MAC Address":
                    AddButton("Read", () =>
                    {
                        var c = new tcls_getmac();
                        if (RunCmd("getmac", (w, n) => c.DoGetSeqa(w, n)))
                        {
                            Put("getmac: " + c.MACAddress);
                        }
                    });
                    break;
                case "Users":
                    AddField("Account");
                    AddField("Password");
                    AddField("New password");
                    AddButton("List", () =>
                    {
                        var c = new tcls_users();
                        if (RunCmd("users", (w, n) => c.DoGetSeqa(w, n)))
                        {
                            Put("users: " + (c.user_list.Count == 0 ? "(none)" : string.Join(", ", c.user_list)));
                        }
                    });
                    AddButton("Add", () =>
                    {
                        var c = new tcls_adduser();
                        // Empty fields are refused here and nothing is sent.
                        string account = F("Account"), password = F("Password");
                        if (account == "" || password == "")
                        {
                            Put("adduser: account and password needed (not sent)");
                            return;
                        }
                        // Arguments are evaluated left to right, so RunCmd finishes before
                        // c.complete and c.res are read, and they hold the command's outcome.
                        PutResult("adduser", RunCmd("adduser", (w, n) => c.DoSetSeqa(w, n, account, password)), c.complete, c.res);
                    });
                    AddButton("Change password", () =>
                    {
                        var c = new tcls_upasswd();
                        string password = F("Password"), newPassword = F("New password");
                        if (password == "" || newPassword == "")
                        {
                            Put("upasswd: password and new password needed (not sent)");
                            return;
                        }
                        PutResult("upasswd", RunCmd("upasswd", (w, n) => c.DoSetSeqa(w, n, password, newPassword)), c.complete, c.res);
                    });
                    AddButton("Delete", () =>
                    {
                        var c = new tcls_deluser();
                        string account = F("Account");
                        if (account == "")
                        {
                            Put("deluser: account needed (not sent)");
                            return;
                        }
                        PutResult("deluser", RunCmd("deluser", (w, n) => c.DoSetSeqa(w, n, account)), c.complete, c.res);
                    });
                    break;
                case "Filters":
                    AddField("showfil option");
                    AddButton("Show", () =>
                    {
                        var c = new tcls_showfil();
                        // The option may be empty; it is sent trimmed, exactly as typed.
                        string param = F("showfil option");
                        if (RunCmd("showfil", (w, n) => c.DoGetSeqa(w, n, param)))
                        {
                            // Each filter from the answer is printed on its own indented line
                            // under the header.
                            Put("showfil " + param + ":" + Environment.NewLine + "  " + string.Join(Environment.NewLine + "  ", c.Filters));
                        }
                    });
                    AddButton("Update", () =>
                    {
                        var c = new tcls_updatefil();
                        PutResult("updatefil", RunCmd("updatefil", (w, n) => c.DoSetSeqa(w, n)), c.complete, c.res);
                    });
                    break;
                case "Remote Port":
                    AddField("Remote port");
                    AddButton("Read", () =>
                    {
                        var c = new tcls_getrmtport();
                        if (RunCmd("getrmtport", (w, n) => c.DoGetSeqa(w, n)))
                        {
                            m_Fields["Remote port"].Text = c.RmtPort;
                            Put("getrmtport: " + c.RmtPort);
                        }
                    });
                    AddButton("Set", () =>
                    {
                        var c = new tcls_setrmtport();
                        string port = F("Remote port");
                        // Only a port accepted by Kit.IsGoodControlPortString is sent; the refusal
                        // text gives the range 49990–50009.
                        if (!Kit.IsGoodControlPortString(port))
                        {
                            Refuse(m_Fields["Remote port"], "Remote port: 49990 - 50009");
                            return;
                        }
                        PutResult("setrmtport", RunCmd("setrmtport", (w, n) => c.DoSetSeqa(w, n, port)), c.complete, c.res);
                    });
                    break;
                case "Reboot":
                    AddButton("Reboot", () =>
                    {
                        var c = new tcls_reboot();
                        if (RunCmd("reboot", (w, n) => c.DoSetSeqa(w, n)))
                        {
                            // An answered reboot reports whether complete was set.
                            Put("reboot: " + (c.complete ? "restarting" : "no restart answer"));
                        }
                    });
                    break;
            }
        }

        private void SetAddress()
        {
            var c = new tcls_setaddr();
            string ip = F("IP address"), mask = F("Subnet mask"), gw = F("Gateway");
            // Address and mask must be IPv4. The gateway may be empty; otherwise
            // clsIPv4.IsDefGateway must accept it together with the address and mask.
            if (!clsIPv4.IsIpAddress(ip))
            {
                Refuse(m_Fields["IP address"], "IP address: not an IPv4 address");
                return;
            }
            if (!clsIPv4.IsIpAddress(mask))
            {
                Refuse(m_Fields["Subnet mask"], "Subnet mask: not an IPv4 address");
                return;
            }
            if (gw != "" && !clsIPv4.IsDefGateway(ip, mask, gw))
            {
                Refuse(m_Fields["Gateway"], "Gateway: not in the subnet of the address, or the address itself");
                return;
            }
            PutResult("setaddr", RunCmd("setaddr", (w, n) => c.DoSetSeqa(w, n, ip, mask, gw)), c.complete, c.res);
        }

        private static void AddLabel(Control parent, string text, int x, int y, int width = 120)
        {
            var l = new Label();
            l.SetBounds(x, y, width, 20);
            l.Text = text;
            parent.Controls.Add(l);
        }

        private void AddField(string name)
        {
            // Fields stack 30 pixels apart from y 12 in the order they are added, so the IP page's
            // third field, Gateway, sits at y 72.
            int y = 12 + m_Fields.Count * 30;
            AddLabel(pnlPage, name, 10, y + 3);
            var t = new TextBox();
            t.SetBounds(135, y, 200, 22);
            pnlPage.Controls.Add(t);
            m_Fields[name] = t;
        }

        private void AddButton(string text, Action action)
        {
            // Buttons share one row at y 195, 115 pixels apart, and the count of buttons already
            // on the panel picks the slot; the Users page's fourth button, Delete, starts at x 10
            // + 3 × 115 = 355.
            int n = 0;
            foreach (Control c in pnlPage.Controls)
            {
                if (c is Button) n++;
            }
            var b = new Button();
            b.SetBounds(10 + n * 115, 195, 110, 26);
            b.Text = text;
            // The action runs at click time, so it reads the fields as they are then.
            b.Click += (so, ea) => action();
            pnlPage.Controls.Add(b);
        }
    }
}
