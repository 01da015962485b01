using System;
using System.Collections;
using System.IO;

namespace Dorsavel.ETKDevice.ThirdParty
{
	/// <summary>
	/// This class provides read access to ini files
	/// </summary>
	public class IniFileReader
	{
		/// <summary>
		/// Category name (lower case) mapped to a SortedList of key to value; both levels stay
		/// sorted, so every index-based accessor follows sort order, not file order.
		/// </summary>
		private readonly SortedList iniCategories = new SortedList();

		/// <summary>
		/// add a new category to the list of known ones
		/// </summary>
		/// <param name="categoryName"></param>
		private void AddCategory(string categoryName)
		{
			// Category names are case-insensitive because they are stored lower case; keys are
			// stored exactly as written and compared case-sensitively.
			categoryName = categoryName.ToLower();

			// A section header such as "[ ]" trims to an empty name and is not registered, so the
			// entries below it are dropped by AddIniEntry.
			if (categoryName == "")
			{
				return;
			}

			// A repeated section header merges into the existing category instead of replacing it.
			if (iniCategories.ContainsKey(categoryName))
			{
				return;
			}

			iniCategories.Add(categoryName, new SortedList());
		}

		/// <summary>
		/// retrieve all categories (names) from the ini file
		/// </summary>
		/// <returns></returns>
		public string[] GetCategories()
		{
			// Returns lower-cased names in sorted order; an empty reader yields an empty array.
			string[] categories = new string[this.iniCategories.Count];

			IList keys = this.iniCategories.GetKeyList();
			for (int i = 0, numKeys = this.iniCategories.Count; i < numKeys; i++)
			{
				categories[i] = keys[i].ToString();
			}

			return categories;
		}

		/// <summary>
		/// retrieve the category name at the requested index.
		/// If the index is out of bounds, return null
		/// </summary>
		/// <param name="index"></param>
		/// <remarks>The method is only here to give a third party access to
		/// the iflcategories list (especially to the number of categories,
		/// because getCategories() must be called anyway to complete the
		/// fetch of all data)</remarks>
		/// <returns></returns>
		public string GetCategoryAt(int index)
		{
			// Negative or too-large indexes give null rather than throwing.
			if (index < 0 || index >= iniCategories.Count)
			{
				return null;
			}

			return iniCategories.GetKey(index).ToString();
		}

	
		/// <summary>
		/// insert key-value pair into the category given by CategoryName
		/// </summary>
		/// <param name="CategoryName"></param>
		/// <param name="Key"></param>
		/// <param name="Value"></param>
		private void AddIniEntry(string CategoryName, string Key, string Value)
		{
			if (CategoryName == "" || Key == "")
			{
				return;
			}

			// These characters are rejected in keys because they mark sections and comments; the
			// line check in GetLineType already rejects them before the first '=', so this is a
			// second guard.
			if (Key.IndexOf('=') != -1 || Key.IndexOf('[') != -1 || Key.IndexOf(']') != -1 ||
				Key.IndexOf(';') != -1 || Key.IndexOf('#') != -1)
			{
				return;
			}

			CategoryName = CategoryName.ToLower();

			if (!iniCategories.ContainsKey(CategoryName))
			{
				return;
			}
			SortedList stl = (SortedList)iniCategories[CategoryName];
			// When a key repeats within a category, the first value read is kept and later ones
			// are ignored.
			if (stl.ContainsKey(Key)) //IniFile says: no duplicate keys possible
			{
				return;
			}
			stl.Add(Key, Value);
		}

		/// <summary>
		/// retrieve the value for  Key in Category given by CategoryName.
		/// If category or key are not found, nullpointer is returned
		/// </summary>
		/// <param name="CategoryName"></param>
		/// <param name="Key"></param>
		/// <returns></returns>
		public string GetValue(string CategoryName, string Key)
		{
			// Null arguments are not guarded here; a null name fails on ToLower and a null key
			// fails in ContainsKey.
			if (CategoryName == "" || Key == "")
			{
				return null;
			}

			CategoryName = CategoryName.ToLower();

			if (!iniCategories.ContainsKey(CategoryName))
			{
				return null;
			}
			SortedList stl = (SortedList)iniCategories[CategoryName];

			if (!stl.ContainsKey(Key))
			{
				return null;
			}

		   return stl[Key].ToString();
		}

