/*
 * Builds the list of licences with their texts. GetLicences supplies named entries, and
 * LoadLicences sorts them by name and fills any missing text through GetLicenceText.
 * GetLicenceText reads an embedded text resource from "Licences" named after the normalized
 * licence name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlnoNo.Components;
using AlnoNo.Components.About;
using AlnoNo.Core.Logging;

namespace AlnoNo.Services
{
    public abstract class LicenceServiceBase : ILicenceService
    {
        private readonly IEmbeddedResourceProvider _embeddedResourceProvider;
        private readonly ILogger _logger;

        protected LicenceServiceBase(IEmbeddedResourceProvider embeddedResourceProvider, ILogManager logManager)
        {
            _embeddedResourceProvider = embeddedResourceProvider;
            _logger = logManager.GetLog();
        }

        /// <summary>
        /// Subclasses can override this to add entries; an entry whose Text is already set keeps it
        /// in LoadLicences.
        /// </summary>
        protected virtual List<Licence> GetLicences()
        {
            return new List<Licence>
            {
                new Licence { Name = "GeoTimeZone" },
                new Licence { Name = "Newtonsoft Json.NET"},
                new Licence { Name = "SQLite-net"},
                new Licence { Name = "Bluetooth LE plugin for Xamarin"}
            };
        }

        /// <inheritdoc />
        public string GetLicenceText(Licence licence)
        {
            // A null licence throws before the try block, so it is the one failure that is not
            // turned into returned text.
            if (licence is null) throw new ArgumentNullException(nameof(licence));

            try
            {
                var name = NormalizeLicenceName(licence.Name);
                // For "SQLite-net" this opens "Licences" with "sqlitenet.txt"; every line loses
                // its leading whitespace and the lines are rejoined with "\n".
                using (var reader = new StreamReader(_embeddedResourceProvider.GetStream("Licences", name + ".txt")))
                    return string.Join("\n", reader.ReadToEnd().Split('\n').Select(line => line.TrimStart()));
            }
            catch (Exception exception)
            {
                // Any failure, such as a missing resource or a null Name, is logged, and its
                // message becomes the licence text instead of an exception.
                _logger.Error("Failed to get licence text: {0}", exception);
                return exception.Message;
            }
        }

        /// <inheritdoc />
        public IEnumerable<Licence> LoadLicences()
        {
            // As an iterator this runs only when enumerated, and each enumeration calls
            // GetLicences again, so the texts are read again for the fresh entries.
            foreach (var item in GetLicences().OrderBy(x => x.Name))
            {
                if (string.IsNullOrEmpty(item.Text))
                {
                    item.Text = GetLicenceText(item);
                }
                yield return item;
            }
        }

        private static string NormalizeLicenceName(string name)
        {
            // Example: "Newtonsoft Json.NET" becomes "newtonsoftjsonnet" after lowercasing and
            // removing spaces, dots and hyphens.
            name = name.ToLowerInvariant();
            name = name.Replace(" ", "");
            name = name.Replace(".", "");
            name = name.Replace("-", "");
            return name;
        }
    }
}
