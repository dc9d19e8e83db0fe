// Stand-in for the Android API (not drawn): Android.Animation (animators end on the next pump of the UI
// thread), Android.Bluetooth (bonding always succeeds), Android.Locations (the location comes from
// PRITERIO_LOCATION, see HostSettings), Android.Media and Android.Webkit.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Animation
{
    public interface ITypeEvaluator : IJavaObject
    {
        Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue);
    }

    public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator
    {
        public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
        {
            int start = (int)startValue, end = (int)endValue;
            // Each channel is mixed linearly on its 0 to 255 value; since Android 8.0
            // ArgbEvaluator interpolates in linear light after gamma decoding, so midpoints
            // differ.
            int Mix(int shift) => (int)Math.Round(((start >> shift) & 255) + fraction * (((end >> shift) & 255) - ((start >> shift) & 255))) << shift;
            return Mix(24) | Mix(16) | Mix(8) | Mix(0);
        }
    }

    public abstract class Animator : Java.Lang.Object
    {
        private readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();

        public event EventHandler AnimationEnd;

        public event EventHandler AnimationStart;

        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);

        public virtual void Cancel()
        {
        }

        public abstract void Start();

        protected void RaiseStart()
        {
            _listeners.ForEach(l => l.OnAnimationStart(this));
            AnimationStart?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseEnd(bool canceled)
        {
            if (canceled)
            {
                _listeners.ForEach(l => l.OnAnimationCancel(this));
            }

            _listeners.ForEach(l => l.OnAnimationEnd(this));
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);

            void OnAnimationEnd(Animator animation);

            void OnAnimationRepeat(Animator animation);

            void OnAnimationStart(Animator animation);
        }
    }

    /// <summary>Jumps to the end value: Start raises the start at once and the update + end on the next pump.</summary>
    public class ValueAnimator : Animator
    {
        private readonly List<IAnimatorUpdateListener> _updateListeners = new List<IAnimatorUpdateListener>();
        private Java.Lang.Object[] _values;
        private ITypeEvaluator _evaluator;
        private Action _pending;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public Java.Lang.Object AnimatedValue { get; private set; }

        public long Duration { get; private set; } = 300;

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { _values = values.Select(v => (Java.Lang.Object)v).ToArray() };

        public static ValueAnimator OfObject(ITypeEvaluator evaluator, params Java.Lang.Object[] values) => new ValueAnimator { _values = values, _evaluator = evaluator };

        /// <summary>
        /// The duration is only stored; the end still comes on the next pump, whatever the value.
        /// </summary>
        public ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void AddUpdateListener(IAnimatorUpdateListener listener) => _updateListeners.Add(listener);

        public void RemoveAllUpdateListeners() => _updateListeners.Clear();

        public override void Start() => Run(false);

        public void Reverse() => Run(true);

        public override void Cancel()
        {
            if (_pending != null)
            {
                Looper.MainLooper.RemoveAll(_pending);
                _pending = null;
                RaiseEnd(true);
            }
        }

        private void Run(bool reverse)
        {
            Cancel();
            AnimatedValue = reverse ? _values.Last() : _values.First();
            RaiseStart();
            _pending = () =>
            {
                _pending = null;
                var end = reverse ? _values.First() : _values.Last();
                AnimatedValue = _evaluator != null ? _evaluator.Evaluate(1f, end, end) : end;
                foreach (var listener in _updateListeners.ToList())
                {
                    listener.OnAnimationUpdate(this);
                }

                Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
                RaiseEnd(false);
            };
            Looper.MainLooper.Post(_pending);
        }

        public interface IAnimatorUpdateListener : IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }
    }
}

namespace Android.Bluetooth
{
    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12,
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        private BluetoothAdapter()
        {
        }

