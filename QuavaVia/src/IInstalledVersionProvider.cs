/*
 * Contract returning the installed version as a string.
 */
namespace QuavaVia;

public interface IInstalledVersionProvider
{
    string GetInstalledVersion();
}
