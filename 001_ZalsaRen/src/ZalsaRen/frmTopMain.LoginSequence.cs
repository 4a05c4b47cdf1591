/*
 * Drives the startup connection to the remote unit as a fixed chain of request-and-wait steps over
 * four channel objects. On the control channel it logs in, offers a command table upload and opens
 * the CAT, audio and scope ports; it then connects the CAT port and negotiates its bit rate, and
 * finally connects the audio and scope ports. Each step attaches a handler to one shared tclsBase,
 * sends, blocks in WaitRecv, and detaches; handlers mark a finished reply with end_flg. Stalled
 * steps are ended by Windows Forms timer handlers that call wait.Abort(). Only a run through every
 * step sets done_success.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using Timer = System.Windows.Forms.Timer;

namespace ZalsaRen
{
    partial class frmTopMain : Form
    {
        /// <summary>
        /// Runs every step in order and returns early when a step fails. Each step keeps its timer,
        /// flag and handler in its own block so names can be reused. The single rb instance serves
        /// all four channels, which is why every handler is removed right after its WaitRecv: a
        /// handler left attached would stay subscribed to RecvEvent during later steps.
        /// </summary>
        void CreateParam(object wso, EventArgs wea)
        {
            // timer1 acts as a 2-second watchdog. restart_timer rearms it before each send, and if
            // a step takes longer, the Tick handler stops it and makes working_form fully opaque.
            // Every timeout handler below sets the opacity as well.
            working_form.timer1.Interval = 2000;
            working_form.timer1.Tick += delegate(object tso, EventArgs tea)
            {
                working_form.timer1.Stop();
                working_form.Opacity = 1d;
            };
            // Calling Stop before Start restarts the 2-second count from zero, even if the
            // watchdog is still running.
            Action restart_timer = delegate()
            {
                working_form.timer1.Stop();
                working_form.timer1.Start();
            };

            // Sends five Hchk messages on the control path before any other traffic; their return
            // values are ignored.
            for (int i = 0; i < 5; ++i)
                RemoteShare.SendHchk(theApplication._control_path.Handle, 0, 0);

            tclsBase rb = new tclsBase();
            // This control channel object is disposed at the end of the block, after the login and
            // all three open requests. The later connect steps each wrap their own channel object.
            using (clsNetworking cs = new clsNetworking(theApplication.theAsync_control))
            {
                Shared<clsNetworking> shared_cs = new Shared<clsNetworking>(cs);

                {
                    tclsBase.RecvEventHandlerT recv_handler;
                    EventHandler login_timer_handler;
                    Timer login_timer = new Timer();
                    login_timer.Interval = 3000;
                    // Allows one resend. The first 3-second tick lowers timer_count from 2 to 1
                    // and resends the login; the second lowers it to 0 and gives up, so login is
                    // abandoned about 6 seconds after the first send.
                    int timer_count = 2;

                    // Runs on each login tick. It stops the timer first, so a resend restarts a
                    // full 3-second interval.
                    login_timer_handler = delegate(object tso, EventArgs tea)
                    {
                        login_timer.Stop();
                        working_form.Opacity = 1d;

                        --timer_count;
                        if (timer_count > 0)
                        {
                            theApplication.ret = RemoteShare.SendLogin(theApplication._control_path.Handle, theApplication.user, theApplication.pass);
                            login_timer.Start();
                        }
                        else
                        {
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "LOGIN Timedout");

                            // On the final timeout a ping narrows down the cause. If the ping
                            // cannot even be sent, network settings and adapters are reported. If
                            // it succeeds, the host answers, so the log points at the port number,
                            // user name and password instead. A failed reply only logs its status.
                            bool ping_ok = false;
                            PingAsync.PingStatusChangedHandler ping_fun = delegate(object sender, System.Net.NetworkInformation.PingCompletedEventArgs e)
                            {
                                if (e.Error != null)
                                {
                                    Console.WriteLine("Ping エラー:" + e.Error.Message);
                                    theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Ping Status: {0}", (e.Reply != null) ? e.Reply.Status.ToString() : e.Error.Message);
                                }
                                else
                                {
                                    if (e.Reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                                    {
                                        Console.WriteLine("Ping Reply from {0}:bytes={1} time={2}ms TTL={3}", e.Reply.Address, e.Reply.Buffer.Length, e.Reply.RoundtripTime, (e.Reply.Options != null) ? e.Reply.Options.Ttl.ToString() : "(null)");
                                        ping_ok = true;
                                    }
                                    else
                                    {
                                        theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Ping Status: {0} ({1})", (int)e.Reply.Status, e.Reply.Status);
                                    }
                                }
                                return true;
                            };

                            Console.WriteLine("send PING");
                            // SendAsync is given theApplication.addr and a 3000 ms timeout; false
                            // means the ping was not started.
                            if (theApplication._pingAsync.SendAsync(theApplication.addr, 3000) == false)
                            {
                                theApplication._yDetailLog.WriteLine("");
                                theApplication._yDetailLog.WriteLine("Check your PC's Network Settings");
                                theApplication.NetworkAdapterReport();
                            }
                            else
                            {
                                theApplication._pingAsync.PingStatusChanged = ping_fun;
                                // ping_ok is written inside ping_fun, so it is read only once
                                // WaitStatus has returned true.
                                if (theApplication._pingAsync.WaitStatus(wait) == true)
                                {
                                    if (ping_ok == true)
                                    {
                                        theApplication._yDetailLog.WriteLine("");
                                        theApplication._yDetailLog.WriteLine("Check entered Control Port Number: {0}", theApplication.control_port);
                                        theApplication._yDetailLog.WriteLine("Check entered User Name: {0}", theApplication.user);
                                        theApplication._yDetailLog.WriteLine("Check entered Password");
                                    }
                                }
                                theApplication._pingAsync.PingStatusChanged = null;
                            }
                            // Aborts the wait object that the login WaitRecv was given; this runs
                            // whether or not the ping succeeded.
                            wait.Abort();
                        }
                    };
                    {
                        restart_timer();
                        Console.WriteLine("send Login");
                        theApplication.ret = RemoteShare.SendLogin(theApplication._control_path.Handle, theApplication.user, theApplication.pass);
                        // Only a zero return arms the retry timer and waits. A non-zero return is
                        // treated as a send failure: it logs LOGIN FAILED, closes the form and
                        // reports the network settings.
                        if (theApplication.ret == 0)
                        {
                            login_timer.Tick += login_timer_handler;
                            login_timer.Start();

                            // recv_login is attached only for the duration of this one wait.
                            recv_handler = theApplication.recv_login;
                            rb.RecvEvent += recv_handler;
                            Boolean result = rb.WaitRecv(wait, shared_cs);
                            rb.RecvEvent -= recv_handler;

                            // Stopping and unhooking the timer whether the wait ended by reply or
                            // by abort keeps a later tick from resending the login during the next
                            // steps.
                            login_timer.Stop();
                            login_timer.Tick -= login_timer_handler;

                            // was_login is checked in addition to result, so a reply that ends the
                            // wait without a successful login still stops the sequence.
                            if ((result == false) || (theApplication.was_login == false))
                            {
                                working_form.Close();
                                return;
                            }
                        }
                        else
                        {
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.INFO, "LOGIN FAILED");
                            working_form.Close();
                            theApplication._yDetailLog.WriteLine("");
                            theApplication._yDetailLog.WriteLine("Check your PC's Network Settings");
                            theApplication.NetworkAdapterReport();
                            return;
                        }

                        Console.WriteLine("Login done");
                    }

                    {
                        // Offers the command table. It sends "putfile catcmd_table" and, only if
                        // the unit answers exactly "Ready", uploads the radio's CAT command list
                        // and waits once more. A send error or a different reply skips the upload
                        // without ending the sequence; only a false WaitRecv result returns.
                        Timer ans_timer = new Timer();
                        EventHandler ans_timeout;
                        String wait_text;
                        String recv_text;

                        ans_timer.Interval = 3000;
                        ans_timeout = delegate(object tso, EventArgs tea)
                        {
                            ans_timer.Stop();
                            working_form.Opacity = 1d;
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Login Data Timedout");
                            wait.Abort();
                        };
                        wait_text = "Ready";
                        recv_text = null;

                        // Records the reply text and disarms the timeout from inside the handler,
                        // so the 3-second tick no longer fires once a reply has come. The same
                        // handler serves both waits below; recv_text keeps the first reply until a
                        // second one overwrites it.
                        recv_handler = delegate(object so, tclsBase.tagRecvMessage rb_arg)
                        {
                            recv_text = rb_arg.s;

                            ans_timer.Stop();
                            ans_timer.Tick -= ans_timeout;
                            wait_text = "Receive";

                            rb_arg.end_flg = true;
                        };
                        restart_timer();
                        Console.WriteLine("send putfile");
                        // From here on every request carries theApplication._session.sid.
                        theApplication.ret = RemoteShare.SendLanUnitCmd(theApplication._control_path.Handle, theApplication._session.sid, "putfile catcmd_table");
                        if (theApplication.ret == 0)
                        {
                            ans_timer.Tick += ans_timeout;
                            ans_timer.Start();

                            rb.RecvEvent += recv_handler;
                            Boolean result = rb.WaitRecv(wait, shared_cs);
                            rb.RecvEvent -= recv_handler;

                            ans_timer.Stop();
                            ans_timer.Tick -= ans_timeout;

                            // Only a false wait result ends the sequence here; the reply text is
                            // checked separately.
                            if (result == false)
                            {
                                working_form.Close();
                                return;
                            }

                            if((recv_text != null) && (recv_text == "Ready"))
                            {
                                // Encoding.ASCII replaces any non-ASCII character with '?', so the
                                // command list must be plain ASCII to arrive unchanged.
                                byte[] byCatList = System.Text.Encoding.ASCII.GetBytes(CatFormat.GetBinaryCommandList(theApplication.modelParam.radio));
                                theApplication.ret = RemoteShare.SendLanUnitPage(theApplication._control_path.Handle, theApplication._session.sid, byCatList, byCatList.Length, 0, 0, true);
                                if (theApplication.ret == 0)
                                {
                                    // recv_handler unhooked the timeout on the first reply, so it
                                    // is added again and the timer restarted for the second wait.
                                    ans_timer.Tick += ans_timeout;
                                    ans_timer.Start();
                                    wait_text = "Receive";

                                    rb.RecvEvent += recv_handler;
                                    result = rb.WaitRecv(wait, shared_cs);
                                    rb.RecvEvent -= recv_handler;

                                    ans_timer.Stop();
                                    ans_timer.Tick -= ans_timeout;

                                    if (result == false)
                                    {
                                        working_form.Close();
                                        return;
                                    }

                                    // A "Receive" reply is only printed; any other second reply is
                                    // ignored and the sequence goes on.
                                    if ((recv_text != null) && (recv_text == "Receive"))
                                    {
                                        Console.WriteLine(recv_text);
                                    }
                                }
                            }
                        }
                    }

                    {
                        // Opens the CAT port. Unlike the login, the handler and the timeout are
                        // armed before the first send. The request goes out twice, 10 ms apart,
                        // because the resend loop runs exactly once.
                        Timer ans_timer = new Timer();
                        EventHandler ans_timeout;
                        bool cat_ok;

                        ans_timer.Interval = 3000;
                        cat_ok = false;
                        ans_timeout = delegate(object tso, EventArgs tea)
                        {
                            ans_timer.Stop();
                            working_form.Opacity = 1d;
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "CAT Open Timedout");
                            wait.Abort();
                        };
                        recv_handler = delegate(object so, tclsBase.tagRecvMessage rb_arg)
                        {
                            // Only CmdError.SUCCESS counts as an open. Any other ParseOpen value
                            // leaves cat_ok false.
                            int length = RemoteShare.ParseOpen(rb_arg.bytes, rb_arg.Length);
                            switch (length)
                            {
                                case CmdError.SUCCESS:
                                    rb_arg.end_flg = true;
                                    cat_ok = true;
                                    // PGMからOpen要求が来る
                                    Console.WriteLine("CAT OPEN");
                                    uint rate;
                                    unsafe
                                    {
                                        rate = RemoteShare.CatCurrentRate;
                                    }
                                    theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.WARN, "Serial {0}bps Open", (int)rate);
                                    break;
                                default:
                                    // Calling ans_timeout directly reuses the timeout path: it
                                    // logs, makes the form opaque and aborts the wait at once,
                                    // without waiting out the 3 seconds.
                                    ans_timeout(this, new EventArgs());
                                    Console.WriteLine("CAT OPEN FAILED({0}) or unsupported", length);
                                    break;
                            }
                            ans_timer.Stop();
                            ans_timer.Tick -= ans_timeout;
                        };
                        rb.RecvEvent += recv_handler;

                        ans_timer.Tick += ans_timeout;
                        ans_timer.Start();
                        restart_timer();
                        Console.WriteLine("send USB_CAT OPEN");
                        // cat_rate_list[0] is the starting rate, so the list must not be empty;
                        // the negotiation further down moves on through the later entries.
                        theApplication.ret = RemoteShare.SendCatOpen(theApplication._control_path.Handle, theApplication._session.sid, theApplication.cat_port, theApplication.cat_rate_list[0], theApplication._CatDev.Dev);
                        for (int i = 0; i < 1; ++i)
                        {
                            Thread.Sleep(10);
                            Console.WriteLine("resend USB_CAT OPEN");
                            theApplication.ret = RemoteShare.SendCatOpen(theApplication._control_path.Handle, theApplication._session.sid, theApplication.cat_port, theApplication.cat_rate_list[0], theApplication._CatDev.Dev);
                        }

                        // The step passes only if the wait returned true and the SUCCESS branch
                        // set cat_ok.
                        bool result = rb.WaitRecv(wait, shared_cs);
                        rb.RecvEvent -= recv_handler;

                        ans_timer.Stop();
                        ans_timer.Tick -= ans_timeout;
                        // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                        if ((result == false) || (cat_ok == false))
                        {
                            working_form.Close();
                            return;
                        }
                    }

                    {
                        // Same request pattern as the CAT open, for the audio device on
                        // audio_port, with audio_ok as the success flag and no rate argument.
                        bool audio_ok;
                        Timer ans_timer = new Timer();
                        EventHandler ans_timeout;

                        ans_timer.Interval = 3000;
                        audio_ok = false;
                        ans_timeout = delegate(object tso, EventArgs tea)
                        {
                            ans_timer.Stop();
                            working_form.Opacity = 1d;
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Audio Open Timedout");
                            wait.Abort();
                        };

                        recv_handler = delegate(object so, tclsBase.tagRecvMessage rb_arg)
                        {
                            int length = RemoteShare.ParseOpen(rb_arg.bytes, rb_arg.Length);
                            switch (length)
                            {
                                case CmdError.SUCCESS:
                                    rb_arg.end_flg = true;
                                    audio_ok = true;
                                    // PGMからOpen要求が来る
                                    Console.WriteLine("AUDIO OPEN");
                                    break;
                                default:
                                    ans_timeout(this, new EventArgs());
                                    Console.WriteLine("AUDIO OPEN FAILED({0})", length);
                                    break;
                            }
                            ans_timer.Stop();
                            ans_timer.Tick -= ans_timeout;
                        };
                        rb.RecvEvent += recv_handler;

                        ans_timer.Tick += ans_timeout;
                        ans_timer.Start();
                        restart_timer();
                        Console.WriteLine("send USB_AUDIO OPEN");
                        theApplication.ret = RemoteShare.SendDevPortOpen(theApplication._control_path.Handle, theApplication._session.sid, theApplication.audio_port, theApplication._AudioDev.Dev);
                        for (int i = 0; i < 1; ++i)
                        {
                            Thread.Sleep(10);
                            Console.WriteLine("resend USB_AUDIO OPEN");
                            theApplication.ret = RemoteShare.SendDevPortOpen(theApplication._control_path.Handle, theApplication._session.sid, theApplication.audio_port, theApplication._AudioDev.Dev);
                        }

                        bool result = rb.WaitRecv(wait, shared_cs);
                        rb.RecvEvent -= recv_handler;

                        ans_timer.Stop();
                        ans_timer.Tick -= ans_timeout;
                        // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                        if ((result == false) || (audio_ok == false))
                        {
                            working_form.Close();
                            return;
                        }
                    }

                    {
                        // Same pattern again for the DIN_SPI_IN device on scope_port, using the
                        // fixed device ID from LanUnitCmd rather than a configured device.
                        bool scope_ok;
                        Timer ans_timer = new Timer();
                        EventHandler ans_timeout;

                        ans_timer.Interval = 3000;
                        scope_ok = false;
                        ans_timeout = delegate(object tso, EventArgs tea)
                        {
                            ans_timer.Stop();
                            working_form.Opacity = 1d;
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Scope Open Timedout");
                            wait.Abort();
                        };
                        recv_handler = delegate(object so, tclsBase.tagRecvMessage rb_arg)
                        {
                            int length = RemoteShare.ParseOpen(rb_arg.bytes, rb_arg.Length);
                            switch (length)
                            {
                                case CmdError.SUCCESS:
                                    rb_arg.end_flg = true;
                                    scope_ok = true;
                                    // PGMからOpen要求が来る
                                    Console.WriteLine("SCOPE OPEN");
                                    break;
                                default:
                                    ans_timeout(this, new EventArgs());
                                    Console.WriteLine("SCOPE OPEN FAILED({0})", length);
                                    break;
                            }
                            ans_timer.Stop();
                            ans_timer.Tick -= ans_timeout;
                        };
                        rb.RecvEvent += recv_handler;

                        ans_timer.Tick += ans_timeout;
                        ans_timer.Start();
                        restart_timer();
                        Console.WriteLine("send DIN_SPI_IN OPEN");
                        theApplication.ret = RemoteShare.SendDevPortOpen(theApplication._control_path.Handle, theApplication._session.sid, theApplication.scope_port, LanUnitCmd.DeviceIDs.DIN_SPI_IN);
                        for (int i = 0; i < 1; ++i)
                        {
                            Thread.Sleep(10);
                            Console.WriteLine("resend DIN_SPI_IN OPEN");
                            theApplication.ret = RemoteShare.SendDevPortOpen(theApplication._control_path.Handle, theApplication._session.sid, theApplication.scope_port, LanUnitCmd.DeviceIDs.DIN_SPI_IN);
                        }

                        bool result = rb.WaitRecv(wait, shared_cs);
                        rb.RecvEvent -= recv_handler;

                        ans_timer.Stop();
                        ans_timer.Tick -= ans_timeout;
                        // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                        if ((result == false) || (scope_ok == false))
                        {
                            working_form.Close();
                            return;
                        }
                    }
                }
            }

            // The CAT connect and the rate negotiation use their own channel object on
            // theAsync_usbcat, and requests here go out on _usbcat_path instead of the control
            // path.
            using (clsNetworking uc = new clsNetworking(theApplication.theAsync_usbcat))
            {
                // コネクト通信
                Timer ans_timer = new Timer();
                EventHandler ans_timeout;
                tclsBase.RecvEventHandlerT recv_handler;
                bool cat_ok;

                // This cat_ok is a new flag for the connect reply, separate from the one in the
                // open step.
                ans_timer.Interval = 3000;
                cat_ok = false;
                ans_timeout = delegate(object tso, EventArgs tea)
                {
                    ans_timer.Stop();
                    working_form.Opacity = 1d;
                    theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "CAT Connect Timedout");
                    wait.Abort();
                };
                Shared<clsNetworking> shared_uc = new Shared<clsNetworking>(uc);
                recv_handler = delegate(object so, tclsBase.tagRecvMessage rb_arg)
                {
                    int length = RemoteShare.ParseOpen(rb_arg.bytes, rb_arg.Length);
                    switch (length)
                    {
                        case CmdError.SUCCESS:
                            rb_arg.end_flg = true;
                            cat_ok = true;
                            // PGMからConnect要求が来る
                            Console.WriteLine("CAT CONNECT");
                            break;
                        default:
                            ans_timeout(this, new EventArgs());
                            Console.WriteLine("CAT CONNECT FAILED({0})", length);
                            break;
                    }
                    ans_timer.Stop();
                    ans_timer.Tick -= ans_timeout;
                };
                rb.RecvEvent += recv_handler;

                ans_timer.Tick += ans_timeout;
                ans_timer.Start();
                restart_timer();
                Console.WriteLine("send USB_CAT CONNECT");
                // Only the device is named here; the connect request carries no port or rate.
                theApplication.ret = RemoteShare.SendDevPortConnect(theApplication._usbcat_path.Handle, theApplication._session.sid, theApplication._CatDev.Dev);

                bool result = rb.WaitRecv(wait, shared_uc); // Open/Closeとは別のポートのため、別にもう一度取得する
                rb.RecvEvent -= recv_handler;

                ans_timer.Stop();
                ans_timer.Tick -= ans_timeout;
                // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                if ((result == false) || (cat_ok == false))
                {
                    working_form.Close();
                    return;
                }

                // BitRate交渉
                bool cat_nego_ok;
                int send_ex_id;
                byte[] cat_ps1;
                int rate_index;
                Timer send_timer = new Timer();
                Timer wait_timer = new Timer();
                ushort packet_id;
                byte[] cat_ai0;
                byte[] cat_ai_read;

                cat_nego_ok = false;
                // send_timer repeats the probe burst every 30 ms, while wait_timer gives each rate
                // 2 seconds. Negotiation ends when a reply to the cat_m1e read arrives and at
                // least one configured rate is supported.
                send_timer.Interval = 30;
                wait_timer.Interval = 2000;
                {
                    // Starts from empty CAT buffers and parser state, which wait_timer_handler
                    // also does before each rate change.
                    RemoteShare.CatClear();
                    theApplication.catFormat.Clear();

                    // The string is parsed as a decimal number, so the leading zero drops and
                    // send_ex_id is 30101. CatDataEx.CreateRead builds the read command whose
                    // reply ends the negotiation.
                    send_ex_id = Convert.ToInt32("030101");
                    byte[] cat_m1e = CatDataEx.CreateRead(send_ex_id);
                    cat_ai_read = CatData.AutoInfomation();
                    cat_ai0 = CatData.AutoInfomation(0);
                    cat_ps1 = System.Text.Encoding.ASCII.GetBytes("PS1;");

                    // ParseCat is given the received bytes, pinned by fixed for the call, together
                    // with theCatBuffer.HINST; its return value is not used. The loop then pops
                    // responses until packet comes back empty, so one message may yield several
                    // responses.
                    recv_handler = delegate(object so, tclsBase.tagRecvMessage rb_arg)
                    {
                        unsafe
                        {
                            int length;
                            fixed (byte* p = rb_arg.bytes)
                                length = RemoteShare.ParseCat(p, rb_arg.Length, theApplication.theCatBuffer.HINST);
                        }
                        String read_buff_s; 
                        for(;;)
                        {
                            theApplication.catFormat.pop_cat_response(theApplication.theCatBuffer.HINST);
                            read_buff_s = theApplication.catFormat.packet;
                            if (read_buff_s == "")
                                break;
                            Console.WriteLine("Cat RES = " + read_buff_s);
                            // A reply is matched by prefix: the cat_m1e bytes as text with
                            // trailing semicolons trimmed, so data after the command text is
                            // allowed. Such a reply finishes the step only if CatSupportedRate
                            // accepts at least one entry of cat_rate_list; otherwise probing
                            // continues.
                            if (read_buff_s.StartsWith(System.Text.Encoding.ASCII.GetString(cat_m1e).TrimEnd(';')))
                            {
                                int rate_count = 0;
                                for(int i = 0; i < theApplication.cat_rate_list.Length; ++i)
                                    if (RemoteShare.CatSupportedRate(Convert.ToUInt32(theApplication.cat_rate_list[i])) > 0)
                                       ++rate_count;
                                uint current_rate;
                                unsafe
                                {
                                    current_rate = RemoteShare.CatCurrentRate;
                                }
                                if (rate_count > 0)
                                {
                                    // Both timers are disabled before end_flg is set, so no
                                    // further probes or rate changes happen while the wait ends.
                                    send_timer.Enabled = false;
                                    wait_timer.Enabled = false;
                                    cat_nego_ok = true;
                                    rb_arg.end_flg = true;

                                    theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "CAT Negotiation done {0} bps", (int)current_rate);
                                }
                            }
                            else
                            {
                                // Any other response stops wait_timer. wait_timer_handler is the
                                // only place the rate changes, so once the unit answers at the
                                // current rate, that rate is kept while the probes continue.
                                wait_timer.Stop();
                            }
                        }
                    };

                    // rate_index 0 matches the rate sent in the CAT open request. packet_id starts
                    // at 0 and is pre-incremented, so the first probe carries id 1.
                    rate_index = 0;
                    packet_id = 0;
                    EventHandler send_timer_handler, wait_timer_handler;

                    // Each tick writes four commands in fixed order: PS1;, the two
                    // auto-information commands, then the cat_m1e read, each with the next
                    // packet_id. The return values are not checked.
                    send_timer_handler = delegate(object tso, EventArgs tea)
                    {
                        RemoteShare.SendCatWrite(theApplication._usbcat_path.Handle, theApplication._session.sid, theApplication._CatDev.Dev, cat_ps1, cat_ps1.Length, ++packet_id, 0);
                        RemoteShare.SendCatWrite(theApplication._usbcat_path.Handle, theApplication._session.sid, theApplication._CatDev.Dev, cat_ai0, cat_ai0.Length, ++packet_id, 0);
                        RemoteShare.SendCatWrite(theApplication._usbcat_path.Handle, theApplication._session.sid, theApplication._CatDev.Dev, cat_ai_read, cat_ai_read.Length, ++packet_id, 0);
                        RemoteShare.SendCatWrite(theApplication._usbcat_path.Handle, theApplication._session.sid, theApplication._CatDev.Dev, cat_m1e, cat_m1e.Length, ++packet_id, 0);
                    };

                    // Moves to the next rate after 2 seconds with no response. For example, with
                    // three rates the first timeout switches to cat_rate_list[1] and the second to
                    // [2]. The third finds rate_index 3 equal to the length, gives up, closes the
                    // form and aborts the wait, roughly 6 seconds plus the 100 ms pauses.
                    wait_timer_handler = delegate(object tso, EventArgs tea)
                    {
                        Console.WriteLine("CAT wait_timeout");
                        wait_timer.Stop();
                        working_form.Opacity = 1d;
                        // 前のスピードが残っているかもしれないのでクリアしておく
                        RemoteShare.CatClear();
                        theApplication.catFormat.Clear();

                        ++rate_index;
                        if (rate_index < theApplication.cat_rate_list.Length)
                        {
                            uint change_rate;
                            change_rate = theApplication.cat_rate_list[rate_index];

                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.WARN, "CAT Change Rate {0} bps", change_rate);
                            working_form.Opacity = 1d;
                            RemoteShare.SendCatRate(theApplication._usbcat_path.Handle, theApplication._session.sid, theApplication._CatDev.Dev, change_rate);
                            // Sleeps 100 ms, blocking this thread, before the next 2-second window
                            // starts.
                            Thread.Sleep(100);
                            wait_timer.Start();
                        }
                        else
                        {
                            send_timer.Stop();
                            Console.WriteLine("CAT wait_timeout death!");
                            theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "CAT Change Rate Timedout");

                            theApplication._yDetailLog.WriteLine("");
                            theApplication._yDetailLog.WriteLine("Check your Transceiver Power");

                            working_form.Close();
                            wait.Abort();
                        }
                    };

                    rb.RecvEvent += recv_handler;
                    send_timer.Start();
                    send_timer.Tick += send_timer_handler;
                    wait_timer.Start();
                    wait_timer.Tick += wait_timer_handler;

                    // Reuses result from the connect step. This wait also uses shared_uc, the
                    // channel object the probe replies belong to.
                    result = rb.WaitRecv(wait, shared_uc); // Open/Closeとは別のポートのため、別にもう一度取得する
                    rb.RecvEvent -= recv_handler;
                    send_timer.Stop();
                    send_timer.Tick -= send_timer_handler;
                    wait_timer.Stop();
                    wait_timer.Tick -= wait_timer_handler;
                }
                // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                if ((result == false) || (cat_nego_ok == false))
                {
                    // This failure path does not close working_form itself; when the rates run
                    // out, wait_timer_handler has already closed it.
                    return;
                }
            }

            // Connects the audio device on its own channel object and path. recv_connect_usbaudio
            // judges the reply, and only WaitRecv's result is checked, with no separate success
            // flag.
            using (clsNetworking ua = new clsNetworking(theApplication.theAsync_usbaudio))
            {
                Shared<clsNetworking> shared_ua = new Shared<clsNetworking>(ua);
                Timer ans_timer = new Timer();
                EventHandler ans_timeout;
                tclsBase.RecvEventHandlerT recv_handler;

                ans_timer.Interval = 3000;
                ans_timeout = delegate(object tso, EventArgs tea)
                {
                    ans_timer.Stop();
                    working_form.Opacity = 1d;
                    theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Audio Connect Timedout");
                    wait.Abort();
                };

                recv_handler = theApplication.recv_connect_usbaudio;
                rb.RecvEvent += recv_handler;

                ans_timer.Tick += ans_timeout;
                ans_timer.Start();
                restart_timer();
                Console.WriteLine("send USB_AUDIO CONNECT");
                theApplication.ret = RemoteShare.SendDevPortConnect(theApplication._usbaudio_path.Handle, theApplication._session.sid, theApplication._AudioDev.Dev);

                bool result = rb.WaitRecv(wait, shared_ua);
                rb.RecvEvent -= recv_handler;

                ans_timer.Stop();
                ans_timer.Tick -= ans_timeout;
                // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                if (result == false)
                {
                    working_form.Close();
                    return;
                }
            }

            // Same connect pattern for the DIN_SPI_IN device on theAsync_dinspi and _dinspi_path,
            // with the reply judged by recv_connect_dinspiin.
            using (clsNetworking ds = new clsNetworking(theApplication.theAsync_dinspi))
            {
                Shared<clsNetworking> shared_ds = new Shared<clsNetworking>(ds);
                Timer ans_timer = new Timer();
                EventHandler ans_timeout;
                tclsBase.RecvEventHandlerT recv_handler;

                ans_timer.Interval = 3000;
                ans_timeout = delegate(object tso, EventArgs tea)
                {
                    ans_timer.Stop();
                    working_form.Opacity = 1d;
                    theApplication._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Scope Connect Timedout");
                    wait.Abort();
                };

                recv_handler = theApplication.recv_connect_dinspiin;
                rb.RecvEvent += recv_handler;

                ans_timer.Tick += ans_timeout;
                ans_timer.Start();
                restart_timer();
                Console.WriteLine("send DIN_SPI_IN CONNECT");
                theApplication.ret = RemoteShare.SendDevPortConnect(theApplication._dinspi_path.Handle, theApplication._session.sid, LanUnitCmd.DeviceIDs.DIN_SPI_IN);

                bool result = rb.WaitRecv(wait, shared_ds);
                rb.RecvEvent -= recv_handler;

                ans_timer.Stop();
                ans_timer.Tick -= ans_timeout;
                // エラーはAbortしているのでくることがない（リトライしたければ戻り値をみて再度投げる）
                if (result == false)
                {
                    working_form.Close();
                    return;
                }
            }

            // ここまで初期化成功
            Console.WriteLine("term");
            // done_success is set only here, after every step has passed; no early return in this
            // method touches it.
            theApplication.done_success = true;
            working_form.Close();
        }
    }
}
