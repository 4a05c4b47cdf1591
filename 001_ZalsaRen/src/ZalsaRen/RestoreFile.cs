using System;
using System.IO;
using System.Text;

namespace ZalsaRen
{
	/* 終了時の設定 (チャンネル毎) */
	class RestoreCh
	{
		public bool Is3DSS = true;
		public bool IsMulti = false;
		public int MultiLayoutMode = 1;
		public int Speed = 3;
		public bool IsMute = false;
		public int Volume = 50;
		public bool IsSql = false;
		public bool IsMox = false;
		public bool IsFilterWaveOn = true;
		public int MeterType = 0;
		public int SMENU_Color = 0;				// 0:未設定 1～:色番号+1
		public int SMENU_NarrowColor = 0;		// 0:未設定 12～:色番号+1
		public int SMENU_PeakLevel = 0;
		public bool SMENU_2dHigh = true;
		public bool SMENU_3dHigh = true;
		public MColorCh SMENU_MColorCh = new MColorCh();
		public int ChScope_AF_Frame_Height = 0;
		public int Scope2d_height_index = 0;
	}

	/* 終了時の設定を保存・復元する INI ファイル */
	class RestoreFile : IniFile
	{
		public string FullName = VBX.App.DocPath + @"\Restore.ini";
		public bool Loaded = false;

		public int Panel_Layout = 0;
		public int Primary_Ch = 0;
		public int Mono_Ch = 0;
		public int SplitFreqDisplay = 0;
		public int SplitFreq = 0;
		public double Splitter1 = 0.5;
		public double Splitter2 = 0.46;
		public bool SMENU_shareColorPanelVisible = false;
		public int SMENU_Averaging = 0;
		public bool SMENU_Marker = false;
		public RestoreCh[] RestoreCh = new RestoreCh[] { new RestoreCh(), new RestoreCh() };

		public string Transceiver = "";
		public string User = "";
		public string Pass = "";
		public string RemoteAddress = "";
		public int ControlPort = 0;
		public int CatPort = 0;
		public int AudioPort = 0;
		public int ScopePort = 0;
		public int AudioQuality = 0;
		public int AudioSendBuffSize = 10;		// x10 ms (再生待ち)
		public int AudioRecvBuffSize = 300;		// ms (WaveOut の DesiredLatency)

		public int[] SelectedChSetting = new int[2];
		public int[] SelectedTuningSetting = new int[2];

		public int BeepGainVolume = 10;
		public bool BeepMute = false;
		public int AmpSetting = 0;
		public int RecGainVolume = 100;
		public int TxMoniGainVolume = 50;

		bool GetBool(string app, string key, bool def)
		{
			return base.GetPrivateProfileInt(app, key, def ? 1 : 0) != 0;
		}

