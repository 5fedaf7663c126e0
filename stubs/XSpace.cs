// Plain stand-in for the outside library's SGP.XSpace.
using System;
using System.Collections.Concurrent;
using System.Threading;
using SGP.XUtility;

namespace SGP.XSpace
{
    public interface IXThread
    {
    }

    public class XAnimationThread : IXThread
    {
        readonly Thread thread;

        public XAnimationThread(ThreadStart body)
        {
            thread = new Thread(delegate ()
            {
                try
                {
                    body();
                }
                catch (XThreadAbortException)
                {
                }
                catch (Exception exception)
                {
                    new XRtlExceptionDialog().ShowDialog(exception);
                }
            });
        }

        public void Start()
        {
            XSpace.Threads.Enqueue(thread);
            thread.Start();
        }
    }

    public static class XSpace
    {
        internal static readonly ConcurrentQueue<Thread> Threads = new ConcurrentQueue<Thread>();

        public static void JoinAnimationThreads()
        {
            foreach (Thread thread in Threads)
                if (thread != Thread.CurrentThread)
                    thread.Join();
        }
    }
}
