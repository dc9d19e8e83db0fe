/*
 * Creates directories and deletes or copies files by name; only directory creation reports a bool
 * result.
 */
namespace AlnoNo.Services
{
    public interface IFileSystemService
    {
        bool CreateDirectory(string directory);

        void DeleteFile(string fileName);

        void CopyFile(string source, string target);
    }
}
