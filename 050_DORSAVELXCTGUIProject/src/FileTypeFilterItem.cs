/*
 * Holds one file-type filter entry and splits its raw Value into display text and an extension.
 */
using System;

namespace DORSAVEL.XCT.GUI.Project  
{
	public class FileTypeFilterItem
	{
		private string m_strValue = "";
		private string m_strText = "";
		private string m_strExtension = "";

		public FileTypeFilterItem()
		{
		}

		public string Value
		{
			get
			{
				return this.m_strValue;
			}
			set
			{
				this.m_strValue = value;
				if ( String.IsNullOrEmpty( this.m_strValue ) )
				{
					this.m_strText = "";
					this.m_strExtension = "";
				}
				else
				{
					char[] sepDelimiters = new char[] {'|'};
					string[] aStrTokens = null;
					// Splits on '|' and drops empty pieces. The first piece becomes Text, the
					// second becomes Extension, and later pieces are ignored. Example: "Text
					// files|*.txt" gives Text "Text files" and Extension "*.txt"; "|*.txt" gives
					// Text "*.txt" and an empty Extension.
					aStrTokens = this.m_strValue.Split ( sepDelimiters, StringSplitOptions.RemoveEmptyEntries );
					if ( aStrTokens == null )
					{
						this.m_strText = "";
						this.m_strExtension = "";
					}
					else
					{
						// get enumerator from array of tokens
						System.Collections.IEnumerator ctorTokenEnumerator = aStrTokens.GetEnumerator ();
						// enumerate first text token if text token exists
						if ( ctorTokenEnumerator.MoveNext () )
						{
							this.m_strText = ctorTokenEnumerator.Current as string;
						}
						else
						{
							this.m_strText = "";
						}
						// enumerate second extension token if extension token exists
						if ( ctorTokenEnumerator.MoveNext () )
						{
							this.m_strExtension = ctorTokenEnumerator.Current as string;
						}
						else
						{
							this.m_strExtension = "";
						}
					}
				}
			}
		}

		public string Text
		{
			get
			{
				return this.m_strText;
			}
		}

		public string Extension
		{
			get
			{
				return this.m_strExtension;
			}
		}

		/// <summary>
		/// Returns the display text, so list and combo boxes holding these items show Text.
		/// </summary>
		public override string ToString()
		{
			return this.m_strText;
		}
	}
}
