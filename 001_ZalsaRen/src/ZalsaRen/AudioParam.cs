/*
 * Plain mutable holders for audio settings, where each VolumeAndMute pairs an integer gain, a mute
 * flag and a float volume.
 */
namespace ZalsaRen
{
    class VolumeAndMute
    {
        public int GainVolume;
        public bool Mute;
        public float Volume;
    }
    internal class AudioParam
    {
        public VolumeAndMute TxVolume = new VolumeAndMute();
        /// <summary>
        /// Two entries, one per receive channel 0 and 1, both created here so neither starts null.
        /// </summary>
        public VolumeAndMute[] RxChVolume = new VolumeAndMute[]{ new VolumeAndMute(), new VolumeAndMute()};
        public VolumeAndMute TxMoniVolume = new VolumeAndMute();
        public int AmpSetting;
        public double AmpGain = 1.0;
        public VolumeAndMute BeepVolume = new VolumeAndMute();
        public VolumeAndMute ToneVolume = new VolumeAndMute();
    }
}
