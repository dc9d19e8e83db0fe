using System.IO;

namespace AlnoNo.Services
{
    /// <summary>
    /// Files packed into the app, found by folder and file name.
    /// </summary>
    public interface IEmbeddedResourceProvider
    {
        /// <summary>
        /// Opens a file shipped inside the app.
        /// </summary>
        Stream GetStream(string folder, string name);
    }
}
