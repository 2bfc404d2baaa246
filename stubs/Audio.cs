// Stand-in for the XNA Framework 3.1 host: silent audio. The XACT files are opened and nothing is played aloud.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        /// <summary>The path is taken relative to the program's folder, a backslash as a folder separator; a missing file throws.</summary>
        public AudioEngine(string settingsFile) { Open(settingsFile); }
        public void Update() { }
        public void Dispose() { }

        internal static void Open(string path)
        {
            File.OpenRead(Path.Combine(AppContext.BaseDirectory, path.Replace('\\', '/'))).Dispose();
        }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { AudioEngine.Open(nonStreamingWaveBankFilename); }
        public void Dispose() { }
    }

    public class SoundBank
    {
        /// <summary>The cue asked for last, for tests to read.</summary>
        public string LastCuePlayed { get; private set; }
        public SoundBank(AudioEngine audioEngine, string filename) { AudioEngine.Open(filename); }
        public void PlayCue(string name) { LastCuePlayed = name; }
        public void Dispose() { }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public class Song { }

    public class MediaQueue
    {
        public Song ActiveSong { get; internal set; }
    }

    public static class MediaPlayer
    {
        public static bool IsRepeating { get; set; }
        public static MediaQueue Queue { get; } = new MediaQueue();
        public static void Play(Song song) { Queue.ActiveSong = song; }
    }
}
