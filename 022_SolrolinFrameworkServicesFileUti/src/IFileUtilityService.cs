/*
 * Declares path operations for backslash-separated paths, named under the service key in the
 * summary. Most names match public functions of PlatformAPI. PathAddExtension and
 * PathIsLFNFileSpec appear there under other names, and the backslash, extension and
 * invalid-character members have no counterpart there.
 */
namespace Solrolin.Framework.Services.FileUtilityService
{
	/// <summary>
	/// Path functions for '\'-separated paths ("Framework.Services.FileUtilityService").
	/// </summary>
	public interface IFileUtilityService
	{
		string PathEnsureBackslash(string path);
		string PathEnsureExtension(string path, string extension);
		string PathAppend(string path, string more);
		string PathCanonicalize(string path);
		string PathCommonPrefix(string path1, string path2);
		string PathFindFileName(string path);
		string PathFindNextComponent(string path);
		string PathFindOnPath(string path, string[] directories);
		string PathFindSuffixArray(string path, string[] suffixes);
		bool PathIsContentType(string filePath, string contentType);
		bool PathIsFileSpec(string path);
		bool PathIsLongFormatFileSpec(string path);
		bool PathIsNetworkPath(string path);
		bool PathIsRoot(string path);
		bool PathIsSameRoot(string path1, string path2);
		bool PathIsSystemFolder(string path);
		bool PathIsUNC(string path);
		bool PathIsUNCServer(string path);
		bool PathIsUNCServerShare(string path);
		bool PathMakeSystemFolder(string path);
		string PathQuoteSpaces(string path);
		string PathRelativePathTo(string path1, string path2);
		string PathStripPath(string path);
		bool PathUnmakeSystemFolder(string path);
		string PathUnquoteSpaces(string path);
		/// <summary>
		/// The PlatformAPI functions of these two names return the path unchanged. This contract
		/// alone does not oblige an implementation to do the same.
		/// </summary>
		string GetLongPathName(string path);
		string GetShortPathName(string path);
		char[] InvalidPathChars { get; }
		char[] InvalidFileNameChars { get; }
	}
}
