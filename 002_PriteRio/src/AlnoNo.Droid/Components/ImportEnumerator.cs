using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using AlnoNo.Components;
using AlnoNo.Core.Arp.Xml.Models;
using AUri = Android.Net.Uri;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// Goes through the files another app hands over and reads each one as an ARP project.
    /// The current model is null when a file cannot be read as one.
    /// </summary>
    public class ImportEnumerator
    {
        private readonly IList<AUri> _uris;
        private readonly Context _context;
        private readonly ProjectManager _projectManager;
        /// <summary>
        /// Starts before the first file, so the first MoveNext moves to index 0.
        /// </summary>
        private int _index = -1;

        public ImportEnumerator(IList<AUri> uris, Context context, ProjectManager projectManager)
        {
            _uris = uris ?? new List<AUri>();
            _context = context;
            _projectManager = projectManager;
        }

        public string CurrentName { get; private set; }

        public DranebexModel CurrentModel { get; private set; }

        public void Reset()
        {
            _index = -1;
            CurrentName = null;
            CurrentModel = null;
        }

        public bool MoveNext()
        {
            // Cleared first, so both are null once the end is reached.
            CurrentName = null;
            CurrentModel = null;
            // Once at the end, the first test skips the increment, so further calls keep returning
            // false without growing the index.
            if (_index >= _uris.Count || ++_index >= _uris.Count)
            {
                return false;
            }

            var uri = _uris[_index];
            // The name is set before reading, so it is still there when the file cannot be read.
            CurrentName = Path.GetFileNameWithoutExtension(uri.GetFilename());
            try
            {
                using (var reader = new StreamReader(_context.ContentResolver.OpenInputStream(uri)))
                {
                    CurrentModel = _projectManager.LoadFromReader(reader);
                }
            }
            catch (Exception)
            {
                // Not readable as an ARP project: the current model stays null.
            }

            return true;
        }
    }
}
