using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorsavel.ETKA2LHandler
{
	/// <summary>
	/// This class provides functionality to help find information in the DataModel.
	/// For example functions to retrieve memory segments and trace windows.
	/// </summary>
	public class DataModelAnalyser
	{
        private ETK_XETK_DATA dataModel;
		/// <summary>
		/// Lazily filled cache for GetAllTraceWindows; later changes to the data model are not
		/// reflected once it is built.
		/// </summary>
		private List<TRACE_WINDOW> allTraceWindows;

		/// <summary>
		/// Creates an instance of the DataModelAnalyzer
		/// </summary>
		/// <param name="dataModel">dataModel which is used for the analyses</param>
        public DataModelAnalyser(ETK_XETK_DATA dataModel)
		{
			this.dataModel = dataModel;
		}

		/// <summary>
		/// Gets the memory segment to which the given address belongs to.
		/// </summary>
		/// <param name="address">address to test</param>
		/// <returns>
		/// MEMORY_SEGMENT if given address belongs to a MEMORY_SEGMENT<br/>
		/// null if no MEMORY_SEGMENT exists for given address
		/// </returns>
		public MEMORY_SEGMENT GetMemorySegment(ulong address)
		{
			// The first segment containing the address wins, so overlapping segments resolve by
			// their order in the list.
			foreach (MEMORY_SEGMENT segment in this.dataModel.MEMORY_SEGMENTS)
			{
				// End is inclusive; a segment of size 0 gives ADDRESS minus 1, so it never matches
				// unless ADDRESS is 0 and the value wraps around.
				ulong end = segment.ADDRESS + segment.SIZE - 1;
				if (segment.ADDRESS <= address && end >= address)
				{
					return segment;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the trace window to which the given address belongs to.
		/// </summary>
		/// <param name="address">address to test</param>
		/// <returns>
		/// TRACE_WINDOW if given address belongs to a trace window<br/>
		/// null if no trace window exists for given address
		/// </returns>
		public TRACE_WINDOW GetTraceWindow(ulong address)
		{
			MEMORY_SEGMENT segment = this.GetMemorySegment(address);
			// The trace window is looked up only inside the segment found for the address; a null
			// segment gives null.
			return this.GetTraceWindow(segment, address);
		}

		/// <summary>
		/// Gets the trace window to which the given address belongs to.
		/// </summary>
		/// <param name="address">address to test</param>
		/// <returns>
		/// List of TRACE_WINDOW objects if given address belongs to a trace window<br/>
		/// null if no trace window exists for given address
		/// </returns>
		public List<TRACE_WINDOW> GetTraceWindows(ulong address)
		{
			MEMORY_SEGMENT segment = this.GetMemorySegment(address);
			return this.GetTraceWindows(segment, address);
		}

		/// <summary>
		/// Gets the trace window to which the given address belongs to. The trace window is part of the given memory segment.
		/// </summary>
		/// <param name="segment">MEMORY_SEGMENT in which to search for the trace window</param>
		/// <param name="address">address to test</param>
		/// <returns>
		/// TRACE_WINDOW if given address belongs to a trace window (which is part of the given memory segment)<br/>
		/// null if no trace window exists for given address (in given memory segment)
		/// </returns>
		public TRACE_WINDOW GetTraceWindow(MEMORY_SEGMENT segment, ulong address)
		{
			if ((segment == null) ||
                (segment.IF_DATA_ETK_XETK == null) ||
                (segment.IF_DATA_ETK_XETK.TRACE_WINDOW == null) ||
                (segment.IF_DATA_ETK_XETK.TRACE_WINDOW.Length <= 0))
			{
				return null;
			}

            foreach (TRACE_WINDOW traceWindow in segment.IF_DATA_ETK_XETK.TRACE_WINDOW)
			{
				ulong end = traceWindow.StartAddress + traceWindow.Size - 1;
				if (traceWindow.StartAddress <= address && end >= address)
				{
					return traceWindow;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the trace windows to which the given address belongs to. The trace windows are part of the given memory segment.
		/// </summary>
		/// <param name="segment">MEMORY_SEGMENT in which to search for the trace window</param>
		/// <param name="address">address to test</param>
		/// <returns>
		/// List of TRACE_WINDOW objects if given address belongs to a trace window (which is part of the given memory segment)<br/>
		/// null if no trace window exists for given address (in given memory segment)
		/// </returns>
		public List<TRACE_WINDOW> GetTraceWindows(MEMORY_SEGMENT segment, ulong address)
		{
            List<TRACE_WINDOW> traceWindows = new List<TRACE_WINDOW>();
			if ((segment != null) &&
				 (segment.IF_DATA_ETK_XETK != null) &&
				 (segment.IF_DATA_ETK_XETK.TRACE_WINDOW != null) &&
				 (segment.IF_DATA_ETK_XETK.TRACE_WINDOW.Length > 0))
			{
				foreach (TRACE_WINDOW traceWindow in segment.IF_DATA_ETK_XETK.TRACE_WINDOW)
				{
					ulong end = traceWindow.StartAddress + traceWindow.Size - 1;
					if (traceWindow.StartAddress <= address && end >= address)
					{
						traceWindows.Add(traceWindow);
					}
				}
			}

			// An empty result is returned as null, not as an empty list, matching the
			// single-window lookup.
			if (traceWindows.Count == 0)
			{
				return null;
			}
			else
			{
				return traceWindows;
			}
		}

		/// <summary>
		/// Compares two TRACE_WINDOW objects. The all parameters which are given to the trace window (i.e. XETK_CONFIG_PAIRS) 
		/// are compared and the result is returned as a boolean value.
		/// </summary>
		/// <param name="first">TRACE_WINDOW to compare</param>
		/// <param name="second">TRACE_WINDOW to compare</param>
		/// <returns>true, if both TRACE_WINDOW objects have identical values</returns>
		public bool CompareTraceConfig(TRACE_WINDOW first, TRACE_WINDOW second)
		{
			Dictionary<string,string> firstDic = new Dictionary<string,string>();
			Dictionary<string,string> secondDic = new Dictionary<string,string>();

			//add all config pairs to the dictionary (first)
			if (first.XETK_CONFIG_PAIRS != null)
			{
				foreach (TRACE_WINDOWCONFIG config in first.XETK_CONFIG_PAIRS)
				{
					// Keys and values are upper-cased, so the comparison ignores case; a duplicate
					// parameter within one window throws ArgumentException from Add.
					firstDic.Add(config.PARAMETER.ToUpper(), config.VALUE.ToUpper());
				}
			}

			//add all config pairs to the dictionary (second)
			if (second.XETK_CONFIG_PAIRS != null)
			{
				foreach (TRACE_WINDOWCONFIG config in second.XETK_CONFIG_PAIRS)
				{
					secondDic.Add(config.PARAMETER.ToUpper(), config.VALUE.ToUpper());
				}
			}

			//if both dictionaries do not contain the same amount of objects they are not equal
			if (firstDic.Count != secondDic.Count)
			{
				return false;
			}

			//check every key/value pair (if the other dictionary contains the given key which has the same values compared to the first dictionary)
			foreach (KeyValuePair<string, string> pair in firstDic)
			{
				if (secondDic.ContainsKey(pair.Key))
				{
					if (pair.Value != secondDic[pair.Key])
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets all trace windows which are available in the complete data model.
		/// </summary>
		public List<TRACE_WINDOW> GetAllTraceWindows()
		{
			if (this.allTraceWindows == null)
			{
                this.allTraceWindows = new List<TRACE_WINDOW>();

				foreach (MEMORY_SEGMENT segment in this.dataModel.MEMORY_SEGMENTS)
				{
					if (segment.IF_DATA_ETK_XETK != null)
					{
						if((segment.IF_DATA_ETK_XETK.TRACE_WINDOW != null))
						{
                            foreach(TRACE_WINDOW trcWindow in segment.IF_DATA_ETK_XETK.TRACE_WINDOW)
                            {
                                this.allTraceWindows.Add(trcWindow);
                            }
						}
					}
				}
			}

			return this.allTraceWindows;
		}

		/// <summary>
		/// Searches the Data Model for Trace Windows which meet the configuration of the given trace window.
		/// <example>
		/// A TRACE_WINDOW in the data model should have same settings like memory segmentation, timestamp resolution and so on.
		/// Only the address and trace groups should be different if the settings are matching.
		/// </example> 
		/// </summary>
		/// <param name="traceWindow">trace window to test</param>
		/// <param name="includeSource">true, if the source trace window should be included in the results, otherwise false</param>
		/// <returns>
		/// List of TRACE_WINDOW objects which have matching configorations.<br/>
		/// Empty list if no matching TRACE_WINDOW objects available.
		/// </returns>
		public List<TRACE_WINDOW> GetMatchingTraceWindows(TRACE_WINDOW traceWindow, bool includeSource)
		{
            List<TRACE_WINDOW> traceWindows = new List<TRACE_WINDOW>();

			//add source trace window
			if (includeSource)
			{
				traceWindows.Add(traceWindow);
			}

			//search for matching trace windows and add them to the list
			foreach (TRACE_WINDOW current in this.GetAllTraceWindows())
			{
				// Reference comparison excludes only the exact source object, so an identical copy
				// elsewhere in the model is still added.
				if (current != traceWindow)
				{
					if (CompareTraceConfig(traceWindow, current))
					{
						traceWindows.Add(current);
					}
				}
			}

			return traceWindows;
		}

		/// <summary>
		/// Checks if two TRACE_WINDOW objects overlap. The start addresses of the TRACE_WINDOW objects
		/// is used for the test. If an address is specified in PHYSICAL_ADDRESS field, this field
		/// will be used instead of StartAddress for address calculation. This is used for ring buffer locations.
		/// </summary>
        public bool TraceWindowOverlap(TRACE_WINDOW first, TRACE_WINDOW second)
		{
			// A specified PHYSICAL_ADDRESS is used in place of StartAddress, so ring buffer
			// windows are compared at their physical location.
			ulong firstAddress = first.PHYSICAL_ADDRESSSpecified ? first.PHYSICAL_ADDRESS : first.StartAddress;
			ulong secondAddress = second.PHYSICAL_ADDRESSSpecified ? second.PHYSICAL_ADDRESS : second.StartAddress;

			ulong firstEnd = firstAddress + first.Size - 1;
			ulong secondEnd = secondAddress + second.Size - 1;

			// Two inclusive ranges overlap when each one starts no later than the other ends; for
			// example 0x100 to 0x1FF and 0x1FF to 0x2FF overlap.
			if ((firstEnd >= secondAddress) && (secondEnd >= firstAddress))
			{
				return true;
			}

			return false;
		}
	}
}
