/*
 * Loads the optional trace-by-value data and every DefaultRaster child of one node, keeping the
 * rasters in document order.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Collections.Generic;
	using System.Xml;


	public class DefaultRasters : IDefaultRasters
	{
		#region fields

		private IDefaultRasterTraceByValueData _traceByValueData;

		private IDefaultRaster[] _rasters;
		#endregion

		#region new members

		public IDefaultRasterTraceByValueData TraceByValueData => this._traceByValueData;

		public IDefaultRaster[] Rasters => this._rasters;
		#endregion

		#region public methods

		public void Load(XmlNode defaultRastersNode)
		{
			XmlNode traceByValueDataNode = defaultRastersNode.SelectSingleNode("TraceByValueData");
			// An absent TraceByValueData leaves the property null, or unchanged on a repeated
			// Load.
			if (traceByValueDataNode != null)
			{
				var defaultRasterTraceByValueData = new DefaultRasterTraceByValueData();
				defaultRasterTraceByValueData.Load(traceByValueDataNode);
				_traceByValueData = defaultRasterTraceByValueData;
			}

			var rasters = new List<IDefaultRaster>();
			var defaultRasterNodes = defaultRastersNode.SelectNodes("DefaultRaster");
			foreach(XmlNode defaultRasterNode in defaultRasterNodes)
			{
				var defaultRaster = new DefaultRaster();
				defaultRaster.Load(defaultRasterNode);

				rasters.Add(defaultRaster);
			}

			// Rasters is rebuilt on each Load; with no DefaultRaster children it becomes an empty
			// array.
			_rasters = rasters.ToArray();
		}
		#endregion
	}
}
