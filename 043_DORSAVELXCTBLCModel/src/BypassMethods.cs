/*
 * Holds the bypass method settings read from XML; SynchronizedDmaStim is the only child it
 * recognises.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Xml;


	public class BypassMethods : IBypassMethods
	{
		#region fields
		/// <summary>
		/// Null until LoadXml meets a SynchronizedDmaStim child; a later such child replaces the
		/// earlier one.
		/// </summary>
		private SynchronizedDmaStim synchronizedDmaStim;
		#endregion

		#region new members
		public ISynchronizedDmaStim SynchronizedDmaStim
		{
			get { return synchronizedDmaStim; }
		}
		#endregion

		#region public methods
		public void LoadXml(XmlElement element)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child.Name == "SynchronizedDmaStim")
				{
					synchronizedDmaStim = new SynchronizedDmaStim();
					synchronizedDmaStim.LoadXml(child as XmlElement);
				}
			}
		}
		#endregion
	}
}