		/// <summary>
		/// returns the value for the key with index KeyIndex in the 
		/// category with the index CatIndex
		/// </summary>
		/// <param name="CatIndex"></param>
		/// <param name="KeyIndex"></param>
		/// <returns></returns>
		public string GetValueAt(int CatIndex, int KeyIndex)
		{
			//validate category index
			if (CatIndex < 0 || KeyIndex < 0 || CatIndex >= iniCategories.Count)
			{
				// Both indexes are zero-based over the sorted order; any out-of-range index
				// returns null.
				return null;
			}

			//get the slist for the category-index
			SortedList stl = (SortedList)iniCategories.GetByIndex(CatIndex);
			if (KeyIndex >= stl.Count)
			{
				return null;
			}

			//retrieve value
			return stl.GetByIndex(KeyIndex).ToString();

		}

		/// <summary>
		/// returns the key name for the key with index 
		/// KeyIndex in the category with the index CatIndex
		/// </summary>
		/// <param name="CatIndex"></param>
		/// <param name="KeyIndex"></param>
		/// <returns></returns>
		public string GetKeyNameAt(int CatIndex, int KeyIndex)
		{
			//validate category index
			if (CatIndex < 0 || KeyIndex < 0 || CatIndex >= iniCategories.Count)
			{
				return null;
			}

			//get the slist for the category-index
			SortedList stl = (SortedList)iniCategories.GetByIndex(CatIndex);
			if (KeyIndex >= stl.Count)
			{
				return null;
			}

			//retrieve value
			return stl.GetKey(KeyIndex).ToString();

		}

		/// <summary>
		/// returns an array of key names of the given category
		/// </summary>
		/// <param name="categoryName"></param>
		/// <returns></returns>
		public string[] GetKeys(string categoryName)
		{
			// A null category name throws here; an unknown name makes the SortedList indexer
			// return null, which yields an empty array.
			categoryName = categoryName.ToLower();
			SortedList sl = (SortedList)iniCategories[categoryName];
			if (sl == null)
			{
				return new string[0];
			}
			int keys = sl.Count;
			string[] result = new string[keys];
			IList keyList = sl.GetKeyList();
			for (int i = 0; i < keys; i++)
			{
				result[i] = keyList[i].ToString();
			}
			return result;
		}

	
		/// <summary>
		/// This will read the ini from the passed file.
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static IniFileReader ReadIniFromFile(string filePath)
		{
			if (!System.IO.File.Exists(filePath))
			{
				return null;
			}
			// A file that exists but cannot be read throws from ReadAllText; only a missing file
			// gives null.
			string data = File.ReadAllText(filePath);

			if (data == null)
			{
				return null;
			}

			// LoadIniData can still return null for empty or malformed content.
			return IniFileReader.LoadIniData(data);
		}

		/// <summary>
		/// This function will do the actual reading of the previously supplied ini file
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static IniFileReader LoadIniData(string data)
		{
			IniFileReader iniFile = new IniFileReader();

			// Empty lines and comments are dropped before parsing; any erroneous line makes the
			// whole file fail, because CleanUpIniData then returns null.
			string[] lines = CleanUpIniData(SplitToLines(data));
			if (lines == null || lines.Length == 0)
			{
				return null;
			}

			//the first line another than an emtpy one must be a category-line
			if (IsCategoryLine(lines[0]) != IniLineType.Category)
			{
				return null;
			}

			//parse 
			string CategoryName = "";
			foreach (string s in lines)
			{
				switch (IsCategoryLine(s))
				{
					case IniLineType.Category:
						{
							// Removes the brackets and trims, so "[ Main ]" becomes category
							// "main".
							string cat = s.Substring(1, s.Length - 2).Trim();
							iniFile.AddCategory(cat);
							// Keeps the name as written; AddIniEntry lower-cases it again when
							// storing.
							CategoryName = cat;
							break;
						}

					case IniLineType.NoCategory:
						{
							// A line without '=' gives null and is skipped silently, so stray text
							// inside a section is not an error.
							string[] keyValue = GetDataFromLine(s);
							if (keyValue != null)
							{
								iniFile.AddIniEntry(CategoryName, keyValue[0], keyValue[1]);
							}
							break;
						}

					case IniLineType.Errorneous:
						{
							return null;
						}
				}
			}
			return iniFile;
		}

		
		/// <summary>
		/// extract key and value from the supplied string which contains a key value pair
		/// </summary>
		/// <param name="line">the line to parse</param>
		/// <returns></returns>
		private static string[] GetDataFromLine(string line)
		{
			int index = 0;
			index = line.IndexOf("=", 0);
			// An index below 1 covers both a missing '=' (-1) and a missing key ('=' at 0).
			if (index < 1)
			{
				return null;
			}

			string key = line.Substring(0, index).Trim();
			// Only the first '=' separates key and value, so "a=b=c" gives key "a" and value
			// "b=c".
			string value = line.Substring(index + 1).Trim();

			return new string[] { key, value };
		}

		
		

