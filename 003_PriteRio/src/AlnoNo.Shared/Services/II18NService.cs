using System;

namespace AlnoNo.Services
{
    /// <summary>
    /// Gives the texts of the app in the user's language.
    /// </summary>
    public interface II18NService
    {
        string Get(string key);

        /// <summary>
        /// Like Get, then fills the placeholders of the text with args.
        /// </summary>
        string GetFormat(string key, params object[] args);

        /// <summary>
        /// Creates an exception whose message is the formatted text of <paramref name="key"/>.
        /// </summary>
        Exception CreateException(string key, params object[] args);
    }
}
