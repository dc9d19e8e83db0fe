// Stand-in for the Android API (not drawn): the resource registry the host fills at start.
//
// The stand-in cannot reference the app, so the host tells it where the app's resources are:
//     ResourceRegistry.Initialize(typeof(AlnoNo.Droid.Resource), ".../AlnoNo.Droid/Resources");
// (HostRuntime.Initialize does this too.) The Resource class has nested classes (Layout, Menu, Id, String,
// Drawable, Color, Dimension, Style, Attribute, Styleable, Mipmap ...) of int constants as aapt writes them.
// Lookups:
//   layout id -> every field name in Resource.Layout with that value -> Resources/layout/<name>.xml (first that exists)
//   menu id   -> Resource.Menu name -> Resources/menu/<name>.xml
//   string id -> Resource.String name -> <string name="..."> in Resources/values/*.xml
//   color / dimen / bool / integer ids likewise from values/*.xml (<color>, <dimen>, <bool>, <integer>)
//   "@+id/x" in XML -> Resource.Id.x (an id the class lacks gets a stable synthetic number)
// Assets (AssetManager.Open) come from the Assets folder next to Resources unless AssetsFolder is set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.StandIn
{
    public static class ResourceRegistry
    {
        public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        private static readonly Dictionary<string, Dictionary<string, int>> _byName = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Dictionary<int, List<string>>> _byValue = new Dictionary<string, Dictionary<int, List<string>>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, int> _syntheticIds = new Dictionary<string, int>(StringComparer.Ordinal);
        private static Dictionary<string, XElement> _values;

        public static Type ResourceClass { get; private set; }

        public static string ResourcesFolder { get; private set; }

        public static string AssetsFolder { get; set; }

        /// <summary>The package name and version from AndroidManifest.xml (next to Resources or in Properties), if any.</summary>
        public static string PackageName { get; set; } = "com.calberix.timeswitch";

        public static string VersionName { get; set; } = "1.0";

        public static bool IsInitialized => ResourceClass != null;

        public static void Initialize(Type resourceClass, string resourcesFolder)
        {
            ResourceClass = resourceClass ?? throw new ArgumentNullException(nameof(resourceClass));
            ResourcesFolder = Path.GetFullPath(resourcesFolder);
            var projectFolder = Path.GetDirectoryName(ResourcesFolder);
            AssetsFolder ??= Path.Combine(projectFolder, "Assets");
            _byName.Clear();
            _byValue.Clear();
            _values = null;

            foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public))
            {
                var names = new Dictionary<string, int>(StringComparer.Ordinal);
                var values = new Dictionary<int, List<string>>();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType != typeof(int))
                    {
                        continue;
                    }

                    var value = (int)field.GetValue(null);
                    names[field.Name] = value;
                    if (!values.TryGetValue(value, out var list))
                    {
                        values[value] = list = new List<string>();
                    }

                    list.Add(field.Name);
                }

                _byName[nested.Name] = names;
                _byValue[nested.Name] = values;
            }

            foreach (var manifest in new[] { Path.Combine(projectFolder, "AndroidManifest.xml"), Path.Combine(projectFolder, "Properties", "AndroidManifest.xml") })
            {
                if (File.Exists(manifest))
                {
                    var root = XDocument.Load(manifest).Root;
                    PackageName = (string)root.Attribute("package") ?? PackageName;
                    VersionName = (string)root.Attribute(XName.Get("versionName", AndroidNamespace)) ?? VersionName;
                    break;
                }
            }
        }

        /// <summary>The field names of Resource.{kind} with this value (aliases included).</summary>
        public static IReadOnlyList<string> GetNames(string kind, int id)
        {
            return _byValue.TryGetValue(kind, out var values) && values.TryGetValue(id, out var names) ? names : Array.Empty<string>();
        }

        /// <summary>The value of Resource.{kind}.{name}, or null.</summary>
        public static int? GetValue(string kind, string name)
        {
            if (_byName.TryGetValue(kind, out var names))
            {
                if (names.TryGetValue(name, out var value))
                {
                    return value;
                }

                // Names fall back to a case-insensitive match here, and resource kinds and file
                // names are also matched ignoring case, whereas Android's lookups are exact.
                foreach (var pair in names)
                {
                    if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return pair.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>The view id for an id name; an id the Resource class lacks gets a stable synthetic value.</summary>
        public static int GetId(string name)
        {
            var value = GetValue("Id", name);
            if (value.HasValue)
            {
                return value.Value;
            }

            lock (_syntheticIds)
            {
                if (!_syntheticIds.TryGetValue(name, out var id))
                {
                    _syntheticIds[name] = id = 0x7e000001 + _syntheticIds.Count;
                }

                return id;
            }
        }

        /// <summary>The name of a view id (for the host's display), or null.</summary>
        public static string GetIdName(int id)
        {
            var names = GetNames("Id", id);
            if (names.Count > 0)
            {
                return names[0];
            }

            lock (_syntheticIds)
            {
                foreach (var pair in _syntheticIds)
                {
                    if (pair.Value == id)
                    {
                        return pair.Key;
                    }
                }
            }

            foreach (var field in typeof(Android.Resource.Id).GetFields())
            {
                if ((int)field.GetValue(null) == id)
                {
                    return "android:" + field.Name;
                }
            }

            return null;
        }

        /// <summary>Resources/{folder}/{name}.xml for the first name of Resource.{kind} with this id that has a file.</summary>
        public static string GetXmlFile(string kind, string folder, int id)
        {
            EnsureInitialized();
            var names = GetNames(kind, id);
            // Only the unqualified folder is searched, so layout-land and other
            // configuration-qualified variants that Android could choose are never used.
            var directory = Path.Combine(ResourcesFolder, folder);
            foreach (var name in names)
            {
                var path = FindFile(directory, name);
                if (path != null)
                {
                    return path;
                }
            }

            throw new Android.Content.Res.Resources.NotFoundException(
                $"{folder} resource 0x{id:x8} ({(names.Count == 0 ? "no field in Resource." + kind : string.Join(", ", names))}) has no file in {directory}");
        }

        internal static string FindFile(string directory, string name)
        {
            var path = Path.Combine(directory, name + ".xml");
            if (File.Exists(path))
            {
                return path;
            }

            if (Directory.Exists(directory))
            {
                foreach (var file in Directory.GetFiles(directory))
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                    {
                        return file;
                    }
                }
            }

            return null;
        }

        /// <summary>The string resource with this id (values/*.xml), with Android's escapes resolved.</summary>
        public static string GetString(int id)
        {
            EnsureInitialized();
            foreach (var name in GetNames("String", id))
            {
                var value = GetValueText("string", name);
                if (value != null)
                {
                    return value;
                }
            }

            throw new Android.Content.Res.Resources.NotFoundException($"String resource 0x{id:x8} ({string.Join(", ", GetNames("String", id))}) not found in values");
        }

        /// <summary>The text of &lt;{type} name="{name}"&gt; in values/*.xml (references followed), or null.</summary>
        public static string GetValueText(string type, string name)
        {
            EnsureInitialized();
            if (_values == null)
            {
                LoadValues();
            }

            if (!_values.TryGetValue(type + "/" + name, out var element))
            {
                return null;
            }

            var text = type == "string" ? Unescape(element) : element.Value.Trim();
            return ResolveReference(text, type);
        }

        /// <summary>Resolves "@type/name" references to their text; other text is returned as it is.</summary>
        public static string ResolveReference(string value, string expectedType = null)
        {
            for (var depth = 0; depth < 8 && value != null && value.StartsWith("@", StringComparison.Ordinal) && value.Contains('/'); depth++)
            {
                var slash = value.IndexOf('/');
                var type = value.Substring(1, slash - 1);
                var name = value.Substring(slash + 1);
                if (type.StartsWith("android:", StringComparison.Ordinal) || type == "+id" || type == "id")
                {
                    return value;
                }

                var resolved = GetValueText(type, name);
                if (resolved == null)
                {
                    if (type == "string" || type == "color" || type == "dimen" || type == "bool" || type == "integer")
                    {
                        HostUi.Warn($"Resource {value} not found in values/*.xml");
                    }

                    return expectedType == "string" ? name : value;
                }

                value = resolved;
            }

            return value;
        }

        /// <summary>Parses a color ("#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB", "@color/x", "@android:color/white").</summary>
        public static int ParseColor(string value)
        {
            value = ResolveReference(value?.Trim());
            // Android's Color.ParseColor throws for null, empty or malformed text; this stub
            // returns opaque black for each of these.
            if (string.IsNullOrEmpty(value))
            {
                return unchecked((int)0xFF000000);
            }

            if (value.StartsWith("@android:color/", StringComparison.Ordinal))
            {
                // Only white and transparent are known here. Any other @android:color name gives
                // opaque black, not Android's value for it.
                switch (value.Substring(15))
                {
                    case "white":
                        return -1;
                    case "transparent":
                        return 0;
                    default:
                        return unchecked((int)0xFF000000);
                }
            }

            if (value[0] == '#')
            {
                var hex = value.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    // Android's Color.ParseColor rejects the 3- and 4-digit forms, which only
                    // resource XML accepts; here "#F80" becomes "FF8800", then "FFFF8800".
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                }

                if (hex.Length == 6)
                {
                    hex = "FF" + hex;
                }

                if (uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
                {
                    return unchecked((int)argb);
                }
            }

            return unchecked((int)0xFF000000);
        }

        /// <summary>Parses a dimension ("12dp", "14sp", "3px", "@dimen/x") to pixels (density 1).</summary>
        public static float ParseDimension(string value)
        {
            value = ResolveReference(value?.Trim());
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            // Android scales dp by density, sp by scaled density and in, mm and pt by the
            // display's xdpi. This stub treats dp, sp and px alike and assumes 160 dots per inch,
            // so "12sp" gives 12, "1in" 160 and "72pt" 160. Text with no leading number, such as
            // "match_parent", gives 0.
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var result);
            switch (value.Substring(number.Length))
            {
                case "in":
                    return result * 160;
                case "mm":
                    return result * 160 / 25.4f;
                case "pt":
                    return result * 160 / 72;
                default:
                    return result;
            }
        }

        /// <summary>The name of a resource reference ("@string/x" -> "x"), or null.</summary>
        internal static string ReferenceName(string value, out string type)
        {
            type = null;
            if (value == null || !value.StartsWith("@", StringComparison.Ordinal) || !value.Contains('/'))
            {
                return null;
            }

            var slash = value.IndexOf('/');
            type = value.Substring(1, slash - 1).TrimStart('+');
            return value.Substring(slash + 1);
        }

        /// <summary>The resource id an attribute value refers to ("@drawable/x" -> Resource.Drawable.x), or 0.</summary>
        public static int GetReferenceId(string value)
        {
            var name = ReferenceName(value, out var type);
            if (name == null)
            {
                return 0;
            }

            if (type.StartsWith("android:", StringComparison.Ordinal))
            {
                // References to other android: resources, such as @android:string/ok or
                // @android:drawable/x, give 0 here, whereas Android resolves them to framework
                // resource ids.
                if (type != "android:id")
                {
                    return 0;
                }

                var field = typeof(Android.Resource.Id).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                return field != null ? (int)field.GetValue(null) : GetId("android:" + name);
            }

            if (type == "id")
            {
                return GetId(name);
            }

            var kind = KindOf(type);
            return GetValue(kind, name) ?? 0;
        }

        internal static string KindOf(string type)
        {
            switch (type)
            {
                case "dimen":
                    return "Dimension";
                case "attr":
                    return "Attribute";
                case "bool":
                    return "Boolean";
                default:
                    return char.ToUpperInvariant(type[0]) + type.Substring(1);
            }
        }

        /// <summary>The value text for a resource id of the given type ("color", "dimen" ...), or null.</summary>
        internal static string GetValueText(string type, int id)
        {
            foreach (var name in GetNames(KindOf(type), id))
            {
                var value = GetValueText(type, name);
                if (value != null)
                {
                    return value;
                }
            }

            return null;
        }

        private static void LoadValues()
        {
            var values = new Dictionary<string, XElement>(StringComparer.Ordinal);
            var directory = Path.Combine(ResourcesFolder, "values");
            if (Directory.Exists(directory))
            {
                foreach (var file in Directory.GetFiles(directory, "*.xml").OrderBy(x => x, StringComparer.Ordinal))
                {
                    foreach (var element in XDocument.Load(file, LoadOptions.PreserveWhitespace).Root.Elements())
                    {
                        var name = (string)element.Attribute("name");
                        var type = element.Name.LocalName == "item" ? (string)element.Attribute("type") ?? "item" : element.Name.LocalName;
                        if (name != null)
                        {
                            // Android's build rejects a duplicate type and name; here the element
                            // from the file that comes last in ordinal name order wins.
                            values[type + "/" + name] = element;
                        }
                    }
                }
            }

            _values = values;
        }

        /// <summary>Android's string escapes: quotes keep whitespace, \n \t \' \" \\ \@ \? and \uXXXX.</summary>
        private static string Unescape(XElement element)
        {
            var raw = string.Concat(element.Nodes().Select(n => n is XText t ? t.Value : (n as XElement)?.Value ?? string.Empty));
            var builder = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < raw.Length; i++)
            {
                var c = raw[i];
                if (c == '\\' && i + 1 < raw.Length)
                {
                    var next = raw[++i];
                    switch (next)
                    {
                        case 'n':
                            builder.Append('\n');
                            break;
                        case 't':
                            builder.Append('\t');
                            break;
                        case 'u' when i + 4 < raw.Length:
                            builder.Append((char)int.Parse(raw.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            i += 4;
                            break;
                        default:
                            builder.Append(next);
                            break;
                    }
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (builder.Length > 0 && builder[builder.Length - 1] != ' ')
                    {
                        builder.Append(' ');
                    }
                }
                else
                {
                    builder.Append(c);
                }
            }

            // Android keeps whitespace inside quotes, but this trim also drops quoted spaces at
            // either end. A value of space, hi, space wrapped in quotes yields hi here, while
            // Android keeps both spaces.
            return builder.ToString().Trim(' ');
        }

        private static void EnsureInitialized()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("ResourceRegistry.Initialize(resourceClass, resourcesFolder) has not been called.");
            }
        }
    }
}
