/*
 * The reader opens the package as a zip archive and locates the root info.xml entry. It parses
 * that entry into an XDocument and maps the root element's attributes, plus a flattened language
 * list, into a FirmwarePackageInfo. Bad zip data, a missing entry, a missing root element and
 * malformed XML all surface as InvalidDataException. Callers can therefore catch one type for
 * package-format problems, while errors such as a missing file pass through unchanged. Missing
 * attributes become null on the package info but empty strings on each language entry.
 */
using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;

namespace QuavaVia
{
    /// <summary>
    /// Reads firmware package metadata from <c>info.xml</c> in a .jfp (zip) file,
    /// entirely in memory. Stateless and safe to reuse.
    /// </summary>
    public class FirmwarePackageReader : IFirmwarePackageReader
    {
        private const string InfoXmlEntryName = "info.xml";

        public FirmwarePackageInfo Read(string firmwareFilePath)
        {
            using ZipArchive archive = OpenArchive(firmwareFilePath);

            // Matching on FullName means only a root-level entry counts, so sub/info.xml is
            // ignored. The comparison is case-insensitive, so INFO.XML matches, and the first such
            // entry is used.
            ZipArchiveEntry entry = FindInfoXmlEntry(archive)
                ?? throw new InvalidDataException($"'{InfoXmlEntryName}' was not found at the root of the firmware package.");

            using Stream stream = entry.Open();
            XDocument document = LoadXml(stream);

            XElement root = document.Root
                ?? throw new InvalidDataException($"'{InfoXmlEntryName}' has no root element.");

            // The explicit string? cast of an XAttribute yields null when the attribute is absent,
            // so these fields are not validated here.
            return new FirmwarePackageInfo(
                ProductName: (string?)root.Attribute("productName"),
                Version: (string?)root.Attribute("version"),
                ReleaseDate: (string?)root.Attribute("releaseDate"),
                Languages: ParseLanguages(root));
        }

        private static ZipArchive OpenArchive(string path)
        {
            try
            {
                return ZipFile.OpenRead(path);
            }
            catch (InvalidDataException exception)
            {
                // Rewrapping keeps the exception type but gives a message that does not depend on
                // the zip library's wording; the original stays as InnerException.
                throw new InvalidDataException("The file is not a valid zip archive.", exception);
            }
        }

        private static ZipArchiveEntry? FindInfoXmlEntry(ZipArchive archive) =>
            archive.Entries.FirstOrDefault(e => string.Equals(e.FullName, InfoXmlEntryName, StringComparison.OrdinalIgnoreCase));

        private static XDocument LoadXml(Stream stream)
        {
            try
            {
                return XDocument.Load(stream);
            }
            catch (XmlException exception)
            {
                throw new InvalidDataException($"'{InfoXmlEntryName}' is not well-formed XML: {exception.Message}", exception);
            }
        }

        /// <summary>
        /// Flattens the doubly-nested regions/region/languages structure into one entry per language.
        /// </summary>
        private static List<FirmwareLanguage> ParseLanguages(XElement root)
        {
            var languages = new List<FirmwareLanguage>();

            // Every regions element is visited, not just the first. For example, one regions
            // element with two region children of two languages each yields four entries, each
            // repeating its own target, type, region id and region name.
            foreach (var regionsElement in root.Elements("regions"))
            {
                string target = AttributeOrEmpty(regionsElement, "target");
                string type = AttributeOrEmpty(regionsElement, "type");

                foreach (var regionElement in regionsElement.Elements("region"))
                {
                    string regionId = AttributeOrEmpty(regionElement, "id");
                    string regionName = AttributeOrEmpty(regionElement, "name");
                    var languagesElement = regionElement.Element("languages");

                    // A region with no languages element contributes nothing instead of failing.
                    foreach (var languageElement in languagesElement?.Elements("language") ?? [])
                    {
                        languages.Add(new FirmwareLanguage(
                            Target: target,
                            Type: type,
                            RegionId: regionId,
                            RegionName: regionName,
                            LanguageId: AttributeOrEmpty(languageElement, "id"),
                            LanguageName: languageElement.Value.Trim()));
                    }
                }
            }

            return languages;
        }

        private static string AttributeOrEmpty(XElement element, string name) => (string?)element.Attribute(name) ?? string.Empty;
    }
}
