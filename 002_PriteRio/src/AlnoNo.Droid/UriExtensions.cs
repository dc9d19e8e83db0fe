/*
 * Uri helpers: the last path segment serves as a file name, and the whole Uri string serves as the
 * path.
 */
using System;

using Android.Net;

namespace AlnoNo.Droid
{
    public static class UriExtensions
    {
        public static string GetFilename(this Android.Net.Uri uri)
        {
            return uri.LastPathSegment;
        }

        public static string GetFullPath(this Android.Net.Uri uri)
        {
            return uri.ToString();
        }
    }
}
