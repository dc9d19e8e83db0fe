/*
 * Shows the results of an external project import; when the view disappears, the source files of
 * imports marked Failed are deleted.
 */
using AlnoNo.Services;
using static AlnoNo.Components.ProjectManager;
using AlnoNo.Bindings;
using System.Collections.Generic;
using System.Linq;

namespace AlnoNo.ViewModels.External
{
	public class ExternalImportResultViewModel : ViewModelBase
	{
		private readonly IFileSystemService _fileSystemService;

		public ObservableRangeCollection<ProjectImportResult> ImportResults { get; } = new ObservableRangeCollection<ProjectImportResult>();

		public ExternalImportResultViewModel(IFileSystemService fileSystemService)
		{
			_fileSystemService = fileSystemService;
		}

		public void Update(List<ProjectImportResult> results)
		{
			// Replaces any earlier results instead of appending to them.
			ImportResults.Clear();
			ImportResults.AddRange(results);
		}

		public override void OnViewDisappearing()
		{
			// Runs on every disappearance, so the failed sources are deleted even if the view is
			// shown again later.
			DeleteAllFailedImports();
			base.OnViewDisappearing();
		}

		private void DeleteAllFailedImports()
		{
			// Each failed result's Source is passed to DeleteFile as the file name.
			foreach (var filename in ImportResults.Where(x => x.ErrorType == ProjectImportErrorType.Failed).Select(f => f.Source))
			{
				_fileSystemService.DeleteFile(filename);
			}
		}
	}
}
