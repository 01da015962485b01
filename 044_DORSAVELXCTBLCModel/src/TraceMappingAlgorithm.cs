namespace DORSAVEL.XCT.BLC.Model
{
	/// <summary>
	/// How trace entries are mapped by priority.
	/// </summary>
	public enum TraceMappingAlgorithm 
	{
		None,
		HighestAndSamePriority,
		LowestAndSamePriority, 
		HighestAndUniquePriority
	}
}
