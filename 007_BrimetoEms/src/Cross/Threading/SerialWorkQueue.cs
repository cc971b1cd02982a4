using System;
using System.Collections.Generic;
using System.Threading;

namespace Brimeto.Ems.Cross.Threading
{
    /// <summary>
    /// Runs queued work one item at a time, in order, on its own background thread. Each item waits its
    /// delay on that thread first and then gets its flag.
    /// </summary>
    public sealed class SerialWorkQueue
    {
        private readonly string name;
        private readonly Queue<Tuple<Action<bool>, int, bool>> queue = new Queue<Tuple<Action<bool>, int, bool>>();
        private Thread thread;
        private bool running;

        public SerialWorkQueue(string name)
        {
            this.name = name;
        }

        public void Enqueue(Action<bool> work, int delayMilliseconds, bool flag)
        {
            lock (this.queue)
            {
                this.queue.Enqueue(Tuple.Create(work, delayMilliseconds, flag));
                Monitor.Pulse(this.queue);
            }
        }

        public void Start()
        {
            lock (this.queue)
            {
                if (this.running)
                    return;
                this.running = true;
            }
            this.thread = new Thread(this.Run) { IsBackground = true, Name = this.name };
            this.thread.Start();
        }

        /// <summary>
        /// Drops the work still queued and waits for the item that is running, unless called from it.
        /// </summary>
        public void Stop()
        {
            lock (this.queue)
            {
                this.running = false;
                this.queue.Clear();
                Monitor.Pulse(this.queue);
            }
            var t = this.thread;
            if (t != null && t != Thread.CurrentThread)
                t.Join();
            this.thread = null;
        }

        private void Run()
        {
            while (true)
            {
                Tuple<Action<bool>, int, bool> work;
                lock (this.queue)
                {
                    while (this.running && this.queue.Count == 0)
                        Monitor.Wait(this.queue);
                    if (!this.running)
                        return;
                    work = this.queue.Dequeue();
                }
                if (work.Item2 > 0)
                    Thread.Sleep(work.Item2);
                try
                {
                    work.Item1(work.Item3);
                }
                catch (Exception ex)
                {
                    this.Logger().ErrorException("queued work failed", ex);
                }
            }
        }
    }
}
