// Stand-in host: plays Android for the app. It starts App and MainActivity as Android would, runs the UI
// thread, answers the user's input and describes the current screen (nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Navigation;
using AlnoNo.Droid;
using AlnoNo.Droid.Activities;

namespace AndroidHost
{
    public class Host
    {
        public const string Help =
            "tap <id|text>            tap a view of the screen or of the open dialog\n" +
            "long <id|text>           long-press a view\n" +
            "pull <id>                pull a list down to refresh it\n" +
            "item <n> [id|text]       tap list item n (from 1), or a view inside it\n" +
            "type <id> <text>         type text into a field\n" +
            "enter <id|title>         press the keyboard's action key in a field (submits a search)\n" +
            "value <id> <number>      turn a number picker to a value\n" +
            "date <id> <yyyy-mm-dd>   set a date picker\n" +
            "menu <title>             pick an options menu item\n" +
            "drawer <title>           pick a drawer item\n" +
            "popup <title>            pick an item of the open popup menu\n" +
            "action <title>           pick an item of the action mode\n" +
            "choose <n>               choose item n of the open list dialog\n" +
            "drag <n> <m>             drag list item n to position m (a list in its move mode)\n" +
            "back | up                the back button | the toolbar's up button\n" +
            "open <file>              open a file with the app, as another app hands it over\n" +
            "screen | help | quit";

        private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300);

