/*
 * Formats string resources from a Context or an AndroidX Fragment with string.Format. With no
 * arguments the resource is returned unchanged, so any literal braces in it are not parsed.
 */
using Android.Content;
using Android.Content.Res;

using AndroidX.Fragment.App;

using Java.Util;

namespace AlnoNo.Droid
{
    public static class ContextExtensions
    {
        public static string GetFormat(this Android.Content.Context context, int resId, params object[] args)
        {
            var str = context.GetString(resId);

            if (args.Length == 0) return str;

            return string.Format(str, args);
        }

        public static string GetFormat(this Fragment context, int resId, params object[] args)
        {
            var str = context.GetString(resId);

            if (args.Length == 0) return str;

            return string.Format(str, args);
        }
    }
}
