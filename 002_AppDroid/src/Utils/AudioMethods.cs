/*
 * Plays four short feedback sounds from raw resources. Each Play method creates its MediaPlayer on
 * first use, sets the shared volume, caches the player in a static field and starts it. Later
 * calls reuse that cached player. Clean stops and releases every cached player and resets the
 * fields, so the next Play call builds a new player from the context it is given.
 */
using System;
using Android.Content;
using Android.Media;
using App.Droid.Utils;
using Brimeto.Ems.Cross;

namespace App.Droid.Utils
{
    public class AudioMethods
    {
        private static MediaPlayer success;
        private static MediaPlayer failed;
        private static MediaPlayer warning;
        private static MediaPlayer error;

        /// <summary>
        /// The same value is applied to the left and right channels of each player when the player
        /// is created; changing it later does not affect players already cached.
        /// </summary>
        private static float volume = 30;

        public static void Clean()
        {
            try
            {
                Clean(success);
                Clean(failed);
                Clean(warning);
                Clean(error);
            }
            catch(Exception e)
            {
                Log.Logger("AudioMethods.Clean").Error(e.ToString());
            }
            finally
            {
                // This block runs even when stopping or releasing throws, so all four fields are
                // reset and a released player is never started again through them.
                success = null;
                failed = null;
                warning = null;
                error = null;
            }
        }

        private static void Clean(MediaPlayer mp)
        {
            if (mp!=null)
            {
                mp.Stop();
                mp.Release();
            }
        }

        public static void PlaySuccess(Context context)
        {
            // The context is used only on the first call, or on the first call after Clean; later
            // calls ignore it.
            if (success == null)
            {
                success = MediaPlayer.Create(context, Resource.Raw.success);
                success.SetVolume(volume, volume);
            }
            Play(success);
        }

        public static void PlayFailed(Context context)
        {
            if (failed == null)
            {
                failed = MediaPlayer.Create(context, Resource.Raw.failed);
                failed.SetVolume(volume, volume);
            }
            Play(failed);
        }
        
        public static void PlayWarning(Context context)
        {
            if (warning == null)
            {
                warning = MediaPlayer.Create (context, Resource.Raw.warning);
                warning.SetVolume (volume, volume);
            }
            Play (warning);
        }

        public static void PlayError(Context context)
        {
            if (error == null)
            {
                error = MediaPlayer.Create(context, Resource.Raw.error);
                error.SetVolume(volume, volume);
            }
            Play(error);
        }

        private static void Play(MediaPlayer mp)
        {
            mp.Start();
        }
    }
}
