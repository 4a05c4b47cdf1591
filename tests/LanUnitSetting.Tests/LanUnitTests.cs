/*
 * Runs the command classes end to end against the stub script. Each test starts the stub with
 * python3 on a free loopback port and connects a VSock to it, which also builds the
 * Shared<clsNetworking> that Run hands to a command's DoGetSeqa or DoSetSeqa. The test then checks
 * the fields that command filled in: complete, res, and the values read. Open has to come before
 * Run, because net stays null until Connect succeeds. xUnit makes a new instance for each test, so
 * each one gets its own stub, socket and filter file, and Dispose ends all three. The address,
 * gateway and port checks at the end are static and need no connection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LanUnitSetting;
using WS2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanUnitSetting.Tests
{
    // The command classes of clsCmd.cs over VSock / libWs2_32.so against stubs/lanunit_shell.py.
    public class LanUnitTests : IDisposable
    {
        /// <summary>
        /// One log folder under the temp directory serves every test; the reboot test reads the
        /// current log file back through GetPath.
        /// </summary>
        static readonly string LogDir = Path.Combine(Path.GetTempPath(), "lanunit_tests_log");
        /// <summary>
        /// Null until StartShell runs; Dispose kills it only if it has not exited.
        /// </summary>
        Process shell;
        /// <summary>
        /// Kept so the reboot test can reconnect to the same stub after it restarts.
        /// </summary>
        int shellPort;
        /// <summary>
        /// A new empty temp file for each instance, passed to the stub as --filters; the filter
        /// test fills it before starting the stub.
        /// </summary>
        string filterFile = Path.GetTempFileName();
        /// <summary>
        /// Replaced by each Connect call; Dispose closes whichever socket was made last.
        /// </summary>
        VSock sock;
        /// <summary>
        /// Set only when Connect reaches sckConnected.
        /// </summary>
        Shared<clsNetworking> net;
        /// <summary>
        /// Holds the last error code reported through the socket's ErrorEvent.
        /// </summary>
        SocketError lastError;

        /// <summary>
        /// Sets up App.theWellavioLog once for the class, before any socket exists.
        /// </summary>
        static LanUnitTests()
        {
            App.theWellavioLog = new WellavioLog();
            App.theWellavioLog.LogCreateMB(LogDir, "LanUnitSetting_", 10, 65535, 10240, true);
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick a free port. The number is read and the listener
        /// stopped at once, so nothing listens there until someone binds it. The refused-connect
        /// test relies on that gap.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Climbs from the test binaries' folder until it finds a folder that holds
        /// stubs/lanunit_shell.py.
        /// </summary>
        static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "lanunit_shell.py"))) dir = dir.Parent;
            return dir.FullName;
        }

        int StartShell()
        {
            int port = FreePort();
            shell = Process.Start(new ProcessStartInfo("python3",
                $"\"{RepoRoot()}/stubs/lanunit_shell.py\" --port {port} --filters \"{filterFile}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the stub writes its first line, so the connect does not start before
            // the stub has reached that point.
            shell.StandardOutput.ReadLine(); // "LAN unit shell on ..."
            return shellPort = port;
        }

        /// <summary>
        /// VSock.Connect returns before the connection is made. The loop pumps Application.DoEvents
        /// with 1 ms sleeps until the state leaves sckConnecting or five seconds pass. Anything
        /// other than sckConnected counts as failure.
        /// </summary>
        bool Connect(int port)
        {
            sock = new VSock();
            sock.ErrorEvent += (SocketError n, string d, int s, string src, string h, int c, ref bool cancel) => lastError = n;
            sock.Connect("127.0.0.1", port);
            var end = DateTime.Now.AddSeconds(5);
            while (sock.State == VSockState.sckConnecting && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            if (sock.State != VSockState.sckConnected) return false;
            net = new Shared<clsNetworking>(new clsNetworking(sock));
            return true;
        }

        void Open()
        {
            Assert.True(Connect(StartShell()));
        }

        // a command as frmConnect runs it, with a watchdog in place of the user's cancel
        bool Run(Func<IWaitDlg, Shared<clsNetworking>, bool> cmd)
        {
            // The WaitCancel is tied to a throwaway Button. The one-shot timer calls Abort after
            // ten seconds, so a command that never sees its reply ends instead of hanging the run.
            // Disposing the timer when the command returns stops it.
            using (var wait = new ZalsaRen.WaitCancel(new Button()))
            using (var watchdog = new System.Threading.Timer(_ => wait.Abort(), null, 10000, Timeout.Infinite))
            {
                return cmd(wait, net);
            }
        }

        public void Dispose()
        {
            // Closes the socket before the stub is killed. The filter file is deleted even if no
            // test wrote to it.
            sock?.Close();
            if (shell != null && !shell.HasExited) shell.Kill();
            File.Delete(filterFile);
        }

        [Fact]
        public void ConnectFailsWhenNothingListens()
        {
            // FreePort's port has no listener, so the connect must fail and the error handler must
            // have seen ConnectionRefused.
            Assert.False(Connect(FreePort()));
            Assert.Equal(SocketError.ConnectionRefused, lastError);
        }

        [Fact]
        public void ReadsFirmwareVersions()
        {
            Open();
            var v = new tcls_version();
            Assert.True(Run((w, n) => v.DoGetSeqa(w, n)));
            Assert.Equal("1.0.2", v.BOOT_ver);
            Assert.Equal("20200421", v.BOOT_ActInfo);
            Assert.Equal("1.1.0", v.KERNEL_ver);
            Assert.Equal("1.0.5", v.PSOC_ver);
        }

        /// <summary>
        /// The second set uses the address as its own gateway. The exchange still finishes, so Run
        /// returns true, but complete stays false and res holds the unit's error word.
        /// </summary>
        [Fact]
        public void SetsAndReadsAddress()
        {
            Open();
            var set = new tcls_setaddr();
            Assert.True(Run((w, n) => set.DoSetSeqa(w, n, "10.1.2.3", "255.0.0.0", "10.1.1.1")));
            Assert.True(set.complete);
            var get = new tcls_getaddr();
            Assert.True(Run((w, n) => get.DoGetSeqa(w, n)));
            Assert.Equal(new[] { "10.1.2.3", "255.0.0.0", "10.1.1.1" }, new[] { get.IPAddr, get.SubnetMask, get.DefGateway });

            var bad = new tcls_setaddr();
            Assert.True(Run((w, n) => bad.DoSetSeqa(w, n, "10.1.2.3", "255.0.0.0", "10.1.2.3")));
            Assert.False(bad.complete);
            Assert.Equal("ADDRINUSE", bad.res);
        }

        [Fact]
        public void ReadsMac()
        {
            Open();
            var mac = new tcls_getmac();
            Assert.True(Run((w, n) => mac.DoGetSeqa(w, n)));
            Assert.Equal("02:00:5E:4C:41:4E", mac.MACAddress);
        }

        /// <summary>
        /// One stub keeps its users across the commands. Adding the same user twice gives EXIST,
        /// and deleting it twice gives NOUSER. The same tcls_users object is run twice, and
        /// user_list shows only what the latest run read.
        /// </summary>
        [Fact]
        public void ListsAddsRepasswordsAndDeletesUsers()
        {
            Open();
            var add = new tcls_adduser();
            Assert.True(Run((w, n) => add.DoSetSeqa(w, n, "bob", "pw1")));
            Assert.True(add.complete);
            var again = new tcls_adduser();
            Run((w, n) => again.DoSetSeqa(w, n, "bob", "pw1"));
            Assert.False(again.complete);
            Assert.Equal("EXIST", again.res);

            var pw = new tcls_upasswd();
            Run((w, n) => pw.DoSetSeqa(w, n, "pw1", "pw2"));
            Assert.True(pw.complete);
            var users = new tcls_users();
            Assert.True(Run((w, n) => users.DoGetSeqa(w, n)));
            Assert.Equal(new[] { "admin", "bob" }, users.user_list);

            var del = new tcls_deluser();
            Run((w, n) => del.DoSetSeqa(w, n, "bob"));
            Assert.True(del.complete);
            var delAgain = new tcls_deluser();
            Run((w, n) => delAgain.DoSetSeqa(w, n, "bob"));
            Assert.Equal("NOUSER", delAgain.res);
            Run((w, n) => users.DoGetSeqa(w, n));
            Assert.Equal(new[] { "admin" }, users.user_list);
        }

        [Fact]
        public void ShowsAndUpdatesFilters()
        {
            // Written before Open because the stub gets the file path only when it starts. The
            // list read back matches the file's lines, numbered from 1 and ending with EOF.
            File.WriteAllText(filterFile, "192.168.1.0/24\n10.0.0.5\n");
            Open();
            var upd = new tcls_updatefil();
            Assert.True(Run((w, n) => upd.DoSetSeqa(w, n)));
            Assert.True(upd.complete);
            var show = new tcls_showfil();
            Assert.True(Run((w, n) => show.DoGetSeqa(w, n, "")));
            Assert.True(show.complete);
            Assert.Equal(new[] { "1 192.168.1.0/24", "2 10.0.0.5", "EOF" }, show.Filters);
        }

        [Fact]
        public void SetsAndReadsRemotePort()
        {
            Open();
            var set = new tcls_setrmtport();
            Assert.True(Run((w, n) => set.DoSetSeqa(w, n, "50005")));
            Assert.True(set.complete);
            var get = new tcls_getrmtport();
            Assert.True(Run((w, n) => get.DoGetSeqa(w, n)));
            Assert.Equal("50005", get.RmtPort);
        }

        [Fact]
        public void RebootAnswersClosesAndIsLogged()
        {
            Open();
            var reboot = new tcls_reboot();
            Assert.True(Run((w, n) => reboot.DoSetSeqa(w, n)));
            // After answering the reboot, the stub drops the connection. The loop waits up to five
            // seconds for the socket to leave sckConnected. The 1.5 s sleep gives the stub time to
            // listen again on shellPort, and the log must show the FD_CLOSE.
            Assert.True(reboot.complete);
            var end = DateTime.Now.AddSeconds(5);
            while (sock.State == VSockState.sckConnected && DateTime.Now < end) Application.DoEvents();
            Assert.Equal(VSockState.sckClosed, sock.State);

            // the shell is back after the restart
            Thread.Sleep(1500);
            Assert.True(Connect(shellPort));
            var log = File.ReadAllText(App.theWellavioLog.GetPath());
            Assert.Contains("FD_CLOSE", log);
        }

        // a reply that comes in pieces: the command ends at the prompt, not at the first packet
        [Fact]
        public void PromptEndsCommandAcrossPackets()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // A hand-made server reads the request once, then sends the echo, the value and the
            // prompt in four writes 100 ms apart. The value 50001 is split between two writes, and
            // the prompt between the last two. Only a command that waits for the whole prompt can
            // read RmtPort as 50001.
            var server = new Thread(() =>
            {
                using (var c = l.AcceptTcpClient())
                {
                    var s = c.GetStream();
                    s.Read(new byte[64], 0, 64);
                    foreach (var part in new[] { "getrmt", "port\r\n500", "01\r\nLAN", "10> " })
                    {
                        var b = System.Text.Encoding.ASCII.GetBytes(part);
                        s.Write(b, 0, b.Length);
                        Thread.Sleep(100);
                    }
                    // Keeps the connection open after the prompt so the client reads every piece
                    // before the close.
                    Thread.Sleep(500);
                }
            });
            server.Start();
            Assert.True(Connect(((IPEndPoint)l.LocalEndpoint).Port));
            var get = new tcls_getrmtport();
            Assert.True(Run((w, n) => get.DoGetSeqa(w, n)));
            Assert.Equal("50001", get.RmtPort);
            server.Join();
            l.Stop();
        }

        [Theory]
        [InlineData("192.168.1.10", true)]
        [InlineData("256.1.1.1", false)]
        [InlineData("192.168.01.1", false)]
        [InlineData("192.168.1", false)]
        [InlineData("1.2.3.4.5", false)]
        [InlineData("a.b.c.d", false)]
        public void IPv4Check(string addr, bool ok)
        {
            // Rejects octets over 255, a leading zero as in 01, three or five octets, and letters.
            Assert.Equal(ok, clsIPv4.IsIpAddress(addr));
        }

        [Theory]
        [InlineData("192.168.1.10", "255.255.255.0", "192.168.1.1", true)]
        [InlineData("192.168.1.10", "255.255.255.0", "192.168.2.1", false)]
        [InlineData("192.168.1.10", "255.255.255.0", "192.168.1.10", false)]
        public void GatewayCheck(string ip, string mask, string gw, bool ok)
        {
            Assert.Equal(ok, clsIPv4.IsDefGateway(ip, mask, gw));
        }

        [Theory]
        [InlineData("49990", true)]
        [InlineData("50009", true)]
        [InlineData("50010", false)]
        [InlineData("5x000", false)]
        public void RemotePortCheck(string port, bool ok)
        {
            // 49990 and 50009 pass, while 50010 and a string with a letter fail.
            Assert.Equal(ok, Kit.IsGoodControlPortString(port));
        }
    }
}
