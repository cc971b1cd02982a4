/*
 * String extension helpers that classify an RTX reference-frame name and map it to a coordinate
 * type, plus a conversion from a DateTime to a GPS week number and seconds into that week.
 */
using System;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Misc
{
	public static class MiscMethods
	{
        /// <summary>
        /// Returns true when the name equals the Off member's name in any letter case, or contains
        /// "ITRF" in any case. For example, "itrf2014" gives true, and null or whitespace gives
        /// false.
        /// </summary>
        public static Boolean IsRawRtx(this string referenceFrame)
	    {
	        if (string.IsNullOrWhiteSpace(referenceFrame) == true)
	        {
	            return false;
	        }
            return referenceFrame.ToUpperInvariant() == ReferenceFrameRtx.Off.ToString().ToUpperInvariant() ||
                                referenceFrame.ToString().ToUpperInvariant().Contains("ITRF") == true;
	    }

        /// <summary>
        /// Every branch, including the fallback for null, whitespace or unknown names, yields
        /// Itrf08LLH.
        /// </summary>
        public static CoordinateTypes GetCoordinateTypeByReferenceFrame(this string referenceFrame)
        {
            if(string.IsNullOrWhiteSpace(referenceFrame) == true)
            {
                return CoordinateTypes.Itrf08LLH;
            }
            CoordinateTypes ctype = CoordinateTypes.Itrf08LLH;
            if (referenceFrame.ToUpperInvariant() == ReferenceFrameRtx.ITRF2008.ToString().ToUpperInvariant())
            {
                ctype = CoordinateTypes.Itrf08LLH;
            }
            else if (referenceFrame.ToUpperInvariant() == ReferenceFrameRtx.ITRF2014.ToString().ToUpperInvariant())
            {
                ctype = CoordinateTypes.Itrf08LLH;
            }
            else if (referenceFrame.ToUpperInvariant() == ReferenceFrameRtx.Off.ToString().ToUpperInvariant())
            {
                ctype = CoordinateTypes.Itrf08LLH;
            }
            return ctype;
        }

        /// <summary>
        /// Counts whole days from 1980-01-06 and splits them into weeks plus a remainder. For
        /// example, a date 10 days and 1 hour later gives gpsWeek 1 and seconds 3×86400+3600 =
        /// 262800.
        /// </summary>
        public static void DateTimeToGpsTime(DateTime dateTime, out int gpsWeek, out int seconds)
        {
            var ts = dateTime.Subtract(new DateTime(1980, 1, 6));
            gpsWeek = ts.Days / 7;
            seconds = (int) ts.Subtract(new TimeSpan(gpsWeek*7, 0, 0, 0)).TotalSeconds;
        }
	}
}
