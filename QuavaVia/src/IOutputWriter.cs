/*
 * Sink for CLI output: info, warning and error text, optionally named tables, and a flush that
 * takes an exit code (0 by default).
 */
namespace QuavaVia;

public interface IOutputWriter
{
    void WriteInformation(string text);
    void WriteWarning(string text);
    void WriteError(string text);
    void WriteData(string[] columns, IEnumerable<TableRow> rows);
    void WriteData(string name, string[] columns, IEnumerable<TableRow> rows);
    void Flush(int exitCode = 0);
}
