// Stand-in for the Android API (not drawn): Android.OS. The main Looper is a deterministic queue
// that the host pumps (see Android.StandIn.HostRuntime): nothing runs until the host asks.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.StandIn;

namespace Android.OS
{
    /// <summary>
    /// Imitates Android.OS with a main looper whose queue runs only when the host drains it, so
    /// posted and delayed actions wait for RunDue and count their delays in virtual milliseconds
    /// moved by AdvanceTo, not in real time.
    /// </summary>
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
        UpsideDownCake = 34,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => HostSettings.SdkInt;
        }
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public interface IBinder
    {
    }

    internal sealed class Binder : IBinder
    {
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            PutAll(other);
        }

        public ICollection<string> KeySet() => _values.Keys;

        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public byte[] GetByteArray(string key) => Get(key) as byte[];

        public void PutByteArray(string key, byte[] value) => _values[key] = value;

        public void PutAll(Bundle other)
        {
            foreach (var pair in other._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        internal void Put(string key, object value) => _values[key] = value;
    }

    public static class Environment
    {
        /// <summary>
        /// Creates the folder under the host data folder before returning it, which Android's
        /// method does not do; on a device the caller must create it.
        /// </summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = System.IO.Path.Combine(HostSettings.DataFolder, "storage", type ?? string.Empty);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    /// <summary>The message queue of a thread. Only the main looper exists here.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private readonly object _gate = new object();
        private readonly List<(long Due, long Seq, Action Action)> _queue = new List<(long, long, Action)>();
        private long _seq;

        private Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => Thread.CurrentThread.ManagedThreadId == MainLooper.ThreadId ? MainLooper : null;

        internal int ThreadId { get; set; } = -1;

        /// <summary>Virtual time in milliseconds; only AdvanceTime moves it.</summary>
        internal long Now { get; private set; }

        internal bool IsCurrentThread => Thread.CurrentThread.ManagedThreadId == ThreadId;

        /// <summary>
        /// The due time is virtual Now plus the delay, with a negative delay taken as zero, instead
        /// of Android's system uptime.
        /// </summary>
        internal void Post(Action action, long delayMillis = 0)
        {
            lock (_gate)
            {
                _queue.Add((Now + Math.Max(0, delayMillis), _seq++, action));
                Monitor.PulseAll(_gate);
            }
        }

        internal void RemoveAll(Action action)
        {
            lock (_gate)
            {
                _queue.RemoveAll(x => x.Action == action);
            }
        }

        /// <summary>Next due time, or null when the queue is empty.</summary>
        internal long? NextDue
        {
            get
            {
                lock (_gate)
                {
                    long? next = null;
                    foreach (var item in _queue)
                    {
                        next = next.HasValue ? Math.Min(next.Value, item.Due) : item.Due;
                    }

                    return next;
                }
            }
        }

        /// <summary>Runs every action that is due now, including those they post; returns how many ran.</summary>
        internal int RunDue()
        {
            var count = 0;
            while (true)
            {
                Action action = null;
                lock (_gate)
                {
                    var best = -1;
                    for (var i = 0; i < _queue.Count; i++)
                    {
                        if (_queue[i].Due <= Now && (best < 0 || _queue[i].Due < _queue[best].Due
                            || (_queue[i].Due == _queue[best].Due && _queue[i].Seq < _queue[best].Seq)))
                        {
                            best = i;
                        }
                    }

                    if (best < 0)
                    {
                        return count;
                    }

                    action = _queue[best].Action;
                    _queue.RemoveAt(best);
                }

                count++;
                try
                {
                    action();
                }
                catch (Exception exception) when (Android.Runtime.AndroidEnvironment.Raise(exception))
                {
                }
            }
        }

        internal void AdvanceTo(long time)
        {
            lock (_gate)
            {
                Now = Math.Max(Now, time);
            }
        }

        /// <summary>Waits until something is due (posted from another thread) or the timeout passes.</summary>
        internal bool WaitForDue(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            lock (_gate)
            {
                while (true)
                {
                    foreach (var item in _queue)
                    {
                        if (item.Due <= Now)
                        {
                            return true;
                        }
                    }

                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        return false;
                    }

                    Monitor.Wait(_gate, left);
                }
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            // A null looper falls back to the main looper here, where Android's Handler throws.
            _looper = looper ?? Looper.MainLooper;
        }

        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.Post(action, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Action action) => _looper.RemoveAll(action);
    }

    /// <summary>Posts continuations of awaits made on the UI thread back to the main looper, as Android does.</summary>
    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Looper.MainLooper.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
