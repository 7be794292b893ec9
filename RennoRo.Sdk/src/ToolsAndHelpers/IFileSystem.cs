namespace RennoRo.Sdk.ToolsAndHelpers;

/// <summary>
///     SDK specific abstraction over System.IO.
///     This interface makes it possible to mock/fake file system access.
/// </summary>
internal interface IFileSystem
{
    /// <summary>
    ///     Get path transformed relative to executing assembly.
    /// </summary>
    /// <param name="path">Path to transform</param>
    /// <returns>Transformed path</returns>
    string GetPathRelativeToAssembly(string path);

    /// <summary>
    ///     Append <paramref name="content" /> to file <paramref name="path" />
    /// </summary>
    /// <param name="path">Path of file to append content to</param>
    /// <param name="content">Content to append</param>
    void AppendAllText(string path, string content);

    /// <summary>
    ///     Delete file <paramref name="path" /> in case it exists.
    /// </summary>
    /// <param name="path">Path of file</param>
    void DeleteIfExists(string path);

    /// <summary>
    ///     Create directory <paramref name="logPath" />
    /// </summary>
    /// <param name="logPath">Path of directory to create</param>
    void CreateDirectory(string logPath);
}
