/*
 * Holds one container entry's metadata: type tag, id, output-relative path, data offset, byte size
 * and SHA-512 hex.
 */
namespace WebInstaller.Common
{
    internal class Resource
    {
        internal string ResourceTypeMask { get; set; }
        internal virtual string Id { get; set; }
        internal string RelativePath { get; set; }
        internal ulong Offset { get; set; }
        internal uint Size { get; set; }
        internal string SHA512 { get; set; }
    }
}
