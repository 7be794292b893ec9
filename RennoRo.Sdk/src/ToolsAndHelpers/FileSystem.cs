/*
 * Wraps file and directory operations behind IFileSystem, resolving relative paths against the
 * executing assembly's folder.
 */
using System.IO;
using System.Reflection;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    internal class FileSystem : IFileSystem
    {
        public string GetPathRelativeToAssembly(string path)
        {
            // Rooted paths ignore the assembly location and are only normalized.
            if (Path.IsPathRooted(path))
            {
                return Path.GetFullPath(path);
            }

            var baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.GetFullPath(Path.Combine(baseDirectory, path));
        }

        public void AppendAllText(string path, string contents)
        {
            File.AppendAllText(path, contents);
        }

        public void DeleteIfExists(string path)
        {
            // A missing file is skipped without error.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void CreateDirectory(string logPath)
        {
            // Takes a file path and creates its parent folder. A bare file name has no directory
            // part, so nothing is created.
            string directoryPath = Path.GetDirectoryName(logPath);
            if (!string.IsNullOrEmpty(directoryPath) && !Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }
    }
}