        /// <summary>
        /// Never null here, while Android returns null on a device without Bluetooth.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        /// <summary>A new, unbonded device with this address; its holder keeps it, and with it the bond state.</summary>
        public BluetoothDevice GetRemoteDevice(string address) => new BluetoothDevice(address);
    }

    /// <summary>A remote device; CreateBond broadcasts ActionBondStateChanged (Bonding, then Bonded) on the UI thread.</summary>
    public sealed class BluetoothDevice : Java.Lang.Object, IParcelable
    {
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ExtraBondState = "android.bluetooth.device.extra.BOND_STATE";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraPreviousBondState = "android.bluetooth.device.extra.PREVIOUS_BOND_STATE";
        public const string ExtraReason = "android.bluetooth.device.extra.REASON";

        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; }

        public string Name { get; set; }

        public Bond BondState { get; private set; } = Bond.None;

        public bool CreateBond()
        {
            if (BondState != Bond.None)
            {
                return false;
            }

            SetBondState(Bond.Bonding);
            Looper.MainLooper.Post(() => SetBondState(Bond.Bonded));
            return true;
        }

        public override string ToString() => Address;

        // Hidden API, reached through reflection (Class.GetMethod("removeBond")) as on Android.
        private bool removeBond()
        {
            if (BondState == Bond.None)
            {
                return false;
            }

            SetBondState(Bond.None);
            return true;
        }

        private void SetBondState(Bond state)
        {
            var previous = BondState;
            BondState = state;
            var intent = new Intent(ActionBondStateChanged)
                .PutExtra(ExtraDevice, this)
                .PutExtra(ExtraBondState, (int)state)
                .PutExtra(ExtraPreviousBondState, (int)previous);
            (Android.App.Application.Context ?? HostRuntime.Application)?.SendBroadcast(intent);
        }
    }
}

namespace Android.Locations
{
    public enum Accuracy
    {
        NoRequirement = 0,
        Fine = 1,
        Coarse = 2,
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public enum Power
    {
        NoRequirement = 0,
        Low = 1,
        Medium = 2,
        High = 3,
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }

        public bool CostAllowed { get; set; }

        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    /// <summary>Providers exist when HostSettings.Location is set; a request gets one fix on the next pump.</summary>
    public sealed class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";

        private readonly List<ILocationListener> _listeners = new List<ILocationListener>();

        private LocationManager()
        {
        }

        internal static LocationManager Instance { get; } = new LocationManager();

        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            // criteria and enabledOnly are ignored; Android filters by both and, with enabledOnly
            // false, lists its providers even when location is off.
            return HostSettings.Location.HasValue ? new List<string> { GpsProvider, NetworkProvider, PassiveProvider } : new List<string>();
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are ignored, and only one fix is sent, while Android keeps
            // sending updates until RemoveUpdates.
            _listeners.Add(listener);
            Looper.MainLooper.Post(() =>
            {
                var fix = HostSettings.Location;
                if (fix.HasValue && _listeners.Contains(listener))
                {
                    listener.OnLocationChanged(new Location(provider) { Latitude = fix.Value.Latitude, Longitude = fix.Value.Longitude });
                }
            });
        }

        public void RemoveUpdates(ILocationListener listener) => _listeners.Remove(listener);
    }
}

namespace Android.Media
{
    public static class MediaScannerConnection
    {
        /// <summary>Reports each path as scanned on the next pump.</summary>
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (var path in paths)
            {
                Looper.MainLooper.Post(() => callback?.OnScanCompleted(path, Android.Net.Uri.FromFile(new Java.IO.File(path))));
            }
        }

        public interface IOnScanCompletedListener : IJavaObject
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }
    }
}

namespace Android.Webkit
{
    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool AllowFileAccess { get; set; }

        public bool AllowFileAccessFromFileURLs { get; set; }

        public bool AllowUniversalAccessFromFileURLs { get; set; }

        public bool BuiltInZoomControls { get; set; }

        public bool JavaScriptEnabled { get; set; }

        public bool SupportZoom { get; private set; }

        public void SetSupportZoom(bool support) => SupportZoom = support;
    }

    /// <summary>A web view: LoadUrl records the page (Url) for the host; nothing is rendered.</summary>
    [Register("android/webkit/WebView")]
    public class WebView : Android.Widget.FrameLayout
    {
        public WebView(Context context) : this(context, null)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public WebView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public void LoadUrl(string url) => Url = url;

        /// <summary>
        /// The client is dropped, so none of its callbacks run, unlike Android, which calls it for
        /// page events.
        /// </summary>
        public void SetWebChromeClient(WebChromeClient client)
        {
        }
    }
}
