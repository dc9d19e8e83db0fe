using AlnoNo.Services;
using Plugin.CurrentActivity;
using System;
using System.Linq;
using System.Reflection;

namespace AlnoNo.Droid.Services
{
    /// <summary>
    /// I18N service getting resources by key from the
    /// supplied resource container
    /// </summary>
    public class I18NService : II18NService
    {
        // Field containing labels by key
        private readonly System.Collections.Generic.Dictionary<string, FieldInfo> _constants;


        /// <summary>
        /// The table is built once by reflection over the Resource.String constants. Lookups ignore
        /// case, so one key resolves whatever its casing.
        /// </summary>
        public I18NService()
        {
            // Get all constant FieldInfos for Resource.String
            _constants = typeof(Resource.String)
                .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly) // Constants only
                .GroupBy(f => f.Name, StringComparer.OrdinalIgnoreCase) // aliases such as Ok and ok hold the same value
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase); // Case insensitive comparer
        }


        /// <summary>
        /// Get text by resource id
        /// </summary>
        /// <param name="key">resource id</param>
        /// <returns>resource text</returns>
        public string Get(string key)
        {
            // This is GetFormat with no arguments.
            return GetFormat(key);
        }


        /// <summary>
        /// Get text by resource id and format with arguments.
        /// </summary>
        /// <param name="key">resource id</param>
        /// <param name="args">arguments</param>
        /// <returns>resource text</returns>
        public string GetFormat(string key, params object[] args)
        {
            // Lookup in the table
            if (_constants.TryGetValue(key, out FieldInfo info))
            {
                // GetValue on the FieldInfo for the literals constant
                return CrossCurrentActivity.Current.Activity.GetFormat((int)info.GetValue(null), args);
            }

            // An unknown key yields an empty string instead of throwing, so a mistyped key shows
            // up as blank text.
            return string.Empty;
        }


        /// <summary>
        /// Create an exception with the text of a resource id as message.
        /// </summary>
        /// <param name="key">resource id</param>
        /// <param name="args">arguments</param>
        /// <returns>the exception</returns>
        public Exception CreateException(string key, params object[] args)
        {
            // The message is empty when the key is unknown.
            return new Exception(GetFormat(key, args));
        }
    }
}
