/*
 * Finds an embedded resource whose manifest name ends with ".folder.name", ignoring case, and
 * opens it. If several names share that ending, the first one listed wins.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AlnoNo.Services
{
    /// <summary>
    /// Opens the files embedded in this assembly by their folder and name.
    /// </summary>
    public class EmbeddedResourceProvider : IEmbeddedResourceProvider
    {
        private readonly II18NService _i18n;

        public EmbeddedResourceProvider(II18NService i18n)
        {
            _i18n = i18n;
        }

        public Stream GetStream(string folder, string name)
        {
            var assembly = typeof(EmbeddedResourceProvider).GetTypeInfo().Assembly;
            var resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith($".{folder}.{name}", StringComparison.OrdinalIgnoreCase));

            if (resourceName == null)
            {
                // A missing resource throws with a localized message naming the file. The caller
                // owns and disposes the returned stream.
                throw new FileNotFoundException(_i18n.GetFormat("message_failedtoloadresource", name));
            }

            return assembly.GetManifestResourceStream(resourceName);
        }
    }
}
