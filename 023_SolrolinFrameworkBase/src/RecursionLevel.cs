namespace Solrolin.Framework.Base
{
	/// <summary>
	/// How far an operation reaches. Flat covers only the given control or node. Recursive also
	/// covers all its descendants.
	/// </summary>
	public enum RecursionLevel
	{
		/// <summary>
		/// Flat
		/// </summary>
		Flat = 0,
		/// <summary>
		/// Recursive
		/// </summary>
		Recursive = 1
	}
}
