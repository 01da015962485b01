/*
 * Trace mapping algorithms; the first four take 0 to 3 implicitly, and the rest are set to 4 to
 * 11.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	public enum TraceMappingAlgorithm 
	{
		None,
		HighestAndSamePriority,
		LowestAndSamePriority, 
		HighestAndUniquePriority,
		Ascending = 4,
		AssignMinimumPriorityScheme = 5,
		AssignPriorityToCell = 6,
		Descending = 7,
		Mixed_mode = 8,
		Off = 9,
		SerialDescending = 10,
		Timing_mapping = 11,
	}
}
