/*
 * Cleans user-typed names and picks file names that do not collide with a given list, appending a
 * space and a number when needed. GetUniqueFileName recurses once into incrementing mode when the
 * exact name is already taken.
 */
namespace AlnoNo.Core.Components
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;

	public class NameManager
	{
		public static char[] ForbiddenChars = "<>/\\|:\"*?\t\r\n".ToCharArray();

		private const string SequenceSeparator = " ";

		private const string DefaultFileExtension = ".arp";

		private static Regex MultipleWhitespacesRegex = new Regex("[ ]{2,}", RegexOptions.Compiled);

		public string GetName(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
				return string.Empty;

			name = name.Trim();
			name = Path.GetFileNameWithoutExtension(name);
			// Removing forbidden characters can leave adjacent spaces, so these are collapsed
			// afterwards and A  *B becomes A B.
			name = String.Join("", name.Split(ForbiddenChars));
			name = MultipleWhitespacesRegex.Replace(name, SequenceSeparator);
			return name;
		}

		public string GetUniqueFileName(string originalFileName, IEnumerable<string> fileNames, bool incrementSequence)
		{
			if (string.IsNullOrEmpty(originalFileName))
				return string.Empty;

			string originalName = Path.GetFileNameWithoutExtension(originalFileName);
			string extension = Path.GetExtension(originalFileName);

			if (string.IsNullOrEmpty(extension))
			{
				originalFileName = originalName + DefaultFileExtension;
				extension = DefaultFileExtension;
			}

			// The comparison ignores case, and a missing extension has already been replaced with
			// .arp at this point.
			if (!incrementSequence && !fileNames.Any(f => f.Equals(originalFileName, StringComparison.OrdinalIgnoreCase)))
				return originalFileName;

			int sequenceNumber, position;
			bool isSequencedAlready = TryParseSequenceNumber(originalName, out sequenceNumber, out position);

			// An existing trailing number is stripped and used as the floor only in incrementing
			// mode, so Plan 2 searches from 2 under the base name Plan.
			if (isSequencedAlready && incrementSequence)
				originalName = originalName.Substring(0, position);
			else
				sequenceNumber = 0;

			int nextSequenceNumber = sequenceNumber;

			foreach (string fileName in fileNames.Select(Path.GetFileNameWithoutExtension))
			{
				// Prefix matching also counts unrelated names such as Planning 2 when the base is
				// Plan.
				if (fileName.StartsWith(originalName, StringComparison.OrdinalIgnoreCase))
				{
					int currentSequenceNumber;
					if (fileName.Length == originalName.Length && !incrementSequence)
					{
						return GetUniqueFileName(originalName + extension, fileNames, true);
					}

					if (TryParseSequenceNumber(fileName, out currentSequenceNumber))
						nextSequenceNumber = Math.Max(nextSequenceNumber, currentSequenceNumber);
				}
			}

			// Example: with Plan, Plan 1 and Plan 3 taken, a request for Plan.arp recurses at the
			// exact match and then returns Plan 4.arp.
			string fileNameResult = (isSequencedAlready && incrementSequence) || incrementSequence || nextSequenceNumber > 0
				? AddSequenceNumber(originalName, nextSequenceNumber + 1)
				: originalName;

			return fileNameResult + extension;
		}

		private string AddSequenceNumber(string name, int sequenceNumber)
		{
			return name + SequenceSeparator + sequenceNumber;
		}

		private bool TryParseSequenceNumber(string name, out int number)
		{
			return TryParseSequenceNumber(name, out number, out int _);
		}

		private bool TryParseSequenceNumber(string name, out int number, out int position)
		{
			// Position and number come from the last space; a name with no space, or with a tail
			// that is not an integer, reports false.
			position = name.LastIndexOf(SequenceSeparator, StringComparison.OrdinalIgnoreCase);
			if (position < 0)
			{
				number = 0;
				return false;
			}

			string numStr = name.Substring(position + SequenceSeparator.Length);
			if (!int.TryParse(numStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				return false;

			return true;
		}
	}
}
