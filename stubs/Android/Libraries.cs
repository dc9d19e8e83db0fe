// Stand-in for the Android API (not drawn): Google Material components, Google Maps (keeps camera and
// markers only) and MPAndroidChart (charts keep their data sets and entries; nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;

namespace Google.Android.Material.FloatingActionButton
{
    [Register("com/google/android/material/floatingactionbutton/FloatingActionButton")]
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Show and Hide switch visibility at once here; the Material button animates the change.
        /// </summary>
        public void Show() => Visibility = ViewStates.Visible;

        public void Hide() => Visibility = ViewStates.Gone;
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>The drawer's menu (app:menu); SimulateItemSelected is the host's tap on an item.</summary>
    [Register("com/google/android/material/navigation/NavigationView")]
    public class NavigationView : FrameLayout
    {
        private readonly MenuBuilder _menu;

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _menu = new MenuBuilder(context);
            var menu = ResourceRegistry.GetReferenceId(attrs.App("menu"));
            if (menu != 0)
            {
                new MenuInflater(context).Inflate(menu, _menu);
            }
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu => _menu;

        /// <summary>Host input: taps a drawer item.</summary>
        public bool SimulateItemSelected(IMenuItem item)
        {
            if (!item.IsVisible || !item.IsEnabled)
            {
                return false;
            }

            var args = new NavigationItemSelectedEventArgs(true, item);
            NavigationItemSelected?.Invoke(this, args);
            return args.Handled;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; }
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    [Register("com/google/android/material/bottomnavigation/BottomNavigationView")]
    public class BottomNavigationView : FrameLayout
    {
        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.TextField
{
    [Register("com/google/android/material/textfield/TextInputEditText")]
    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("com/google/android/material/textfield/TextInputLayout")]
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Hint = attrs.AndroidText("hint");
        }

        public string Error { get; set; }

        public string Hint { get; set; }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => FormattableString.Invariant($"lat/lng: ({Latitude},{Longitude})");
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }

    public sealed class Marker : Java.Lang.Object
    {
        private readonly Action<Marker> _remove;

        internal Marker(MarkerOptions options, Action<Marker> remove)
        {
            Position = options.Position;
            Title = options.Title;
            _remove = remove;
        }

        public LatLng Position { get; }

        public string Title { get; }

        public void Remove() => _remove(this);
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        internal CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position)
        {
            Position = position;
        }

        internal CameraPosition Position { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(new CameraPosition(latLng, zoom));
    }

    /// <summary>A map that keeps its camera and markers (Markers is for the host).</summary>
    public sealed class GoogleMap : Java.Lang.Object
    {
        private readonly List<Marker> _markers = new List<Marker>();

        internal GoogleMap()
        {
        }

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);

        public IReadOnlyList<Marker> Markers => _markers.ToList();

        public bool BuildingsEnabled { get; set; }

        public bool MyLocationEnabled { get; set; }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options, m => _markers.Remove(m));
            _markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Position;
    }

    [Register("com/google/android/gms/maps/SupportMapFragment")]
    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        private GoogleMap _map;

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new FrameLayout(inflater.Context);

        /// <summary>Hands the map to the callback on the next pump of the UI thread.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Looper.MainLooper.Post(() => callback.OnMapReady(_map ??= new GoogleMap()));
        }
    }
}

namespace MikePhil.Charting.Util
{
    public class ViewPortHandler : Java.Lang.Object
    {
    }
}

namespace MikePhil.Charting.Formatter
{
    using MikePhil.Charting.Components;
    using MikePhil.Charting.Data;
    using MikePhil.Charting.Util;

    public interface IAxisValueFormatter : IJavaObject
    {
        string GetFormattedValue(float value, AxisBase axis);
    }

    public interface IValueFormatter : IJavaObject
    {
        string GetFormattedValue(float value, Entry entry, int dataSetIndex, ViewPortHandler viewPortHandler);
    }
}

namespace MikePhil.Charting.Components
{
    using MikePhil.Charting.Formatter;

    public abstract class ComponentBase : Java.Lang.Object
    {
        public bool Enabled { get; set; } = true;
    }

    public class Description : ComponentBase
    {
    }

    public class Legend : ComponentBase
    {
    }

    public abstract class AxisBase : ComponentBase
    {
        public float AxisMaximum { get; set; }

        public float AxisMinimum { get; set; }

        public float Granularity { get; set; } = 1f;

        public bool GranularityEnabled { get; set; }

        public int LabelCount { get; set; } = 6;

        public bool DrawGridLines { get; private set; } = true;

        public IAxisValueFormatter ValueFormatter { get; set; }