		/// <summary>
		/// return the type of the pased line, used when parsing
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		private static IniLineType IsCategoryLine(string line)
		{
			// Lines shorter than "[c]" cannot be a section; "[]" therefore falls through as an
			// entry line, has no '=', and is ignored.
			if (line.Length < MinimumLineLength)
			{
				return IniLineType.NoCategory;
			}


			// Lines are not trimmed, so leading or trailing spaces around the brackets make the
			// line an entry line instead of a section.
			if (line.Substring(0, 1) == "[" &&
				line.Substring(line.Length - 1, 1) == "]")
			{
				if (line.IndexOf("=") != -1)
				{
					return IniLineType.Errorneous;
				}

				// Nested or extra brackets such as "[a[b]" invalidate the whole file rather than
				// producing a partial name.
				if (CountOccurrences(line, '[') > 1 ||
					CountOccurrences(line, ']') > 1)
				{
					return IniLineType.Errorneous;
				}

				return IniLineType.Category;
			}

			return IniLineType.NoCategory;
		}

		/// <summary>
		/// return the different parts of the ini-file
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		private static string[] SplitToLines(string data)
		{
			// Windows line endings are normalized first; a lone '\n' also splits, and a lone '\r'
			// stays inside the line.
			data = data.Replace("\r\n", "\n");
			String[] lines = data.Split('\n');
			return lines;

		}

		/// <summary>
		/// returns the number of occurrences of verify in data
		/// </summary>
		/// <param name="Data"></param>
		/// <param name="verify"></param>
		/// <returns></returns>
		private static int CountOccurrences(string Data, char verify)
		{
			char[] charData = Data.ToCharArray();
			int counter = 0;

			foreach (char c in charData)
			{
				if (c == verify)
				{
					counter++;
				}
			}

			return counter;
		}

		/// <summary>
		/// returns the lineType for the supplied line
		/// </summary>
		/// <param name="line"></param>
		/// <returns></returns>
		private static IniLineType GetLineType(String line)
		{
			if (line == "")
			{
				return IniLineType.Empty;
			}

			// Comment markers count only in the first column; "  ; x" is not treated as a comment.
			if ((line.IndexOf(";")) == 0 || (line.IndexOf("#")) == 0 ||
				(line.IndexOf("//")) == 0)
			{
				return IniLineType.Comment;
			}
			int pos = line.IndexOf('=');

			//no key given
			if (pos == 0)
			{
				return IniLineType.Errorneous;
			}

			if (pos != -1)
			{
				// Section and comment characters are checked only before the first '=', so they
				// are allowed inside values, e.g. "path=a;b".
				if (line.IndexOf('[', 0, pos) != -1 || line.IndexOf(']', 0, pos) != -1 ||
					line.IndexOf(';', 0, pos) != -1 || line.IndexOf('#', 0, pos) != -1)
				{
					return IniLineType.Errorneous;
				}
			}

			// Section headers also return OK here, since they hold no '=', so they survive cleanup
			// and are classified later by IsCategoryLine.
			return IniLineType.OK;
		}

		/// <summary>
		/// remove empty lines
		/// </summary>
		/// <param name="lines"></param>
		/// <returns></returns>
		private static string[] CleanUpIniData(string[] lines)
		{
			string[] cleanedupLines = new string[lines.Length];

			int x = 0;
			foreach (string s in lines)
			{
				switch (GetLineType(s))
				{
					case IniLineType.Errorneous:
						return null;
					case IniLineType.OK:
						break;
					default:
						// Empty and Comment lines are skipped; only OK lines are copied.
						continue;

				} //switch(GetLineType(s))

				cleanedupLines[x++] = s;
			}

			// The working array is sized to the input; it is copied into an exactly sized array so
			// callers see no null slots.
			String[] result = new string[x];

			for (int i = 0; i < x; i++)
			{
				result[i] = cleanedupLines[i];
			}
			return result;
		}

		//inner type used to recognize the different lines		
		private enum IniLineType { NoCategory, Category, Errorneous, Comment, Empty, OK };
		//minimum lenght of an ini line is for example: [c] which is 3 characters long
		private const int MinimumLineLength = 3;
	}

}
