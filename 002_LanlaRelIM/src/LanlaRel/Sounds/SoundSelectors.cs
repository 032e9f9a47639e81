/*
 * Three static Play methods give short audio cues: one plays a WAV embedded as a WPF pack
 * resource, one plays a WAV file from a folder under the path GlobalClass.GetCYBEVIAPath()
 * returns, and one plays the system beep.
 */
using System;
using System.Media;
using System.Diagnostics;

namespace LanlaRel.Sounds
{
    public class Send
    {
        public static void Play()
        {
            SoundPlayer SndPlayer = new SoundPlayer();
            SndPlayer.Stream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/resource/audios/Received.wav")).Stream;
            SndPlayer.Play();
        }
    }

    public class Received
    {
        public static void Play()
        {
            try
            {
                Uri resource = new Uri("pack://application:,,,/resource/audios/Received.wav");
                SoundPlayer SndPlayer = new SoundPlayer();
                // The path is plain concatenation, so GetCYBEVIAPath() must end with a separator.
                SndPlayer.SoundLocation = GlobalClass.GetCYBEVIAPath() + @"launcher\IM\resources\audios\Received.wav";
                SndPlayer.Play();

            }
            catch (Exception e)
            {
                // Errors from building the path or starting playback only reach the debug output,
                // so callers never see an exception.
                Debug.WriteLine(e.Message);
            }
        }
    }

    public class Beep
    {
        public static void Play()
        {
            SystemSounds.Beep.Play();
        }
    }
}
