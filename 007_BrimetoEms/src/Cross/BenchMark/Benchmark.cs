/*
 * Keeps named stopwatches and start counters in two static dictionaries shared across the whole
 * process, so callers can time code regions by key. StartMark creates a mark on first use, starts
 * it and increments its count. StopMark pauses it, so repeated start/stop pairs add up their
 * elapsed time. ToString reports each key as tab-separated milliseconds, count and average
 * milliseconds per start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Brimeto.Ems.Cross.BenchMark
{
    [Code(Developers.Peter)]
    public static class Benchmark
    {
        static Dictionary<string, Stopwatch> watches;
        static Dictionary<string, int> counts;
        static Benchmark()
        {
            watches = new Dictionary<string, Stopwatch> ();
            counts = new Dictionary<string, int>();
        }

        public static void AddMark(string key)
        {
            // Dictionary.Add throws ArgumentException when the key already exists, so call this
            // only for new keys; StartMark checks for the key before calling it.
            watches.Add(key, new Stopwatch());
            counts.Add(key, 0);
        }

        public static void RemoveMark(string key)
        {
            watches.Remove(key);
            counts.Remove(key);
        }

        public static bool StartMark(string key)
        {
            if (!watches.ContainsKey(key))
            {
                AddMark(key);
            }
            Stopwatch watch = watches[key];
            if (watch != null)
            {
                watch.Start();
                counts[key]++;
                return true;
            }

            return false;
        }

        public static bool StopMark(string key)
        {
            // Indexing throws KeyNotFoundException for a key that was never added; unlike
            // StartMark, this does not create the mark.
            Stopwatch watch = watches[key];
            if (watch != null)
            {
                watch.Stop();
                return true;
            }
            return false;
        }

        public static bool ResetMark(string key)
        {
            Stopwatch watch = watches[key];
            if (watch != null)
            {
                watch.Reset();
                counts[key] = 0;
                return true;
            }
            return false;
        }

        public static long GetMilliSec(string key)
        {
            Stopwatch watch = watches[key];
            if (watch != null)
            {
                return watch.ElapsedMilliseconds;
            }
            return 0;
        }

        public static int GetCount(string key)
        {
            try
            {
                // An unknown key gives 0 through the catch instead of throwing.
                return counts[key];
            }
            catch
            {
                return 0;
            }
        }

        public static void Dispose()
        {
            foreach (KeyValuePair<string, Stopwatch> kv in watches)
            {
                kv.Value.Reset();
            }
            watches.Clear();
            counts.Clear();
        }


        /// <summary>
        /// The new modifier hides object.ToString for calls made on the Benchmark type name;
        /// because the method is static, it does not override it.
        /// </summary>
        public static new string ToString()
        {
            StringBuilder stb = new StringBuilder();

            foreach (string key in watches.Keys)
            {
                long sec = GetMilliSec(key);
                int count = GetCount(key);
                stb.Append(key);
                stb.Append("\t");
                stb.Append(sec.ToString(NumberFormatInfo.InvariantInfo));
                stb.Append("\t");
                stb.Append(count.ToString(NumberFormatInfo.InvariantInfo));
                stb.Append("\t");
                // Average milliseconds per start: 250 ms over 4 starts gives 62.50. With a count
                // of 0, the double division gives NaN or Infinity rather than throwing.
                stb.Append((sec * 1.0 / count).ToString("F02", NumberFormatInfo.InvariantInfo));
                stb.Append(Environment.NewLine);
            }

            return stb.ToString(); 
        }


    }
}
