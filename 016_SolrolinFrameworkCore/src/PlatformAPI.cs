using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Solrolin.Framework.Core
{
	/// <summary>
	/// The path functions of the platform (the shell's Path* functions), written in managed code.
	/// They read '\' and '/' alike; a path that holds '/' on a platform that separates with '/'
	/// keeps '/' in the results, every other path gets '\'.
	/// </summary>
	public static class PlatformAPI
	{
		private const char c_separator = '\\';

		private static string Normalize(string path)
		{
			return path == null ? null : path.Replace('/', c_separator);
		}

		/// <summary>
		/// The separator the results of a path get (see the class comment).
		/// </summary>
		private static char SeparatorOf(string path)
		{
			return (Path.DirectorySeparatorChar == '/' && path != null && path.IndexOf('/') >= 0) ? '/' : c_separator;
		}

		private static string Normalize(string path, char separator)
		{
			return path == null ? null : path.Replace(separator == '/' ? c_separator : '/', separator);
		}

		/// <summary>
		/// Returns the root part of a path: "\\server\share\", "C:\", "C:" or "\"; empty if none.
		/// </summary>
		private static string GetRoot(string path)
		{
			if (SeparatorOf(path) == '/')
				return path.StartsWith("/", StringComparison.Ordinal) ? "/" : string.Empty;
			path = Normalize(path);
			if (path.StartsWith(@"\\", StringComparison.Ordinal))
			{
				int server = path.IndexOf(c_separator, 2);
				if (server < 0)
					return path;
				int share = path.IndexOf(c_separator, server + 1);
				return share < 0 ? path + c_separator : path.Substring(0, share + 1);
			}
			if (path.Length >= 2 && path[1] == ':')
			{
				return (path.Length >= 3 && path[2] == c_separator) ? path.Substring(0, 3) : path.Substring(0, 2);
			}
			if (path.StartsWith(@"\", StringComparison.Ordinal))
				return @"\";
			return string.Empty;
		}

		/// <summary>
		/// No short (8.3) names exist outside Windows file systems: the path is its own long form.
		/// </summary>
		public static string GetLongPathName(string path)
		{
			return path;
		}

		public static string GetShortPathName(string path)
		{
			return path;
		}

		/// <summary>
		/// Adds the extension (".exe" if none is given) when the path has no extension yet.
		/// </summary>
		public static string PathAddExtension(string path, string extension)
		{
			if (string.IsNullOrEmpty(extension))
				extension = ".exe";
			if (PathFindExtension(path).Length != 0)
				return path;
			return path + extension;
		}

		private static string PathFindExtension(string path)
		{
			string name = PathFindFileName(path);
			int dot = name.LastIndexOf('.');
			if (dot < 0 || name.IndexOf(' ', dot) >= 0)
				return string.Empty;
			return name.Substring(dot);
		}

		/// <summary>
		/// Appends a path to another with one '\' between them and canonicalizes the result.
		/// </summary>
		public static string PathAppend(string path, string more)
		{
			char separator = SeparatorOf(path);
			path = Normalize(path, separator) ?? string.Empty;
			more = (Normalize(more, separator) ?? string.Empty).TrimStart(separator);
			if (path.Length != 0 && more.Length != 0 && path[path.Length - 1] != separator)
				path += separator;
			return PathCanonicalize(path + more);
		}

		/// <summary>
		/// Removes "." and ".." parts: "C:\a\b\..\.\c" becomes "C:\a\c"; ".." never climbs above
		/// the root.
		/// </summary>
		public static string PathCanonicalize(string path)
		{
			if (string.IsNullOrEmpty(path))
				return @"\";
			char separator = SeparatorOf(path);
			path = Normalize(path, separator);
			string root = GetRoot(path);
			string rest = path.Substring(root.Length);
			bool trailing = rest.Length != 0 && rest[rest.Length - 1] == separator;
			List<string> parts = new List<string>();
			foreach (string part in rest.Split(separator))
			{
				if (part.Length == 0 || part == ".")
					continue;
				if (part == "..")
				{
					if (parts.Count > 0)
						parts.RemoveAt(parts.Count - 1);
					continue;
				}
				parts.Add(part);
			}
			string result = root + string.Join(separator.ToString(), parts.ToArray());
			if (trailing && parts.Count != 0)
				result += separator;
			return result.Length == 0 ? separator.ToString() : result;
		}

		/// <summary>
		/// The leading components both paths share, compared without case ("C:\win" for
		/// "C:\win\desktop" and "C:\win\system"); empty if they share none.
		/// </summary>
		public static string PathCommonPrefix(string path1, string path2)
		{
			char separator = SeparatorOf(path1);
			string[] parts1 = Normalize(path1, separator).Split(separator);
			string[] parts2 = Normalize(path2, separator).Split(separator);
			int count = 0;
			while (count < parts1.Length && count < parts2.Length && string.Compare(parts1[count], parts2[count], StringComparison.OrdinalIgnoreCase) == 0)
			{
				++count;
			}
			if (count == 0)
				return string.Empty;
			string prefix = string.Join(separator.ToString(), parts1, 0, count);
			// A bare drive or the Unix root gets its separator back ("C:" -> "C:\", "" -> "/").
			if ((prefix.Length == 2 && prefix[1] == ':') || (prefix.Length == 0 && separator == '/'))
				prefix += separator;
			return prefix;
		}

		/// <summary>
		/// The last component: "file.txt" of "C:\dir\file.txt", "dir\" of "C:\dir\".
		/// </summary>
		public static string PathFindFileName(string path)
		{
			char separator = SeparatorOf(path);
			path = Normalize(path, separator);
			int end = (path.Length != 0 && path[path.Length - 1] == separator) ? path.Length - 1 : path.Length;
			int start = Math.Max(path.LastIndexOf(separator, Math.Max(end - 1, 0)), path.LastIndexOf(':', Math.Max(end - 1, 0))) + 1;
			if (end == 0)
				return path;
			return path.Substring(start);
		}

		/// <summary>
		/// The rest of the path after its first component: "dir\file.txt" of "C:\dir\file.txt";
		/// empty for the last component.
		/// </summary>
		public static string PathFindNextComponent(string path)
		{
			char separator = SeparatorOf(path);
			path = Normalize(path, separator);
			int index = path.IndexOf(separator);
			return index < 0 ? string.Empty : path.Substring(index + 1);
		}

		/// <summary>
		/// Looks for a file in the given directories, then in the directories of the PATH
		/// variable; returns its full path or null.
		/// </summary>
		public static string PathFindOnPath(string path, string[] directories)
		{
			List<string> lookup = new List<string>();
			if (directories != null)
				lookup.AddRange(directories);
			string environmentPath = Environment.GetEnvironmentVariable("PATH");
			if (environmentPath != null)
				lookup.AddRange(environmentPath.Split(Path.PathSeparator));
			foreach (string directory in lookup)
			{
				if (string.IsNullOrEmpty(directory))
					continue;
				string candidate = Path.Combine(directory, path);
				if (File.Exists(candidate) || Directory.Exists(candidate))
					return candidate;
			}
			return null;
		}

		/// <summary>
		/// The first of the suffixes the path ends with (without case), or null.
		/// </summary>
		public static string PathFindSuffixArray(string path, string[] suffixes)
		{
			foreach (string suffix in suffixes)
			{
				if (path.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
					return suffix;
			}
			return null;
		}

		/// <summary>
		/// Whether the content type registered for the file's extension is the given one.
		/// </summary>
		public static bool PathIsContentType(string filePath, string contentType)
		{
			string extension = PathFindExtension(filePath);
			if (extension.Length == 0)
				return false;
			try
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
				{
					object registered = key == null ? null : key.GetValue("Content Type");
					return registered != null && string.Compare(registered.ToString(), contentType, StringComparison.OrdinalIgnoreCase) == 0;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True for a bare name without ':' or '\'.
		/// </summary>
		public static bool PathIsFileSpec(string path)
		{
			path = Normalize(path);
			return path.IndexOf(c_separator) < 0 && path.IndexOf(':') < 0;
		}

		/// <summary>
		/// True if the name does not fit the 8.3 format (longer parts, spaces or more dots).
		/// </summary>
		public static bool PathIsLFNFileSpec(string path)
		{
			string name = PathFindFileName(path).TrimEnd(c_separator);
			if (name.IndexOf(' ') >= 0)
				return true;
			int dot = name.IndexOf('.');
			if (dot < 0)
				return name.Length > 8;
			if (name.IndexOf('.', dot + 1) >= 0)
				return true;
			return dot > 8 || name.Length - dot - 1 > 3;
		}

		/// <summary>
		/// True for UNC paths and for paths on network drives.
		/// </summary>
		public static bool PathIsNetworkPath(string path)
		{
			if (PathIsUNC(path))
				return true;
			string root = GetRoot(path);
			if (root.Length < 2 || root[1] != ':')
				return false;
			try
			{
				return new DriveInfo(root.Substring(0, 1)).DriveType == DriveType.Network;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True for "\", "X:\", "\\server", "\\server\share" (with or without the last '\').
		/// </summary>
		public static bool PathIsRoot(string path)
		{
			path = Normalize(path);
			if (path == @"\" || (path.Length == 3 && path[1] == ':' && path[2] == c_separator))
				return true;
			if (path.StartsWith(@"\\", StringComparison.Ordinal))
			{
				string trimmed = path.TrimEnd(c_separator);
				return trimmed.Length > 2 && trimmed.Split(c_separator).Length <= 4;
			}
			return false;
		}

		public static bool PathIsSameRoot(string path1, string path2)
		{
			string root = GetRoot(path1);
			return root.Length != 0 && string.Compare(root.TrimEnd(c_separator), GetRoot(path2).TrimEnd(c_separator), StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// A system folder is a directory with the system or read-only attribute (the one
		/// PathMakeSystemFolder sets).
		/// </summary>
		public static bool PathIsSystemFolder(string path)
		{
			if (!Directory.Exists(path))
				return false;
			FileAttributes attributes = File.GetAttributes(path);
			return (attributes & (FileAttributes.System | FileAttributes.ReadOnly)) != 0;
		}

		public static bool PathIsUNC(string path)
		{
			path = Normalize(path);
			return path.StartsWith(@"\\", StringComparison.Ordinal) && !path.StartsWith(@"\\?\", StringComparison.Ordinal) || path.StartsWith(@"\\?\UNC\", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True for "\\server" alone.
		/// </summary>
		public static bool PathIsUNCServer(string path)
		{
			path = Normalize(path);
			return path.StartsWith(@"\\", StringComparison.Ordinal) && path.IndexOf(c_separator, 2) < 0;
		}

		/// <summary>
		/// True for "\\server\share" alone.
		/// </summary>
		public static bool PathIsUNCServerShare(string path)
		{
			path = Normalize(path);
			if (!path.StartsWith(@"\\", StringComparison.Ordinal))
				return false;
			string[] parts = path.Substring(2).Split(c_separator);
			return parts.Length == 2 && parts[0].Length != 0 && parts[1].Length != 0;
		}

		public static bool PathMakeSystemFolder(string path)
		{
			if (!Directory.Exists(path))
				return false;
			File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
			return true;
		}

		public static bool PathUnmakeSystemFolder(string path)
		{
			if (!Directory.Exists(path))
				return false;
			File.SetAttributes(path, File.GetAttributes(path) & ~(FileAttributes.ReadOnly | FileAttributes.System));
			return true;
		}

		/// <summary>
		/// Puts a path holding spaces in double quotes.
		/// </summary>
		public static string PathQuoteSpaces(string path)
		{
			if (path.IndexOf(' ') >= 0 && !(path.StartsWith("\"", StringComparison.Ordinal) && path.EndsWith("\"", StringComparison.Ordinal)))
				return "\"" + path + "\"";
			return path;
		}

		public static string PathUnquoteSpaces(string path)
		{
			if (path.Length >= 2 && path.StartsWith("\"", StringComparison.Ordinal) && path.EndsWith("\"", StringComparison.Ordinal))
				return path.Substring(1, path.Length - 2);
			return path;
		}

		/// <summary>
		/// The relative path from the directory path1 to path2 (".\b\c.txt", "..\x"); null if the
		/// paths have no common root.
		/// </summary>
		public static string PathRelativePathTo(string path1, string path2)
		{
			if (!PathIsSameRoot(path1, path2))
				return null;
			char separator = SeparatorOf(path1);
			string[] from = Normalize(PathCanonicalize(path1), separator).TrimEnd(separator).Split(separator);
			string[] to = Normalize(PathCanonicalize(path2), separator).Split(separator);
			int common = 0;
			while (common < from.Length && common < to.Length && string.Compare(from[common], to[common], StringComparison.OrdinalIgnoreCase) == 0)
			{
				++common;
			}
			StringBuilder result = new StringBuilder();
			if (common == from.Length)
			{
				result.Append(".");
			}
			else
			{
				for (int i = common; i < from.Length; ++i)
				{
					result.Append(i == common ? ".." : separator + "..");
				}
			}
			for (int i = common; i < to.Length; ++i)
			{
				result.Append(separator).Append(to[i]);
			}
			return result.ToString();
		}

		/// <summary>
		/// Removes the directory part and leaves the file name.
		/// </summary>
		public static string PathStripPath(string path)
		{
			return PathFindFileName(path);
		}
	}
}
