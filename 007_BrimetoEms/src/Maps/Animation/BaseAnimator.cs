/*
 * Plays a fixed number of animation frames from a periodic platform timer and hands each frame
 * index to a subclass. The constructor creates the timer idle, Start arms it to fire at once and
 * then every period, and the timer callback counts frames from 1 to times, stopping itself on the
 * last one. Start and Stop do nothing once Dispose has cleared the timer.
 */
namespace Brimeto.Ems.Maps.Animation
{
	using System.Threading;

	using Brimeto.Ems.Bsi.Platform;
	using Brimeto.Ems.Cross;

	[Code(Developers.Peter)]
    internal abstract class BaseAnimator: System.IDisposable
    {
        private int counter;
        private Brimeto.Ems.Bsi.Platform.ITimer timer;
        private int period;

        abstract protected void DoAnimation(int index);

        public BaseAnimator(int times, int totalMilliSeconds)
        {
            this.counter = 1;
            // Frame interval, for example 10 frames over 500 ms gives 50 ms; integer division, so
            // times must not be zero.
            this.period = totalMilliSeconds / times;
            this.timer = PlatBase.CreateTimer(o =>
                {
                    if (this.counter > times)
                        this.counter = 1;
                    // On the final frame the timer is halted and Stopped runs before DoAnimation
                    // draws that frame.
                    if (this.counter == times)
                        this.Stop();
                    this.DoAnimation(this.counter++);
                }, 
                null, 
                Timeout.Infinite,
				this.period);
        }

        virtual protected void Stopped() { }

        public void Start()
        {
            // Start does not reset counter; after a completed run the first tick begins again at
            // the first frame.
            if (this.timer != null)
                this.timer.Change(0, this.period);
        }

        public void Stop()
        {
            if (this.timer != null)
            {
                this.timer.Change(Timeout.Infinite, this.period);
                this.Stopped();
            }
        }

        public void Dispose()
        {
            if(this.timer!=null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
        }      
    }
}
