/*
 * Turns a byte count into text, scaling it to KB or MB by whole divisions of 1024 and grouping its
 * digits with commas.
 */
using System.Globalization;
using System.Linq;
using System.Text;

namespace Brimeto.Ems.Cross.Types
{
    [Code(Developers.Peter)]
    public static class SizeFormatter
    {

        public static string Format(long size)
        {
            string unit = null;
            if (size >= 1024)
            {
                unit = "KB";
                // Integer division truncates, so 5,000,000,000 becomes 4882812 KB, then 4768 MB,
                // written as "4,768MB".
                size /= 1024;
                if (size >= 1024)
                {
                    unit = "MB";
                    size /= 1024;
                }
            }
            var str = new StringBuilder(size.ToString(NumberFormatInfo.InvariantInfo));
            // Commas go in every three digits from the right, stopping before position 0 so none
            // leads.
            for (int i = str.Length - 3; i > 0; i -= 3)
                str.Insert(i, ',');
            if (unit != null)
                str.Append(unit);
            return str.ToString();
        }
    }
}
