/*
 * Plays short click and alert sounds through NAudio from one shared instance. Construction loads
 * four WAV files and wraps each in its own VolumeWaveProvider16 and WaveOutEvent. A Beep value
 * cast to int picks a file by its position in the list. Volume is a step from 0 to 100, mapped
 * through VolumeConverter's curve and applied to every provider at once, and Mute forces it to
 * zero. PlaySoundAsync stops the last player before starting the next, so only one sound plays at
 * a time.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Media;
using System.Windows.Forms;
using System.Reflection;
using NAudio.Wave;

namespace ZalsaRen {
    class BeepPlayer {
        private bool BEEP_ENABLE = true;

        private List<WaveOutEvent> _PlayList = new List<WaveOutEvent>();
        private List<VolumeWaveProvider16> _VolumeList = new List<VolumeWaveProvider16>();
        private List<Stream> _SoundTracks = new List<Stream>();

        private WaveOutEvent _NaudioPlayer;

        private double[] _volumeList;
        private bool _Mute;
        private int _GainVolume;

        private static BeepPlayer instance = new BeepPlayer();

        public static BeepPlayer Instance {
            get { return instance; }
        }

        private BeepPlayer() {
            Setup();
        }

        private void Setup() {
            // The ini value is a percentage; the default 20 gives alpha 0.2 for the volume curve.
            double alpha = Global.theIniFile.GetPrivateProfileInt("Audio","AppVolumeAlpha",20) / 100.0;
            _volumeList = VolumeConverter.CreateVolumeList(alpha);

            string[] wavFileList = new string[]{
                @"\Sound\normal.wav",
                @"\Sound\error.wav",
                @"\Sound\notice.wav",
                @"\Sound\QMB.wav",
            };
            // The order of this list fixes which sound each Beep index selects: normal, error,
            // notice, QMB.
            foreach (var path in wavFileList) {
                var soundTrack = LoadSoundStream(path, false);
                var volumeProvider16 = new VolumeWaveProvider16(soundTrack);
                var player = new WaveOutEvent();
                player.Init(volumeProvider16);
                _PlayList.Add(player);
                _SoundTracks.Add(soundTrack);
                _VolumeList.Add(volumeProvider16);
            }
            _NaudioPlayer = _PlayList[0];
            // Must run after the lists are filled, because the setter walks _VolumeList.
            GainVolume = 10;
            Mute = false;
        }

		// クリックサウンドの初期化
        public void SetupMouseDownBeep(Control ctrl, Beep beep = Beep.Normal) {
            ctrl.MouseDown += (so, ea) => {
                if (ea.Button != MouseButtons.Left) return;
                PlaySoundAsync(beep);
            };
        }

        /// <summary>
        /// The value indexes the 101-entry table, so only 0..100 is valid. While muted, the value
        /// is stored but not applied until Mute is cleared.
        /// </summary>
        public int GainVolume {
            get { return _GainVolume; }
            set {
                _GainVolume = value;
                if (!_Mute) volumeControl((float)_volumeList[value]);
            }
        }

        public bool Mute {
            get { return _Mute; }
            set {
                _Mute = value;
                if (_Mute) volumeControl(0.0F);
                else volumeControl((float)_volumeList[_GainVolume]);
            }
        }

        public void GainVolumeReset() {
            GainVolume = _GainVolume;
        }

        /// <summary>
        /// Applies a level without storing it; GainVolumeReset reapplies the stored level unless
        /// muted.
        /// </summary>
        public int DirectGainVolume {
            set { volumeControl((float)_volumeList[value]); }
        }

        private void volumeControl(float volume) {
            for (int i = 0; i < _VolumeList.Count; i++) {
                _VolumeList[i].Volume = volume;
            }
        }
        
        // クリックイベント時、呼び出すメソッド
        public void PlaySoundAsync(Beep beep ) {
            if (!BEEP_ENABLE) return;
            var index = (int)beep;
            // Stopping the previous player cuts off a sound still playing. Rewinding the track
            // lets the same sound replay from its start.
            _NaudioPlayer.Pause();
            _NaudioPlayer.Stop();
            var soundTrack = _SoundTracks[index];
            soundTrack.Position = 0;
            _NaudioPlayer = _PlayList[index];
            _NaudioPlayer.Play();
        }
        /// <summary>
        /// An embedded resource is named from the assembly file name, then ".Embed", then the path
        /// with backslashes turned to dots, so "\Sound\normal.wav" becomes
        /// name.Embed.Sound.normal.wav. Otherwise the file is opened from the application folder
        /// under img_res, the branch Setup uses.
        /// </summary>
        private WaveStream LoadSoundStream(string relative_path, bool embed) {
            if (embed) {
                var assm = Assembly.GetExecutingAssembly();
                var assmBared = Path.GetFileNameWithoutExtension(assm.Location);
                var resPath = assmBared + ".Embed" + relative_path.Replace('\\', '.');
                using (var st = assm.GetManifestResourceStream(resPath)) {
                    var bytes = new byte[st.Length];
                    st.Read(bytes, 0, bytes.Length);
                    var ms = new MemoryStream(bytes);
                    var waveStream = new WaveFileReader(ms);
                    return waveStream;
                }
            }
            else {
                return new WaveFileReader(
                    VBX.App.Path  + "\\img_res" + relative_path);
            }
        }
  	}
}
