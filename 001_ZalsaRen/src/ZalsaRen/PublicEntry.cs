/*
 * Starts the application and sends any unhandled exception to Program.LogAndExit. A valid key file
 * given as the first argument runs a support form instead. Otherwise the support key file is
 * loaded, log output may be redirected, and a splash screen is shown. Its Shown handler loads the
 * INI file, colours, fonts and images, then shows the main form and closes itself. Application.Run
 * then drives the main form until it closes, and the log redirect is closed afterwards.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;
using ZalsaRen;

#pragma warning disable CS3006

namespace ZalsaRen
{
    public class PublicEntry
    {
        // =====================================
        // ミューテックスオブジェクトの宣言 
        // =====================================
        static System.Threading.Mutex _mutex = null;

        public static void MainProc(string[] args)
        {
            // With ThrowException, Windows Forms does not route UI-thread exceptions to its own
            // handling, so they propagate to the handlers below.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            // capture all unhandled exceptions
            System.AppDomain.CurrentDomain.UnhandledException += (so, e) =>
            {
                Program.LogAndExit((Exception)e.ExceptionObject);
            };
            // Mono hands the window thread's exceptions to ThreadException
            Application.ThreadException += (so, e) =>
            {
                Program.LogAndExit(e.Exception);
            };
            //*****************************************
            // Magic Key File Check
            //*****************************************
            try
            {
                MagicKeyFile theMagicKeyFile = new MagicKeyFile();
                if (0 < args.Length)
                {
                    theMagicKeyFile.DoLoad(args[0]);
                }
                // A valid key file short-circuits start-up: SupportForm runs as the whole
                // application and none of the later initialisation happens.
                if (theMagicKeyFile.Valid)
                {
                    Application.Run(new SupportForm());
                    return;
                }

                // 最初に、レストアリモートサポートキーファイルを読み込む
                Global.theRestoreRemoteSupportKeyFile = new SupportKeyFile();
                // Loaded before anything that reads it; OptParams and LogEnable below come from
                // this file.
                Global.theRestoreRemoteSupportKeyFile.DoLoad();

                // レストアリモートサポートキーファイルのOPTパラメータにFREE_STARTが
                // 記述 有れば、多重起動チェックをスルー
                bool bcheck_bypass = (Array.IndexOf(Global.theRestoreRemoteSupportKeyFile.OptParams, "FREE_START") == -1) ? false : true;

                bcheck_bypass = true;

                if (!bcheck_bypass)
                {
                    // ミューテックスのアクセス権を「Everyone」に設定する                            
                    MutexAccessRule rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                    MutexSecurity security = new MutexSecurity();
                    security.AddAccessRule(rule);

                    //ミューテックスの作成                    
                    bool ownsMutex;
                    _mutex = new Mutex(
                        // 初期状態 : シグナル状態
                        true
                        // 名前付きMutexの名前: 「Global\」を付ける事で、Serviceプロセス＋他ユーザーからのログインアプリと相互に排除する                                            
                        , @"Global\SCULAN10App"
                        // 作成結果を格納する変数                        
                        , out ownsMutex
                        // ミューテックスに設定するアクセス権オブジェクト                        
                        , security
                    );

                    if (!ownsMutex)
                    {
                        // すでに起動していると判断して終了

                        //既に起動していると分かるようにメッセージを表示する                        
                        MessageBox.Show(
                            "App already running"
                            , VersionUtil.AssemblyTitle
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Information
                        );
                        return;
                    }
                }

                // Log出力機能を有効にすると、ここでRedirectが有効化される。
                if (Global.theRestoreRemoteSupportKeyFile.LogEnable)
                {
                    WellavioStreamWriter.SetRedirect(true);
                }

                //**********************************
                // Winform Engine
                //**********************************
                Application.SetCompatibleTextRenderingDefault(false);


                Form main_form = null;

                frmSplash splash = new frmSplash();
                // Initialisation runs inside Shown so the splash is on screen while it works.
                // Update paints the splash before the loads begin.
                splash.Shown += (so, ea) =>
                {
                    splash.Update();            // Activateされる直前に呼び出し

                    //***** INIの作成と読み込み
                    Global.theIniFile = new IniFile();
                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    string myAssemblyName = Path.GetFileNameWithoutExtension(myAssembly.Location);
                    // The INI path is the application folder plus the executable's file name with
                    // its extension replaced by .ini.
                    Global.theIniFile.LoadFile(VBX.App.Path + "\\" + myAssemblyName + ".ini", null);

                    //*****色とフォントの初期化
                    ColorStore.LoadDefaultBackColor();
                    FontStore.Init();

                    //*****LCD画像表示クラスの初期化
                    TextImages.Init();

                    //*****画像のロード
                    MeterTypeBarImage.Init();
                    MeterTypeAnalogImage.Init();
                    MUST_FAST2.SetupImageLoader();

                    //*****メインフォームの生成と表示
                    main_form = new frmTopMain();

                    main_form.Show();

                    // Closing the splash ends ShowDialog below, so main_form is already set when
                    // Application.Run uses it.
                    splash.Close();
                };
                splash.ShowDialog();
                splash.Dispose();

                Application.Run(main_form);

                //***********************
                //*** WellavioStreamWriter の復帰 
                //***********************
                WellavioStreamWriter.SetRedirectClose();

            }
            catch (Exception ex)
            {
                // Start-up exceptions caught here are logged the same way as unhandled ones.
                Program.LogAndExit(ex);
            }
        }
    }
}