        public void SetDrawGridLines(bool enabled) => DrawGridLines = enabled;

        /// <summary>
        /// The count is stored as given and force is ignored, whereas MPAndroidChart clamps the
        /// count to between 2 and 25 and uses force to space labels evenly.
        /// </summary>
        public void SetLabelCount(int count, bool force) => LabelCount = count;
    }

    public class XAxis : AxisBase
    {
        public XAxisPosition Position { get; set; } = XAxisPosition.Top;

        public enum XAxisPosition
        {
            Top,
            Bottom,
            BothSided,
            TopInside,
            BottomInside,
        }
    }

    public class YAxis : AxisBase
    {
        public bool DrawZeroLine { get; private set; }

        public YAxisLabelPosition Position { get; private set; }

        public void SetDrawZeroLine(bool enabled) => DrawZeroLine = enabled;

        public void SetPosition(YAxisLabelPosition position) => Position = position;

        public enum YAxisLabelPosition
        {
            OutsideChart,
            InsideChart,
        }
    }
}

namespace MikePhil.Charting.Data
{
    using MikePhil.Charting.Formatter;

    public class Entry : Java.Lang.Object
    {
        public Entry(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public class BarEntry : Entry
    {
        public BarEntry(float x, float[] vals) : base(x, vals?.Sum() ?? 0)
        {
            YVals = vals;
        }

        public float[] YVals { get; }
    }

    public class BarDataSet : Java.Lang.Object
    {
        public BarDataSet(IList<BarEntry> yVals, string label)
        {
            Entries = yVals.ToList();
            Label = label;
        }

        public IList<BarEntry> Entries { get; }

        public string Label { get; }

        /// <summary>
        /// Starts empty here; a data set in MPAndroidChart starts with one default color.
        /// </summary>
        public IList<Java.Lang.Integer> Colors { get; set; } = new List<Java.Lang.Integer>();

        public IValueFormatter ValueFormatter { get; set; }

        public int EntryCount => Entries.Count;
    }

    public class BarData : Java.Lang.Object
    {
        public BarData(params BarDataSet[] dataSets)
        {
            DataSets = dataSets.ToList();
        }

        public IList<BarDataSet> DataSets { get; }

        public int DataSetCount => DataSets.Count;
    }
}

namespace MikePhil.Charting.Charts
{
    using MikePhil.Charting.Components;
    using MikePhil.Charting.Data;

    public abstract class Chart : ViewGroup
    {
        protected Chart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BarData Data { get; set; }

        public Description Description { get; } = new Description();

        public Legend Legend { get; } = new Legend();

        public XAxis XAxis { get; } = new XAxis();
    }

    public abstract class BarLineChartBase : Chart
    {
        protected BarLineChartBase(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public YAxis AxisLeft { get; } = new YAxis();

        public YAxis AxisRight { get; } = new YAxis();

        public bool ScaleXEnabled { get; set; } = true;

        public bool ScaleYEnabled { get; set; } = true;

        public bool HighlightPerDragEnabled { get; set; } = true;

        public bool HighlightPerTapEnabled { get; set; } = true;

        public float ExtraBottomOffset { get; set; }

        /// <summary>The viewport's zoom on x (never zoomed here).</summary>
        public float ScaleX => 1f;

        /// <summary>The x range shown: the data's x span.</summary>
        public float VisibleXRange
        {
            get
            {
                // Here the range is the largest entry x minus the smallest across all data sets,
                // so entries at x 0, 3 and 5 give 5, and no data or no entries gives 0;
                // MPAndroidChart measures what the viewport shows, which shrinks as the chart
                // zooms.
                var xs = Data?.DataSets.SelectMany(d => d.Entries).Select(e => e.X).ToList();
                return xs == null || xs.Count == 0 ? 0 : xs.Max() - xs.Min();
            }
        }

        /// <summary>
        /// Ignored here; MPAndroidChart stores this flag and uses it when drawing.
        /// </summary>
        public void SetDrawGridBackground(bool enabled)
        {
        }
    }

    [Register("com/github/mikephil/charting/charts/BarChart")]
    public class BarChart : BarLineChartBase
    {
        public BarChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// This setter and the two after it ignore their argument, while MPAndroidChart keeps each
        /// flag for drawing.
        /// </summary>
        public void SetDrawBarShadow(bool enabled)
        {
        }

        public void SetDrawValueAboveBar(bool enabled)
        {
        }

        public void SetHighlightFullBarEnabled(bool enabled)
        {
        }
    }

    [Register("com/github/mikephil/charting/charts/HorizontalBarChart")]
    public class HorizontalBarChart : BarChart
    {
        public HorizontalBarChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
