/*
 * Sends every message to the Android debug log under one fixed tag, whatever level or tag is
 * passed in. Level always reports Debug, and Flush does nothing.
 */
using CrossLog = Brimeto.Ems.Cross.Log;

using Android.OS;
using Android.Content;
using Android.Util;
using Android.App;
using Android.Runtime;


namespace Brimeto.Ems.Platform
{
    public class AndroidLogTracer : Brimeto.Ems.Cross.ILogTracer
    {
        public Cross.LogLevel Level
        {
            get
            {
                return Cross.LogLevel.Debug;
            }
        }

        public void Trace(Cross.LogLevel level, string tag, string message)
        {
            Log.Debug("Plateau", message);
        }

        public void Flush()
        {

        }
    }
}
