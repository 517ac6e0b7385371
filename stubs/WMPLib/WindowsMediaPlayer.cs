// Stand-in for the Windows Media Player interop (WMPLib): plays nothing, records what it was given to play.
namespace WMPLib
{
    using System;
    using System.Collections.Generic;

    public class WindowsMediaPlayer
    {
        private static readonly List<string> PlayedUrls = new List<string>();

        public WindowsMediaPlayer()
        {
            this.controls = new WindowsMediaPlayerControls(this);
        }

        /// <summary>The address or path of the media to play.</summary>
        public string URL { get; set; }

        public WindowsMediaPlayerControls controls { get; private set; }

        /// <summary>What every player was asked to play, oldest first.</summary>
        public static IList<string> Played
        {
            get
            {
                lock (PlayedUrls)
                {
                    return PlayedUrls.ToArray();
                }
            }
        }

        internal void Record()
        {
            lock (PlayedUrls)
            {
                PlayedUrls.Add(this.URL);
            }

            Console.WriteLine("WMPLib stand-in: playing " + this.URL);
        }
    }

    public class WindowsMediaPlayerControls
    {
        private readonly WindowsMediaPlayer player;

        internal WindowsMediaPlayerControls(WindowsMediaPlayer player)
        {
            this.player = player;
        }

        public void play()
        {
            this.player.Record();
        }
    }
}
