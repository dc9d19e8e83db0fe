// Stand-in for the Android API (not drawn): builds views from layout XML and menus from menu XML.
//
// Element names: a simple name is looked up as android.widget.X, android.view.X and android.webkit.X; a
// qualified name as the Java name a stand-in class registers ([Register("androidx/recyclerview/widget/RecyclerView")]),
// else as the full name of one of the app's own view classes (case-insensitive, in the loaded assemblies), built
// with its (Context, IAttributeSet) constructor as Android does. Unknown AppCompat*/Material* names fall back to
// the plain widget; other unknown names become a FrameLayout (with children) or a View, and are listed in
// HostUi.Warnings. <include layout="@layout/x"/>, <merge> and <fragment android:name="..."/> (also
// androidx.fragment.app.FragmentContainerView with android:name) are supported.
// Menu XML: <item android:id android:title android:icon android:visible android:enabled android:checkable
// android:checked app:actionViewClass/>, <group> and a nested <menu> (submenu).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.View.Menu;

namespace Android.StandIn
{
    internal static class AttributeSetExtensions
    {
        public static string Android(this IAttributeSet attrs, string name) => attrs?.GetAttributeValue(ResourceRegistry.AndroidNamespace, name);

        public static bool? AndroidBool(this IAttributeSet attrs, string name) => bool.TryParse(attrs.Android(name), out var value) ? value : (bool?)null;

        /// <summary>An app attribute (app:x, any namespace but android's).</summary>
        public static string App(this IAttributeSet attrs, string name) => attrs?.GetAttributeValue(null, name);

        /// <summary>The text of android:{name}, with @string references resolved.</summary>
        public static string AndroidText(this IAttributeSet attrs, string name)
        {
            var value = attrs.Android(name);
            return value == null ? null : ResourceRegistry.ResolveReference(value, "string");
        }
    }

    internal sealed class XmlAttributeSet : IAttributeSet
    {
        private readonly List<XAttribute> _attributes;

        public XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public int AttributeCount => _attributes.Count;

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        /// <summary>The value of {namespace}name; a null namespace matches any namespace but android's.</summary>
        public string GetAttributeValue(string namespaceUri, string name)
        {
            foreach (var attribute in _attributes)
            {
                if (attribute.Name.LocalName != name)
                {
                    continue;
                }

                var ns = attribute.Name.NamespaceName;
                if (namespaceUri == null ? ns != ResourceRegistry.AndroidNamespace : ns == namespaceUri)
                {
                    return attribute.Value;
                }
            }

            return null;
        }
    }

    internal static class LayoutXml
    {
        private static readonly Dictionary<string, Type> _registered = new Dictionary<string, Type>(StringComparer.Ordinal);
        private static readonly Dictionary<string, Type> _resolved = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static View Inflate(LayoutInflater inflater, XElement element, ViewGroup root, bool attachToRoot)
        {
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    // Android throws InflateException here with this same message; this stub
                    // throws InvalidOperationException instead.
                    throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }

                InflateChildren(inflater, element, root);
                return root;
            }

            var attrs = new XmlAttributeSet(element);
            var view = CreateView(inflater, element, attrs);
            // With a null root, Android leaves the view's LayoutParams unset; this stub gives it
            // MarginLayoutParams read from the element's own attributes.
            var layoutParams = root?.GenerateLayoutParams(attrs) ?? new ViewGroup.MarginLayoutParams(inflater.Context, attrs);
            InflateChildren(inflater, element, view as ViewGroup);
            if (root != null && attachToRoot)
            {
                root.AddView(view, layoutParams);
                return root;
            }

