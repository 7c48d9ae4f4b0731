// Stand-in for the phone's UI thread: a single-threaded loop (a SynchronizationContext that queues posts) on which the app's async continuations run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace StandIn.Device
{
    public sealed class UiLoop : SynchronizationContext
    {
        public static UiLoop Main { get; } = new UiLoop();

        readonly Queue<(SendOrPostCallback callback, object state)> queue = new();
        readonly AutoResetEvent signal = new(false);
        int pendingOperations, forgotten, waitingOnPage, pushedAt = -1;

        /// <summary>How long RunUntilIdle waits at most for started async work (async void handlers awaiting I/O or delays).</summary>
        public TimeSpan IdleCap { get; set; } = TimeSpan.FromSeconds(5);
        /// <summary>How long the queue must stay empty to count as idle (work still running on other threads may post back).</summary>
        public TimeSpan QuietTime { get; set; } = TimeSpan.FromMilliseconds(60);
        /// <summary>While true (e.g. an alert waits for its answer), started async work does not hold RunUntilIdle.</summary>
        public Func<bool> WaitingForUser { get; set; } = () => false;

        public Thread Thread { get; private set; }
        public bool IsLoopThread => Thread == null || Thread == Thread.CurrentThread;
        public int PendingOperations => Volatile.Read(ref pendingOperations);

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) queue.Enqueue((d, state));
            signal.Set();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsLoopThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) throw error;
        }

        public override void OperationStarted() => Interlocked.Increment(ref pendingOperations);

        public override void OperationCompleted()
        {
            // A forgotten operation that ends lowers the count of forgotten ones.
            if (Interlocked.Decrement(ref pendingOperations) < forgotten) forgotten = PendingOperations;
            if (PendingOperations < forgotten + waitingOnPage) waitingOnPage = PendingOperations - forgotten;
            signal.Set();
        }

        /// <summary>Async work started so far no longer counts as pending (an earlier app's work that waits forever).</summary>
        public void ForgetPending() { forgotten = PendingOperations; waitingOnPage = 0; }

        /// <summary>A page was pushed: the async work that the running callback goes on to leave after the push waits for the user on that page (as on an alert) and does not hold RunUntilIdle.</summary>
        public void PagePushed() => pushedAt = PendingOperations;

        /// <summary>A page was popped: work that waited on a pushed page holds RunUntilIdle again.</summary>
        public void PagePopped() => waitingOnPage = 0;

        /// <summary>Makes the calling thread the UI thread and this loop its SynchronizationContext.</summary>
        public void Attach()
        {
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        /// <summary>Runs one queued callback; false when the queue is empty.</summary>
        public bool RunOne()
        {
            (SendOrPostCallback callback, object state) item;
            lock (queue)
            {
                if (queue.Count == 0) return false;
                item = queue.Dequeue();
            }
            Attach();
            try { item.callback(item.state); }
            catch (Exception e) { DeviceLog.Error(e); }
            if (pushedAt >= 0) { waitingOnPage += Math.Max(0, PendingOperations - pushedAt); pushedAt = -1; }
            return true;
        }

        /// <summary>Runs queued work until the queue is empty and started async work is done (or waits on the user), at most IdleCap.</summary>
        public void RunUntilIdle()
        {
            Attach();
            var deadline = DateTime.UtcNow + IdleCap;
            while (true)
            {
                while (RunOne()) { }
                var settled = PendingOperations <= forgotten + waitingOnPage || WaitingForUser();
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero) return;
                if (settled)
                {
                    if (!signal.WaitOne(QuietTime) && IsEmpty) return;
                }
                else signal.WaitOne(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
            }
        }

        bool IsEmpty { get { lock (queue) return queue.Count == 0; } }
    }

    /// <summary>What the device reports besides the page (browser, share, errors): written to the console and kept for tests.</summary>
    public static class DeviceLog
    {
        public static List<string> Lines { get; } = new();
        public static TextWriter Output { get; set; } = System.Console.Out;

        public static void Report(string line)
        {
            lock (Lines) Lines.Add(line);
            Output?.WriteLine(line);
        }

        public static void Error(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException { InnerException: not null } t) e = t.InnerException;
            Report("[error] " + e.GetType().Name + ": " + e.Message);
        }
    }
}
