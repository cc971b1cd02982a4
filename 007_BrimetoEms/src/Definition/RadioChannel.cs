using Brimeto.Ems.Cross;
using System.Globalization;

namespace Brimeto.Ems.Definition
{
    [Code(Developers.Jack)]
    public class RadioChannel
    {
        /// <summary>
        /// the channel id below
        /// </summary>
        public int RadioChannelId { get; set; }
        /// <summary>
        /// the channel Frequency below
        /// </summary>
        public double Frequency { get; set; }
        /// <summary>
        /// the channel in use below
        /// </summary>
        public bool InUse { get; set; }

        /// <summary>
        /// to string method here
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Invariant culture keeps a decimal point on every locale, so 433.5 always prints as
            // "433.5".
            return Frequency.ToString(NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// override the default method Equals with our own one below
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The null check after the is test is redundant, because is already returns false for
            // null.
            if (!(obj is RadioChannel) || obj == null)
            {
                return false;
            }
            var another = obj as RadioChannel;
            // All three fields must match, so the same frequency with a different InUse flag
            // counts as a different channel.
            if (Frequency.Equals(another.Frequency) &&
                RadioChannelId.Equals(another.RadioChannelId) &&
                InUse.Equals(another.InUse))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// override the default method GetHashCode with our own one below
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the same three fields as Equals, so equal channels always hash alike.
            return Frequency.GetHashCode() ^ RadioChannelId.GetHashCode() ^ InUse.GetHashCode();
        }
    }


}