            view.LayoutParameters = layoutParams;
            return view;
        }

        public static void InflateMenu(Context context, XElement menuElement, MenuBuilder menu)
        {
            foreach (var element in menuElement.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "group":
                        // Attributes on the group element itself, such as checkableBehavior,
                        // visible or enabled, are ignored here, whereas Android's MenuInflater
                        // applies them to the group's items.
                        InflateMenu(context, element, menu);
                        break;
                    case "item":
                        var attrs = new XmlAttributeSet(element);
                        // Android sets the title and the condensed title separately; here
                        // titleCondensed serves as the title when android:title is missing.
                        var item = menu.AddItem(ResourceRegistry.GetReferenceId(attrs.Android("id")), attrs.AndroidText("title") ?? attrs.AndroidText("titleCondensed"));
                        item.Visible = attrs.AndroidBool("visible") ?? true;
                        item.Enabled = attrs.AndroidBool("enabled") ?? true;
                        item.Checkable = attrs.AndroidBool("checkable") ?? false;
                        item.CheckedField = attrs.AndroidBool("checked") ?? false;
                        var icon = ResourceRegistry.GetReferenceId(attrs.Android("icon"));
                        if (icon != 0)
                        {
                            item.SetIcon(icon);
                        }

                        var actionViewClass = attrs.App("actionViewClass");
                        if (actionViewClass != null)
                        {
                            var type = ResolveViewType(actionViewClass) ?? typeof(View);
                            // Android's MenuInflater builds an action view with the one-argument
                            // (Context) constructor; Construct prefers a (Context, IAttributeSet)
                            // constructor and calls it with null attributes.
                            item.SetActionView(Construct(type, context, null));
                        }

                        var subMenu = element.Element(element.Name.Namespace + "menu") ?? element.Elements().FirstOrDefault(e => e.Name.LocalName == "menu");
                        if (subMenu != null)
                        {
                            InflateMenu(context, subMenu, item.AddSubMenu());
                        }

                        break;
                }
            }
        }

        private static void InflateChildren(LayoutInflater inflater, XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName;
                // Android acts on these: requestFocus makes the enclosing view request focus, and
                // tag sets a keyed tag on it. This stub skips both.
                if (name == "requestFocus" || name == "tag")
                {
                    continue;
                }

                if (parent == null)
                {
                    // Android fails when an element that is not a ViewGroup has child views; this
                    // stub drops those children with a warning.
                    HostUi.Warn($"<{name}> inside <{element.Name.LocalName}>, which is no ViewGroup: ignored");
                    continue;
                }

                var attrs = new XmlAttributeSet(child);
                if (name == "include")
                {
                    Include(inflater, attrs, parent);
                    continue;
                }

                if (name == "fragment" || (name.EndsWith("FragmentContainerView", StringComparison.Ordinal) && attrs.Android("name") != null))
                {
                    var fragmentView = CreateFragment(inflater, attrs, parent);
                    parent.AddView(fragmentView, parent.GenerateLayoutParams(attrs));
                    continue;
                }

                var view = CreateView(inflater, child, attrs);
                var layoutParams = parent.GenerateLayoutParams(attrs);
                InflateChildren(inflater, child, view as ViewGroup);
                parent.AddView(view, layoutParams);
            }
        }

        private static void Include(LayoutInflater inflater, XmlAttributeSet attrs, ViewGroup parent)
        {
            var layout = ResourceRegistry.GetReferenceId(attrs.GetAttributeValue(null, "layout"));
            var path = ResourceRegistry.GetXmlFile("Layout", "layout", layout);
            var root = XDocument.Load(path).Root;
            if (root.Name.LocalName == "merge")
            {
                InflateChildren(inflater, root, parent);
                return;
            }

            // Android gives an included view with no size of its own layout params that the parent
            // builds from the included root, and applies the include's android:visibility. Here
            // the view keeps the MarginLayoutParams set by Inflate, and visibility is not applied.
            var view = Inflate(inflater, root, null, false);
            var id = attrs.Android("id");
            if (id != null)
            {
                view.Id = ResourceRegistry.GetReferenceId(id);
            }

            if (attrs.Android("layout_width") != null && attrs.Android("layout_height") != null)
            {
                view.LayoutParameters = parent.GenerateLayoutParams(attrs);
            }

            parent.AddView(view);
        }

        private static View CreateFragment(LayoutInflater inflater, XmlAttributeSet attrs, ViewGroup parent)
        {
            var name = attrs.Android("name") ?? attrs.GetAttributeValue(null, "class");
            var type = ResolveType(name, typeof(AndroidX.Fragment.App.Fragment))
                ?? throw new InvalidOperationException($"Fragment class {name} not found");
            var manager = inflater.FragmentManager
                ?? throw new InvalidOperationException($"<fragment {name}> inflated with a context that has no fragment manager");
            var fragment = (AndroidX.Fragment.App.Fragment)Activator.CreateInstance(type);
            var id = ResourceRegistry.GetReferenceId(attrs.Android("id"));
            return manager.AddFromLayout(fragment, id, attrs.Android("tag"), parent);
        }

        private static View CreateView(LayoutInflater inflater, XElement element, XmlAttributeSet attrs)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var type = ResolveViewType(name);
            if (type == null)
            {
                HostUi.Warn($"Unknown view class {name}: built as a {(element.HasElements ? "FrameLayout" : "View")}");
                // Android throws InflateException for a class it cannot find rather than building
                // a substitute.
                type = element.HasElements ? typeof(Android.Widget.FrameLayout) : typeof(View);
            }

            return Construct(type, inflater.Context, attrs);
        }

        internal static View Construct(Type type, Context context, IAttributeSet attrs)
        {
            try
            {
                var withAttrs = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
                if (withAttrs != null)
                {
                    return (View)withAttrs.Invoke(new object[] { context, attrs });
                }

                // Android inflation needs the (Context, AttributeSet) constructor and fails
                // without it; this stub falls back to a (Context) constructor.
                return (View)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { context }, null);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                // Android wraps a constructor failure in InflateException; here the constructor's
                // own exception is rethrown with its original stack.
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }

        internal static Type ResolveViewType(string name)
        {
            var type = ResolveType(name, typeof(View));
            if (type == null && name != null)
            {
                var simple = name.Substring(name.LastIndexOf('.') + 1);
                foreach (var prefix in new[] { "AppCompat", "Material" })
                {
                    if (simple.StartsWith(prefix, StringComparison.Ordinal))
                    {
                        type = ResolveType(simple.Substring(prefix.Length), typeof(View));
                        break;
                    }
                }
            }

            return type;
        }

        private static Type ResolveType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            lock (_resolved)
            {
                if (_resolved.TryGetValue(name, out var cached))
                {
                    return cached;
                }

                if (_registered.Count == 0)
                {
                    foreach (var standIn in typeof(LayoutXml).Assembly.GetTypes())
                    {
                        var register = standIn.GetCustomAttribute<RegisterAttribute>(false);
                        if (register != null)
                        {
                            _registered[register.Name.Replace('/', '.').Replace('$', '.')] = standIn;
                        }
                    }
                }

                Type type = null;
                var candidates = name.Contains('.') ? new[] { name } : new[] { "android.widget." + name, "android.view." + name, "android.webkit." + name };
                foreach (var candidate in candidates)
                {
                    if (_registered.TryGetValue(candidate, out type))
                    {
                        break;
                    }
                }

                if (type == null && name.Contains('.'))
                {
                    type = AppDomain.CurrentDomain.GetAssemblies()
                        .Where(a => !a.IsDynamic)
                        .SelectMany(SafeTypes)
                        .FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) && baseType.IsAssignableFrom(t));
                }

                if (type != null && !baseType.IsAssignableFrom(type))
                {
                    type = null;
                }

                _resolved[name] = type;
                return type;
            }
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(t => t != null);
            }
        }
    }
}
