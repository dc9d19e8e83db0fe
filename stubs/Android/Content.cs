// Stand-in for the Android API (not drawn): Android.Content, Android.Content.PM, Android.Content.Res
// and Android.Net. Resources are read through Android.StandIn.ResourceRegistry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";

        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> _receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        public virtual Context ApplicationContext => Android.App.Application.Context ?? this;

        public virtual Res.Resources Resources => Res.Resources.Instance;

        public virtual Res.AssetManager Assets => Res.AssetManager.Instance;

        public virtual PM.PackageManager PackageManager => PM.PackageManager.Instance;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual string PackageName => ResourceRegistry.PackageName;

        public virtual Java.IO.File FilesDir
        {
            get
            {
                Directory.CreateDirectory(HostSettings.DataFolder);
                return new Java.IO.File(HostSettings.DataFolder);
            }
        }

        /// <summary>$HOME/Android/data/files[/type], created on demand as Android does.</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            // Always returns a created folder here; on Android this call can return null when
            // shared storage is not available.
            var path = Path.Combine(HostSettings.DataFolder, "Android", "data", "files", type ?? string.Empty);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// Only these three names give a service here; on Android other valid names, such as
        /// connectivity, give their services too, and only unknown names give null.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return Android.Views.LayoutInflater.From(this);
                case InputMethodService:
                    return Android.Views.InputMethods.InputMethodManager.Instance;
                case LocationService:
                    return Android.Locations.LocationManager.Instance;
                default:
                    return null;
            }
        }

        /// <summary>
        /// defStyleAttr and defStyleRes are ignored here, so only values written in the layout XML
        /// are read; Android also applies the theme and default styles.
        /// </summary>
        public Res.TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            return new Res.TypedArray(this, set, attrs);
        }

        /// <summary>
        /// Always returns null here; Android returns the current sticky broadcast that matches the
        /// filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_receivers)
            {
                _receivers.Add((receiver, filter, this));
            }

            return null;
        }

        /// <summary>
        /// Throws ArgumentException here, where Android throws IllegalArgumentException for a
        /// receiver that is not registered.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers)
            {
                if (_receivers.RemoveAll(x => x.Receiver == receiver) == 0)
                {
                    throw new ArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        /// <summary>Delivers the intent to every registered receiver whose filter has its action, on the UI thread.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> targets;
            lock (_receivers)
            {
                // Matching uses the action alone here; Android also checks the intent's data, type
                // and categories against the filter, and reaches receivers declared in the
                // manifest.
                targets = _receivers.Where(x => x.Filter.HasAction(intent.Action)).ToList();
            }

            foreach (var target in targets)
            {
                Looper.MainLooper.Post(() => target.Receiver.OnReceive(target.Context, intent));
            }
        }

        public virtual void StartActivity(Intent intent) => HostRuntime.RequestStartActivity(this, intent, false);

        /// <summary>The fragment manager that &lt;fragment&gt; tags inflated with this context join.</summary>
        internal virtual AndroidX.Fragment.App.FragmentManager LayoutFragmentManager => null;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; }

        internal override AndroidX.Fragment.App.FragmentManager LayoutFragmentManager => BaseContext?.LayoutFragmentManager;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }

        public void AddAction(string action) => _actions.Add(action);

        public bool HasAction(string action) => _actions.Contains(action);
    }

    [Flags]
    public enum ActivityFlags
    {
        ReorderToFront = 0x20000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    /// <summary>Opens the files behind file and content URIs (a content URI's path is its file's path here).</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static ContentResolver Instance { get; } = new ContentResolver();

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public override string ToString() => PackageName + "/" + ClassName;
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// packageContext is ignored here; Component takes its package name from ResourceRegistry,
        /// where Android uses the context's package.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; private set; }

        public Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>The activity class an explicit intent names.</summary>
        public ComponentName Component => ComponentType == null ? null : new ComponentName(ResourceRegistry.PackageName, ComponentType.FullName);

        internal Type ComponentType { get; set; }

        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Put(ExtraIntent, target);
            chooser.Put(ExtraTitle, title);
            return chooser;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => _extras?.Get(name) is int value ? value : defaultValue;

        public string GetStringExtra(string name) => _extras?.Get(name) as string;

        public Java.Lang.Object GetParcelableExtra(string name) => _extras?.Get(name) as Java.Lang.Object;

        public IList<IParcelable> GetParcelableArrayListExtra(string name) => _extras?.Get(name) as IList<IParcelable>;

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtras(Bundle extras)
        {
            (_extras ??= new Bundle()).PutAll(extras);
            return this;
        }

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, new List<IParcelable>(value));

        private Intent Put(string name, object value)
        {
            (_extras ??= new Bundle()).Put(name, value);
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} typ={Type} cmp={Component} }}";
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static PackageManager Instance { get; } = new PackageManager();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Any package name gets an info with this app's version here, and flags are ignored;
            // Android throws NameNotFoundException for a package that is not installed.
            return new PackageInfo { PackageName = packageName, VersionName = ResourceRegistry.VersionName };
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int defaultColor)
        {
            DefaultColor = defaultColor;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color.ToArgb());
    }

    public class Resources : Java.Lang.Object
    {
        internal static Resources Instance { get; } = new Resources();

        public static Resources System => Instance;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public string GetString(int id) => ResourceRegistry.GetString(id);

        public float GetDimension(int id)
        {
            var text = ResourceRegistry.GetValueText("dimen", id) ?? throw new NotFoundException($"Dimension resource 0x{id:x8} not found");
            return ResourceRegistry.ParseDimension(text) * DisplayMetrics.Density;
        }

        /// <summary>The id of a named resource of this app; 0 for other packages (as for "android" here).</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (defPackage != null && defPackage != ResourceRegistry.PackageName)
            {
                return 0;
            }

            return ResourceRegistry.GetValue(ResourceRegistry.KindOf(defType), name) ?? 0;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        internal static AssetManager Instance { get; } = new AssetManager();

        /// <summary>Opens Assets/{fileName}; throws FileNotFoundException when there is none.</summary>
        public Stream Open(string fileName)
        {
            var path = Path.Combine(ResourceRegistry.AssetsFolder ?? "Assets", fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Asset not found: " + fileName, path);
            }

            return File.OpenRead(path);
        }
    }

    /// <summary>The styled attributes of a view read from its layout XML (index = Resource.Styleable.X_attr).</summary>
    public class TypedArray : Java.Lang.Object
    {
        private const string AutoNamespace = "http://schemas.android.com/apk/res-auto";

        private readonly Context _context;
        private readonly IAttributeSet _set;
        private readonly string _styleable;

        internal TypedArray(Context context, IAttributeSet set, int[] attrs)
        {
            _context = context;
            _set = set;
            var styleables = ResourceRegistry.ResourceClass?.GetNestedType("Styleable");
            var field = styleables?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int[]) && ReferenceEquals(f.GetValue(null), attrs));
            _styleable = field?.Name;
        }

        public bool HasValue(int index) => Raw(index) != null;

        public bool GetBoolean(int index, bool defValue) => bool.TryParse(Raw(index), out var value) ? value : defValue;

        public int GetInt(int index, int defValue)
        {
            var raw = Raw(index);
            if (raw == null)
            {
                return defValue;
            }

            if (!int.TryParse(raw, out var value))
            {
                throw new Java.Lang.NumberFormatException("Invalid int: \"" + raw + "\"");
            }

            return value;
        }

        public int GetResourceId(int index, int defValue)
        {
            var id = ResourceRegistry.GetReferenceId(Raw(index));
            return id != 0 ? id : defValue;
        }

        public float GetDimension(int index, float defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : ResourceRegistry.ParseDimension(raw) * _context.Resources.DisplayMetrics.Density;
        }

        public int GetDimensionPixelSize(int index, int defValue) => (int)Math.Round(GetDimension(index, defValue));

        public Android.Graphics.Drawables.Drawable GetDrawable(int index)
        {
            var raw = Raw(index);
            if (raw == null)
            {
                return null;
            }

            return raw.StartsWith("#", StringComparison.Ordinal) || raw.StartsWith("@color/", StringComparison.Ordinal)
                ? new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(ResourceRegistry.ParseColor(raw)))
                : AndroidX.Core.Content.ContextCompat.GetDrawable(_context, ResourceRegistry.GetReferenceId(raw));
        }

        public ColorStateList GetColorStateList(int index)
        {
            var raw = Raw(index);
            return raw == null ? null : new ColorStateList(ResourceRegistry.ParseColor(raw));
        }

        public string GetText(int index)
        {
            var raw = Raw(index);
            return raw == null ? null : ResourceRegistry.ResolveReference(raw, "string");
        }

        /// <summary>
        /// Does nothing here; on Android the array goes back to a pool, so reading it afterward or
        /// recycling it twice fails, which this code will not show.
        /// </summary>
        public void Recycle()
        {
        }

        /// <summary>The XML value of the attribute at this styleable index, or null.</summary>
        private string Raw(int index)
        {
            if (_set == null || _styleable == null)
            {
                return null;
            }

            var prefix = _styleable + "_";
            foreach (var name in ResourceRegistry.GetNames("Styleable", index))
            {
                if (!name.StartsWith(prefix, StringComparison.Ordinal))
                {
                    continue;
                }

                var attribute = name.Substring(prefix.Length);
                if (attribute.StartsWith("android_", StringComparison.Ordinal))
                {
                    return _set.GetAttributeValue(StandIn.ResourceRegistry.AndroidNamespace, attribute.Substring(8));
                }

                return _set.GetAttributeValue(AutoNamespace, attribute) ?? _set.GetAttributeValue(null, attribute);
            }

            return null;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Only text containing :// counts as hierarchical here, so an opaque URI such as mailto:x
        /// has no scheme and its whole text as its path, while Android gives the scheme mailto and
        /// a null path.
        /// </summary>
        public string Scheme => _text.Contains("://") ? _text.Substring(0, _text.IndexOf(':')) : null;

        /// <summary>The decoded path (for file and content URIs, the file's path).</summary>
        public string Path
        {
            get
            {
                if (!_text.Contains("://"))
                {
                    return _text;
                }

                var rest = _text.Substring(_text.IndexOf("://", StringComparison.Ordinal) + 3);
                var slash = rest.IndexOf('/');
                return slash < 0 ? string.Empty : global::System.Uri.UnescapeDataString(rest.Substring(slash));
            }
        }

        public string LastPathSegment => Path.TrimEnd('/').Split('/').LastOrDefault();

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new global::System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri other && other._text == _text;

        public override int GetHashCode() => _text.GetHashCode();
    }
}
