// Stand-in for the Silverlight 4 runtime: the dispatcher of the one UI thread, and one type for each
// Silverlight namespace that a using of the application names, so those lines stay.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread's queue. One thread at a time runs the application's code: the thread that
    /// pumps the queue, or a pool thread whose network request the application started (Mono's WCF
    /// client raises its Completed events on that thread, not through the SynchronizationContext as
    /// Silverlight's does; such a thread enters before its request is sent, and the pump takes the
    /// UI back once every pool thread but those waiting to enter has finished its work).
    /// </summary>
    public sealed class Dispatcher
    {
        private static readonly TimeSpan Grace = TimeSpan.FromMilliseconds(50);
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly object _lock = new object();
        private int _operations, _waiting, _baseline;
        private Thread _owner, _pump;
        private bool _pumping;

        public void BeginInvoke(Action a)
        {
            lock (_lock) { _queue.Enqueue(a); Monitor.PulseAll(_lock); }
        }

        internal void OperationStarted() { lock (_lock) _operations++; }
        internal void OperationCompleted() { lock (_lock) { _operations--; Monitor.PulseAll(_lock); } }

        /// <summary>Pool threads busy now count as the quiet state (a test's own, a server's).</summary>
        internal void TakeBaseline() { lock (_lock) _baseline = Busy(); }

        /// <summary>Waits until no other thread runs the application's code, then this one does.</summary>
        internal void Enter(SynchronizationContext context, bool driver)
        {
            var me = Thread.CurrentThread;
            lock (_lock)
            {
                if (_owner == me) return;
                _waiting++;
                // An idle pump hands the UI to whichever thread drives the host next.
                while (_owner != null && !(driver && _owner == _pump && !_pumping)) Monitor.Wait(_lock);
                _waiting--;
                _owner = me;
            }
            if (driver && SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        private static int Busy()
        {
            int available, io, max;
            ThreadPool.GetAvailableThreads(out available, out io);
            ThreadPool.GetMaxThreads(out max, out io);
            return max - available;
        }

        private bool Quiet() { return Busy() - _waiting <= _baseline; }

        /// <summary>Runs queued callbacks, and lets pool threads in, until nothing is queued, no
        /// asynchronous operation is outstanding and the pool is quiet; false when the time ran out.</summary>
        internal bool RunUntilIdle(TimeSpan timeout, Action<Exception> onError)
        {
            var me = Thread.CurrentThread;
            var end = DateTime.UtcNow + timeout;
            lock (_lock) { _pump = me; _pumping = true; }
            try { return Pump(me, end, onError); }
            finally { lock (_lock) _pumping = false; }
        }

        private bool Pump(Thread me, DateTime end, Action<Exception> onError)
        {
            DateTime quietSince = DateTime.MaxValue;
            while (true)
            {
                Action next = null;
                lock (_lock)
                {
                    var now = DateTime.UtcNow;
                    if (now > end) { if (_owner == null) _owner = me; return false; }
                    if (_owner != null && _owner != me)
                    {
                        // A pool thread runs the application's code; it is done once it is back in the pool.
                        if (Quiet()) { _owner = null; Monitor.PulseAll(_lock); }
                        else Monitor.Wait(_lock, 5);
                        continue;
                    }
                    if (_queue.Count > 0 && _waiting == 0)
                    {
                        _owner = me;
                        next = _queue.Dequeue();
                        quietSince = DateTime.MaxValue;
                    }
                    else
                    {
                        _owner = null;
                        Monitor.PulseAll(_lock);
                        if (_waiting > 0 || _operations > 0 || !Quiet()) quietSince = DateTime.MaxValue;
                        else if (quietSince == DateTime.MaxValue) quietSince = now;
                        else if (now - quietSince > Grace && _queue.Count == 0) { _owner = me; return true; }
                        Monitor.Wait(_lock, 5);
                        continue;
                    }
                }
                try { next(); }
                catch (Exception e) { onError(e); }
            }
        }
    }

    /// <summary>Posts to the dispatcher; WebClient's completions come back through it.</summary>
    public sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher _dispatcher;
        public DispatcherSynchronizationContext(Dispatcher dispatcher) { _dispatcher = dispatcher; }
        public override void Post(SendOrPostCallback d, object state) { _dispatcher.BeginInvoke(() => d(state)); }
        public override void Send(SendOrPostCallback d, object state) { d(state); }
        public override void OperationStarted() { _dispatcher.OperationStarted(); }
        public override void OperationCompleted() { _dispatcher.OperationCompleted(); }
        public override SynchronizationContext CreateCopy() { return this; }
    }
}

namespace System.Windows.Ink
{
    public class StrokeCollection : System.Collections.ObjectModel.Collection<object> { }
}

namespace System.Windows.Documents
{
    public class Run : DependencyObject { }
}

namespace System.Windows.Automation
{
    public static class AutomationProperties { }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo { }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard : DependencyObject { }
}

namespace System.Windows.Controls.Navigation
{
    public class NavigationResources { }
}
