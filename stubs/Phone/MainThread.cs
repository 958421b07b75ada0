// Stand-in for the phone's main thread: one loop that runs all UI work in turn, with a
// SynchronizationContext so that what an await comes back to runs there too.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Phone
{
    public static class MainThread
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static readonly Thread thread = StartLoop();

        /// <summary>
        /// The last exception that escaped UI work, such as one thrown from an async void handler.
        /// </summary>
        public static Exception LastError { get; set; }

        public static bool IsCurrent => Thread.CurrentThread == thread;

        public static void Post(Action action)
        {
            queue.Add(action);
        }

        /// <summary>
        /// Runs work on the main thread and waits for its result.
        /// </summary>
        public static T Run<T>(Func<T> work)
        {
            if (IsCurrent)
            {
                return work();
            }
            var done = new TaskCompletionSource<T>();
            Post(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        private static Thread StartLoop()
        {
            var loop = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        LastError = ex;
                        Console.WriteLine("app error: " + ex);
                    }
                }
            });
            loop.IsBackground = true;
            loop.Name = "main";
            loop.Start();
            return loop;
        }

        private class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                MainThread.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                Run(() =>
                {
                    d(state);
                    return true;
                });
            }
        }
    }
}
