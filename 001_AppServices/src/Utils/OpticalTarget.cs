/*
 * Target settings that keep two separate heights, one for IsDR mode and one for prism mode, and
 * expose whichever applies through TargetHight. The constructor sets IsDR to false, so a new
 * instance reads and writes the prism height.
 */
using Brimeto.Ems.Definition;

namespace App.Services.Utils
{
    public class OpticalTarget
    {
        public OpticalTarget()
        {
            IsDR = false;
        }

        public bool IsDR { get; set; }

        public string TargetType { get; set; }

        public bool IsLayserOn { get; set; }

        public double TargetHightPrism { get; set; }

        public double TargetHightDR { get; set; }

        /// <summary>
        /// The mode is checked on each access, so flipping IsDR changes which stored value is seen.
        /// For example, set 1.5 with IsDR false, then set IsDR true, and this returns
        /// TargetHightDR, which is 0 on a new instance, not 1.5.
        /// </summary>
        public double TargetHight
        {
            get
            {
                if (this.IsDR)
                {
                    return this.TargetHightDR;
                }
                else
                {
                    return this.TargetHightPrism;
                }
            }

            set
            {
                if (this.IsDR)
                {
                    this.TargetHightDR = value;
                }
                else
                {
                    this.TargetHightPrism = value;
                }
            }
        }

        public double PrismConstant { get; set; }

        public double PrismConstantDisplay { get; set; }
    }
}
