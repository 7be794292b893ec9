/*
 * Contract for asynchronously loading latest-version JSON text from a path.
 */
namespace QuavaVia;

public interface ILatestVersionContentProvider
{
    public Task<string> GetLatestFileJsonContent(string latestFilePath);
}