		public bool DoLoad()
		{
			Loaded = base.LoadFile(FullName, null);
			if (!Loaded)
			{
				return false;
			}
			Panel_Layout = GetPrivateProfileInt("Layout", "Panel_Layout", Panel_Layout);
			Primary_Ch = GetPrivateProfileInt("Layout", "Primary_Ch", Primary_Ch);
			Mono_Ch = GetPrivateProfileInt("Layout", "Mono_Ch", Mono_Ch);
			SplitFreqDisplay = GetPrivateProfileInt("Layout", "SplitFreqDisplay", SplitFreqDisplay);
			SplitFreq = GetPrivateProfileInt("Layout", "SplitFreq", SplitFreq);
			Splitter1 = GetPrivateProfileDouble("Layout", "Splitter1", Splitter1);
			Splitter2 = GetPrivateProfileDouble("Layout", "Splitter2", Splitter2);
			SMENU_shareColorPanelVisible = GetBool("SMENU", "shareColorPanelVisible", SMENU_shareColorPanelVisible);
			SMENU_Averaging = GetPrivateProfileInt("SMENU", "Averaging", SMENU_Averaging);
			SMENU_Marker = GetBool("SMENU", "Marker", SMENU_Marker);

			for (int ch = 0; ch < 2; ch++)
			{
				string app = "Ch" + ch;
				RestoreCh p = RestoreCh[ch];
				p.Is3DSS = GetBool(app, "Is3DSS", p.Is3DSS);
				p.IsMulti = GetBool(app, "IsMulti", p.IsMulti);
				p.MultiLayoutMode = GetPrivateProfileInt(app, "MultiLayoutMode", p.MultiLayoutMode);
				p.Speed = GetPrivateProfileInt(app, "Speed", p.Speed);
				p.IsMute = GetBool(app, "IsMute", p.IsMute);
				p.Volume = GetPrivateProfileInt(app, "Volume", p.Volume);
				p.IsSql = GetBool(app, "IsSql", p.IsSql);
				p.IsMox = GetBool(app, "IsMox", p.IsMox);
				p.IsFilterWaveOn = GetBool(app, "IsFilterWaveOn", p.IsFilterWaveOn);
				p.MeterType = GetPrivateProfileInt(app, "MeterType", p.MeterType);
				p.SMENU_Color = GetPrivateProfileInt(app, "SMENU_Color", p.SMENU_Color);
				p.SMENU_NarrowColor = GetPrivateProfileInt(app, "SMENU_NarrowColor", p.SMENU_NarrowColor);
				p.SMENU_PeakLevel = GetPrivateProfileInt(app, "SMENU_PeakLevel", p.SMENU_PeakLevel);
				p.SMENU_2dHigh = GetBool(app, "SMENU_2dHigh", p.SMENU_2dHigh);
				p.SMENU_3dHigh = GetBool(app, "SMENU_3dHigh", p.SMENU_3dHigh);
				for (int i = 0; i < p.SMENU_MColorCh.MColors.Length; i++)
				{
					// CollectLines() で書いた値 (色番号+1, 0:未設定)
					p.SMENU_MColorCh.MColors[i].color = GetPrivateProfileInt(app, "SMENU_MColors_" + i + ".color", 0) - 1;
					p.SMENU_MColorCh.MColors[i].narrow_color = GetPrivateProfileInt(app, "SMENU_MColors_" + i + ".narrow_color", 0) - 1;
				}
				p.ChScope_AF_Frame_Height = GetPrivateProfileInt(app, "ChScope_AF_Frame_Height", p.ChScope_AF_Frame_Height);
				p.Scope2d_height_index = GetPrivateProfileInt(app, "Scope2d_height_index", p.Scope2d_height_index);
				SelectedChSetting[ch] = GetPrivateProfileInt(app, "SelectedChSetting", SelectedChSetting[ch]);
				SelectedTuningSetting[ch] = GetPrivateProfileInt(app, "SelectedTuningSetting", SelectedTuningSetting[ch]);
			}

			Transceiver = GetPrivateProfileString("Connection", "Transceiver", Transceiver);
			User = GetPrivateProfileString("Connection", "User", User);
			Pass = GetPrivateProfileString("Connection", "Pass", Pass);
			RemoteAddress = GetPrivateProfileString("Connection", "RemoteAddress", RemoteAddress);
			ControlPort = GetPrivateProfileInt("Connection", "ControlPort", ControlPort);
			CatPort = GetPrivateProfileInt("Connection", "CatPort", CatPort);
			AudioPort = GetPrivateProfileInt("Connection", "AudioPort", AudioPort);
			ScopePort = GetPrivateProfileInt("Connection", "ScopePort", ScopePort);
			AudioQuality = GetPrivateProfileInt("Connection", "AudioQuality", AudioQuality);
			AudioSendBuffSize = GetPrivateProfileInt("Connection", "AudioSendBuffSize", AudioSendBuffSize);
			AudioRecvBuffSize = GetPrivateProfileInt("Connection", "AudioRecvBuffSize", AudioRecvBuffSize);

			BeepGainVolume = GetPrivateProfileInt("Audio", "BeepGainVolume", BeepGainVolume);
			BeepMute = GetBool("Audio", "BeepMute", BeepMute);
			AmpSetting = GetPrivateProfileInt("Audio", "AmpSetting", AmpSetting);
			RecGainVolume = GetPrivateProfileInt("Audio", "RecGainVolume", RecGainVolume);
			TxMoniGainVolume = GetPrivateProfileInt("Audio", "TxMoniGainVolume", TxMoniGainVolume);
			return true;
		}

