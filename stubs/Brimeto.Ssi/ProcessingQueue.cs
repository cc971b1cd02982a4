// Stand-in for the instrument maker's SDK work queue (namespace Brimeto.Ssi): items queued from
// any thread are handed to the DoWork handlers one after the other on a worker. Written from the
// callers in this repository (028's video frames).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimeto.Ssi
{
    public class ProcessingQueueEventArgs<T> : EventArgs
    {
        public ProcessingQueueEventArgs(T work)
        {
            Work = work;
        }

        public T Work { get; private set; }
    }

    public class ProcessingQueue<T>
    {
        public delegate void DoWorkDlgt(object sender, ProcessingQueueEventArgs<T> args);

        private readonly Queue<T> pending = new Queue<T>();
        private bool running;

        public event DoWorkDlgt DoWork;

        /// <summary>The most items that wait; a new item beyond it pushes out the oldest waiting one.</summary>
        public int MaxQueueSize { get; set; } = int.MaxValue;

        public void QueueForWork(T item)
        {
            lock (pending)
            {
                while (pending.Count > 0 && pending.Count >= MaxQueueSize)
                    pending.Dequeue();
                pending.Enqueue(item);
                if (running)
                    return;
                running = true;
            }
            Task.Run(Work);
        }

        private void Work()
        {
            while (true)
            {
                T item;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    item = pending.Dequeue();
                }
                DoWork?.Invoke(this, new ProcessingQueueEventArgs<T>(item));
            }
        }
    }
}