        private readonly Dictionary<int, string> _idNames = typeof(Resource.Id)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.IsLiteral)
            .GroupBy(f => (int)f.GetValue(null))
            .ToDictionary(g => g.Key, g => g.First().Name);

        public bool IsFinished => HostRuntime.IsFinished;

        public Activity Activity => HostRuntime.CurrentActivity;

        /// <summary>
        /// Starts the app as Android does: the application, then the launcher activity.
        /// </summary>
        public string Start()
        {
            // Android creates the app's files folder before the app starts: here the Personal folder under $HOME.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            HostRuntime.Initialize(typeof(Resource), FindResources());
            var application = HostRuntime.CreateApplication(typeof(App));
            // Android picks the launcher activity from the manifest's MAIN and LAUNCHER intent
            // filter, but here MainActivity is started by name, so a change of launcher activity
            // in the manifest is not followed.
            HostRuntime.StartActivity(new Intent(application, typeof(MainActivity)));
            return Screen();
        }

        public string Execute(string line)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var command = words.Length > 0 ? words[0] : "screen";
            var argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            string error;
            try
            {
                error = Run(command, argument);
            }
            catch (Exception exception)
            {
                error = exception.GetBaseException().Message;
            }

            return (error != null ? "! " + error + "\n" : string.Empty) + Screen();
        }

        private string Run(string command, string argument)
        {
            switch (command)
            {
                case "help":
                    return Help;
                case "screen":
                    return null;
                case "tap":
                    // A check box or marker toggle toggles even where no click listener answers.
                    return Find(Root(), argument) is { } view && (view.SimulateTap() || view is CompoundButton || view is Valrotro.Mobile.Android.Widgets.MarkerButton) ? null : "nothing to tap: " + argument;
                case "long":
                    return Find(Root(), argument)?.SimulateLongPress() == true ? null : "nothing to press: " + argument;
                case "pull":
                    return WithView<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(argument, (layout, _) => layout.SimulatePullToRefresh());
                case "item":
                    return TapItem(argument);
                case "type":
                    // The whole text is set in one assignment, so text-change listeners see a
                    // single change, whereas a user typing on Android causes one change per
                    // character.
                    return WithView<EditText>(argument, (field, text) => field.Text = text);
                case "enter":
                    // The action is always Search, whatever action the field's IME options
                    // declare, whereas on Android the keyboard's action key sends the field's own
                    // action.
                    return WithView<TextView>(argument, (field, _) => field.SimulateEditorAction(Android.Views.InputMethods.ImeAction.Search));
                case "value":
                    return WithView<NumberPicker>(argument, (picker, text) => picker.SimulateValueChange(int.Parse(text)));
                case "date":
                    return WithView<DatePicker>(argument, (picker, text) => picker.DateTime = DateTime.Parse(text));
                case "menu":
                    return Pick(Items(HostRuntime.GetOptionsMenu()), argument, item => HostRuntime.SelectOptionsItem(item));
                case "drawer":
                    var navigation = All(Activity.Window.DecorView).OfType<NavigationView>().FirstOrDefault();
                    return navigation == null ? "no drawer" : Pick(Items(navigation.Menu), argument, item => navigation.SimulateItemSelected(item));
                case "popup":
                    return HostUi.Popup == null ? "no popup menu" : Pick(HostUi.Popup.Items, argument, item => HostUi.Popup.Pick(item));
                case "action":
                    return HostUi.ActionMode == null ? "no action mode" : Pick(Items(HostUi.ActionMode.Menu), argument, item => HostUi.ActionMode.SimulateItemClick(item));
                case "drag":
                    return Drag(argument);
                case "choose":
                    (HostUi.TopDialog as AlertDialog)?.ChooseItem(int.Parse(argument) - 1);
                    break;
                case "back":
                    HostRuntime.PressBack();
                    break;
                case "up":
                    HostRuntime.PressUp();
                    break;
                case "open":
                    var file = Path.GetFullPath(argument);
                    // The intent carries a file: URI of the local path and grants no URI
                    // permission, whereas apps on Android commonly hand files over as content:
                    // URIs with a read grant.
                    var intent = new Intent(HostRuntime.Application, typeof(ImportActivity)).SetAction(Intent.ActionView).SetData(Android.Net.Uri.FromFile(new Java.IO.File(file)));
                    HostRuntime.StartActivity(intent);
                    break;
                default:
                    return "unknown command, type help";
            }

            return null;
        }

        /// <summary>
        /// Runs the UI thread until the app is idle, then describes what the user sees.
        /// </summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            try
            {
                HostRuntime.Pump(Quiet);
            }
            catch (Exception exception)
            {
                screen.AppendLine("! the app failed: " + exception.GetBaseException().Message);
            }

            if (Activity == null)
            {
                return "(the app is closed)";
            }

            var actionBar = (Activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar;
            screen.AppendLine($"== {Activity.GetType().Name}: {actionBar?.Title ?? Activity.Title}");
            Describe(Activity.Window.DecorView, screen, 1);

            var menu = Items(HostRuntime.GetOptionsMenu()).Select(Title).ToList();
            if (menu.Count > 0)
            {
                screen.AppendLine("menu: " + string.Join(" | ", menu));
            }

            foreach (var item in Items(HostRuntime.GetOptionsMenu()).Where(i => i.IsActionViewExpanded))
            {
                screen.AppendLine($"{Title(item)}: \"{All(item.ActionView).OfType<TextView>().FirstOrDefault()?.Text}\"");
            }

            if (HostUi.ActionMode != null)
            {
                screen.AppendLine($"action mode {HostUi.ActionMode.Title}: {string.Join(" | ", Items(HostUi.ActionMode.Menu).Select(Title))}");
            }

            if (HostUi.Popup != null)
            {
                screen.AppendLine("popup: " + string.Join(" | ", HostUi.Popup.Items.Select(Title)));
            }

            var dialog = HostUi.TopDialog;
            if (dialog != null)
            {
                screen.AppendLine($"-- dialog: {dialog.Title}");
                if (dialog is AlertDialog alert)
                {
                    alert.Items.Select((text, i) => $"  {i + 1}. {text}").ToList().ForEach(l => screen.AppendLine(l));
                }
                Describe(dialog.Window.DecorView, screen, 1);
            }

            foreach (var toast in HostUi.TakeNewToasts())
            {
                screen.AppendLine("toast: " + toast.Text.Trim());
            }

            foreach (var chooser in HostUi.TakeNewIntents().Where(i => i.Action == Intent.ActionChooser))
            {
                var send = (Intent)chooser.GetParcelableExtra(Intent.ExtraIntent);
                var files = send.GetParcelableArrayListExtra(Intent.ExtraStream) ?? new[] { (Android.OS.IParcelable)send.GetParcelableExtra(Intent.ExtraStream) };
                screen.AppendLine($"share: {chooser.GetStringExtra(Intent.ExtraTitle)} ({send.Type}): {string.Join(", ", files)}");
            }

            return screen.ToString().TrimEnd();
        }

        private void Describe(View view, StringBuilder screen, int depth)
        {
            if (!view.IsShown)
            {
                return;
            }

            if (view is NavigationView navigation && All(Activity.Window.DecorView).OfType<DrawerLayout>().Any(d => !d.IsDrawerOpen(AndroidX.Core.View.GravityCompat.Start)))
            {
                return;
            }

            var line = Line(view);
            if (line != null)
            {
                screen.Append(new string(' ', 2 * depth)).AppendLine(line);
            }

            if (view is RecyclerView list)
            {
                for (var i = 0; i < list.ChildCount; i++)
                {
                    var texts = All(list.GetChildAt(i)).Where(v => v.IsShown).Select(Line).Where(l => l != null);
                    screen.Append(new string(' ', 2 * depth + 2)).AppendLine($"#{i + 1}: {string.Join("  ", texts)}");
                }
                return;
            }

            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    Describe(group.GetChildAt(i), screen, line == null ? depth : depth + 1);
                }
            }

            if (view is NavigationView drawer)
            {
                screen.Append(new string(' ', 2 * depth + 2)).AppendLine("drawer: " + string.Join(" | ", Items(drawer.Menu).Select(Title)));
            }
        }

        private string Line(View view)
        {
            _idNames.TryGetValue(view.Id, out var id);
            var state = string.Empty;
            if (view is CompoundButton button)
            {
                state += button.Checked ? " [x]" : " [ ]";
            }
            if (!view.Enabled)
            {
                state += " (disabled)";
            }
            if (view is Google.Android.Material.TextField.TextInputLayout { Error: { Length: > 0 } error })
            {
                state += $" error: \"{error}\"";
            }

            var text = (view as TextView)?.Text ?? (view as Android.Webkit.WebView)?.Url;
            if (string.IsNullOrEmpty(text) && view is EditText edit)
            {
                text = edit.Hint;
            }

            if (id == null && string.IsNullOrEmpty(text))
            {
                return null;
            }

            return $"[{id ?? view.GetType().Name}]" + (string.IsNullOrEmpty(text) ? string.Empty : $" \"{text}\"") + state;
        }

        private View Root()
        {
            return HostUi.TopDialog?.Window.DecorView ?? Activity.Window.DecorView;
        }

        private View Find(View root, string target)
        {
            // An expanded action view (e.g. a search field) stands in the toolbar: it answers to its menu item's title.
            var actionView = Items(HostRuntime.GetOptionsMenu()).FirstOrDefault(i => i.IsActionViewExpanded && string.Equals(Title(i), target, StringComparison.OrdinalIgnoreCase))?.ActionView;
            if (actionView != null)
            {
                return All(actionView).OfType<EditText>().FirstOrDefault() ?? actionView;
            }

            var views = All(root).Where(v => v.IsShown).ToList();
            return views.FirstOrDefault(v => _idNames.TryGetValue(v.Id, out var id) && id == target)
                ?? views.LastOrDefault(v => string.Equals((v as TextView)?.Text?.Trim(), target, StringComparison.OrdinalIgnoreCase));
        }

        private string TapItem(string argument)
        {
            var words = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var list = All(Root()).OfType<RecyclerView>().FirstOrDefault(r => r.IsShown && r.ChildCount > 0);
            var item = list?.GetChildAt(int.Parse(words[0]) - 1);
            if (item == null)
            {
                return "no list item " + argument;
            }

            var target = words.Length > 1 ? Find(item, words[1]) : item;
            return target != null && (target.SimulateTap() || target is Valrotro.Mobile.Android.Widgets.MarkerButton) ? null : "nothing to tap: " + argument;
        }

        private string Drag(string argument)
        {
            var positions = argument.Split(' ').Select(int.Parse).ToArray();
            var list = All(Root()).OfType<RecyclerView>().FirstOrDefault(r => r.IsShown && r.ChildCount > 0);
            var helper = list == null ? null : Enumerable.Range(0, list.ItemDecorationCount).Select(list.GetItemDecorationAt).OfType<ItemTouchHelper>().FirstOrDefault();
            if (helper == null)
            {
                return "no list to drag in";
            }

            helper.SimulateMove(positions[0] - 1, positions[1] - 1);
            return null;
        }

        private string WithView<TView>(string argument, Action<TView, string> action) where TView : View
        {
            var words = argument.Split(' ', 2);
            if (!(Find(Root(), words[0]) is TView view))
            {
                return $"no {typeof(TView).Name} {words[0]}";
            }

            action(view, words.Length > 1 ? words[1] : string.Empty);
            return null;
        }

        private static string Pick(IEnumerable<IMenuItem> items, string title, Func<IMenuItem, bool> pick)
        {
            var item = items.FirstOrDefault(i => string.Equals(Title(i), title, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                return "no menu item " + title;
            }

            pick(item);
            return null;
        }

        private static IEnumerable<IMenuItem> Items(IMenu menu)
        {
            return menu == null
                ? Enumerable.Empty<IMenuItem>()
                : Enumerable.Range(0, menu.Size()).Select(menu.GetItem).Where(i => i.IsVisible);
        }

        private static string Title(IMenuItem item) => item.TitleFormatted?.ToString();

        private static IEnumerable<View> All(View view)
        {
            yield return view;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in All(group.GetChildAt(i)))
                    {
                        yield return child;
                    }
                }
            }
        }

        private static string FindResources()
        {
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                var resources = Path.Combine(folder.FullName, "002_PriteRio", "src", "AlnoNo.Droid", "Resources");
                if (Directory.Exists(resources))
                {
                    return resources;
                }
            }

            throw new DirectoryNotFoundException("002_PriteRio/src/AlnoNo.Droid/Resources");
        }
    }
}
