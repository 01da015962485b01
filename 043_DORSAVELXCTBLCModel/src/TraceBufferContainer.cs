/*
 * Holds the trace buffers read from the ECU description and answers whether an address range
 * overlaps any of them. Load builds the array once from the TraceBuffer children. It adds a
 * second, masked copy of a buffer whenever the Mcu reports a masked address for it. Both query
 * methods then scan that array in order. Load has to run before the queries, since _traceBuffers
 * is null until then.
 */
using System.Collections.Generic;
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Container class for available trace buffers.
    /// </summary>
    public class TraceBufferContainer : ITraceBufferContainer
    {
        public ITraceBuffer[] TraceBuffers
        {
            get
            {
                return _traceBuffers;
            }
        }

        private ITraceBuffer[] _traceBuffers;

        #region ITraceBufferContainer

        public bool RangePartiallyCovered(ulong startAddress, ulong size)
        {
            // Returns true as soon as one buffer reports a partial overlap; with no buffers the
            // answer is false.
            foreach (ITraceBuffer tbOne in _traceBuffers)
            {
                if (tbOne.RangePartlyCovered(startAddress, size))
                {
                    return true;
                }
            }

            return false;
        }

        public ITraceBuffer FirstOverlapingBuffer(ulong startAddress, ulong size)
        {
            // Returns the first overlapping buffer in array order; each masked copy sits right
            // after its original, so the original is found first when both overlap.
            foreach (ITraceBuffer tbOne in _traceBuffers)
            {
                if (tbOne.RangePartlyCovered(startAddress, size))
                {
                    return tbOne;
                }
            }

            return null;
        }

        /// <summary>
        /// Loading the trace buffers from the ECU description node.
        /// </summary>
        /// <param name="node">Trace Buffer XML node described by the schema.</param>
        public void Load(XmlNode node, Mcu mcu)
        {
            if (node != null)
            {
                List<ITraceBuffer> listTraceBuffers = new List<ITraceBuffer>();
                XmlNodeList pWARList = node.SelectNodes("TraceBuffer");

                foreach (XmlNode pWAR in pWARList)
                {
                    TraceBuffer traceBufferOne = new TraceBuffer();
                    traceBufferOne.Load(pWAR);
                    listTraceBuffers.Add(traceBufferOne);

                    // mcu must be non-null whenever the node has TraceBuffer children. A result
                    // equal to uint.MaxValue adds no copy; any other value adds a copy at that
                    // address with the same size, directly after the original.
                    ulong maskedLocation = mcu.GetMaskedAddress(traceBufferOne.Address);
                    if (maskedLocation != uint.MaxValue)
                    {
                        TraceBuffer maskedTraveBuffer = new TraceBuffer();
                        maskedTraveBuffer.Address = maskedLocation;
                        maskedTraveBuffer.Size = traceBufferOne.Size;
                        listTraceBuffers.Add(maskedTraveBuffer);
                    }
                }

                _traceBuffers = listTraceBuffers.ToArray();

            }
            else
            {
                // A missing node gives an empty array, so the queries return false and null
                // instead of failing.
                _traceBuffers = new ITraceBuffer[0];
            }
        }
        #endregion
    }
}
