using System.Security.Cryptography;

namespace QuavaVia
{
    /// <summary>
    /// Tells whether a file is byte-identical to any file a previous firmware update already
    /// wrote to the local FirmwareUpdateInfo store, so a repeat run can reuse that record
    /// instead of appending a duplicate one.
    /// </summary>
    internal static class FirmwareUpdateInfoStore
    {
        /// <summary>
        /// Returns false when the store does not exist, nothing matches, or the store cannot be
        /// read.
        /// </summary>
        public static bool ContainsIdenticalFile(string storeDirectory, string filePath)
        {
            try
            {
                if (!Directory.Exists(storeDirectory))
                {
                    return false;
                }

                var length = new FileInfo(filePath).Length;
                byte[]? hash = null;

                foreach (var candidate in Directory.EnumerateFiles(storeDirectory, "*.xml"))
                {
                    // Comparing lengths first avoids hashing files that cannot be identical.
                    if (new FileInfo(candidate).Length != length)
                    {
                        continue;
                    }

                    // The input file is hashed at most once, and only when some candidate has the
                    // same length.
                    hash ??= ComputeHash(filePath);
                    if (hash.AsSpan().SequenceEqual(ComputeHash(candidate)))
                    {
                        return true;
                    }
                }
            }
            catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
            {
                // best-effort dedup: it's only a potential optimization, so an unreadable store directory just means "treat this as new firmware" rather than failing the update
                return false;
            }

            return false;
        }

        private static byte[] ComputeHash(string path)
        {
            using var stream = File.OpenRead(path);
            return SHA256.HashData(stream);
        }
    }
}