		public void DoSave()
		{
			var sb = new StringBuilder();
			sb.AppendFormat("[Layout]\nPanel_Layout={0}\nPrimary_Ch={1}\nMono_Ch={2}\nSplitFreqDisplay={3}\nSplitFreq={4}\n",
				Panel_Layout, Primary_Ch, Mono_Ch, SplitFreqDisplay, SplitFreq);
			sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "Splitter1={0}\nSplitter2={1}\n", Splitter1, Splitter2);
			sb.AppendFormat("[SMENU]\nshareColorPanelVisible={0}\nAveraging={1}\nMarker={2}\n",
				SMENU_shareColorPanelVisible ? 1 : 0, SMENU_Averaging, SMENU_Marker ? 1 : 0);
			for (int ch = 0; ch < 2; ch++)
			{
				RestoreCh p = RestoreCh[ch];
				sb.AppendFormat("[Ch{0}]\n", ch);
				sb.AppendFormat("Is3DSS={0}\nIsMulti={1}\nMultiLayoutMode={2}\nSpeed={3}\nIsMute={4}\nVolume={5}\nIsSql={6}\nIsMox={7}\nIsFilterWaveOn={8}\nMeterType={9}\n",
					p.Is3DSS ? 1 : 0, p.IsMulti ? 1 : 0, p.MultiLayoutMode, p.Speed, p.IsMute ? 1 : 0, p.Volume, p.IsSql ? 1 : 0, p.IsMox ? 1 : 0, p.IsFilterWaveOn ? 1 : 0, p.MeterType);
				sb.AppendFormat("SMENU_Color={0}\nSMENU_NarrowColor={1}\nSMENU_PeakLevel={2}\nSMENU_2dHigh={3}\nSMENU_3dHigh={4}\n",
					p.SMENU_Color, p.SMENU_NarrowColor, p.SMENU_PeakLevel, p.SMENU_2dHigh ? 1 : 0, p.SMENU_3dHigh ? 1 : 0);
				sb.Append(p.SMENU_MColorCh.CollectLines(ch));
				sb.AppendFormat("ChScope_AF_Frame_Height={0}\nScope2d_height_index={1}\nSelectedChSetting={2}\nSelectedTuningSetting={3}\n",
					p.ChScope_AF_Frame_Height, p.Scope2d_height_index, SelectedChSetting[ch], SelectedTuningSetting[ch]);
			}
			sb.AppendFormat("[Connection]\nTransceiver={0}\nUser={1}\nPass={2}\nRemoteAddress={3}\nControlPort={4}\nCatPort={5}\nAudioPort={6}\nScopePort={7}\nAudioQuality={8}\nAudioSendBuffSize={9}\nAudioRecvBuffSize={10}\n",
				Transceiver, User, Pass, RemoteAddress, ControlPort, CatPort, AudioPort, ScopePort, AudioQuality, AudioSendBuffSize, AudioRecvBuffSize);
			sb.AppendFormat("[Audio]\nBeepGainVolume={0}\nBeepMute={1}\nAmpSetting={2}\nRecGainVolume={3}\nTxMoniGainVolume={4}\n",
				BeepGainVolume, BeepMute ? 1 : 0, AmpSetting, RecGainVolume, TxMoniGainVolume);
			File.WriteAllText(FullName, sb.ToString());
		}
	}

	/* 終了時のウィンドウ位置 */
	class RestoreFormRectFile : IniFile
	{
		public string FullName = VBX.App.DocPath + @"\RestoreFormRect.ini";
		public System.Drawing.Rectangle Form_Rect;
		public bool Form_IsMaximized = false;

		public bool DoLoad()
		{
			if (!base.LoadFile(FullName, null))
			{
				return false;
			}
			Form_Rect = new System.Drawing.Rectangle(GetPrivateProfileInt("Form", "X", 0), GetPrivateProfileInt("Form", "Y", 0),
				GetPrivateProfileInt("Form", "Width", 0), GetPrivateProfileInt("Form", "Height", 0));
			Form_IsMaximized = GetPrivateProfileInt("Form", "IsMaximized", 0) != 0;
			return true;
		}

		public void DoSave()
		{
			File.WriteAllText(FullName, string.Format("[Form]\nX={0}\nY={1}\nWidth={2}\nHeight={3}\nIsMaximized={4}\n",
				Form_Rect.X, Form_Rect.Y, Form_Rect.Width, Form_Rect.Height, Form_IsMaximized ? 1 : 0));
		}
	}

	/* メモリーチャンネルリスト (リグから取得したデータ) */
	class RestoreMemoryChannelListFile
	{
		public string FullName = VBX.App.DocPath + @"\MemoryChannelList.bin";
		public string TimeFullName = VBX.App.DocPath + @"\MemoryChannelList.ini";
		public byte[] binaryData = null;
		public string MemChLastGetTime = "";
		public string MemChLastSendTime = "";

		public bool DoLoad()
		{
			if (File.Exists(TimeFullName))
			{
				var ini = new IniFile();
				ini.LoadFile(TimeFullName, null);
				MemChLastGetTime = ini.GetPrivateProfileString("MemCh", "LastGetTime", "");
				MemChLastSendTime = ini.GetPrivateProfileString("MemCh", "LastSendTime", "");
			}
			if (!File.Exists(FullName))
			{
				return false;
			}
			binaryData = File.ReadAllBytes(FullName);
			return true;
		}

		public void DoSave()
		{
			if (binaryData != null)
			{
				File.WriteAllBytes(FullName, binaryData);
			}
			File.WriteAllText(TimeFullName, string.Format("[MemCh]\nLastGetTime={0}\nLastSendTime={1}\n", MemChLastGetTime, MemChLastSendTime));
		}
	}
}
