/*
 * Holds the settings for an XCP A2L export: a list that pairs raster names with packed-mode DAQ
 * data, plus a checksum algorithm and a maximum DAQ list count. AddXcpPackedModeConfig appends a
 * pairing, and Find returns the data of the first pairing whose raster name matches.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace FunctionLibrary
{
    public class XcpDaqPackedModeData
    {
        public XcpDaqPackedModeUsage Usage { get; set; }

        public XcpDaqPackedModeGrouping Grouping { get; set; } = XcpDaqPackedModeGrouping.Event;

        public XcpDaqPackedModeTimeStamp TimeStamp { get; set; } = XcpDaqPackedModeTimeStamp.First;

        public uint SampleCount { get; set; } = 2;

        /// <summary>
        /// Starts as an empty array, not null, so code that reads it without setting it can still
        /// loop over it.
        /// </summary>
        public uint[] AlternativeSampleCounts { get; set; } = new uint[0];
    }


    public class XcpDaqPackedModeAssignment
    {
        public string RasterName { get; set; }

        public XcpDaqPackedModeData Data { get; set; }


        public XcpDaqPackedModeAssignment()
        {

        }


        public XcpDaqPackedModeAssignment(string rasterName, XcpDaqPackedModeData data)
        {
            RasterName = rasterName;
            Data = data;
        }
    }



    public class XcpA2lExportData
    {
        public List<XcpDaqPackedModeAssignment> XcpDaqPackedModeConfigs { get; set; } = new List<XcpDaqPackedModeAssignment>();

        public XcpChecksumAlgorithm ChecksumAlgorithm { get; set; }

        public uint MaxDaqList { get; set; } = 1;

        public void AddXcpPackedModeConfig(string rasterName, XcpDaqPackedModeData data)
        {
            // Names are not checked for duplicates, so a later entry for a raster name that
            // already exists is hidden by the earlier one when Find looks it up.
            XcpDaqPackedModeConfigs.Add(new XcpDaqPackedModeAssignment(rasterName, data));
        }

        public XcpDaqPackedModeData Find(string rasterName)
        {
            foreach (XcpDaqPackedModeAssignment assignment in XcpDaqPackedModeConfigs)
            {
                // The comparison is exact and case-sensitive. A null rasterName throws here and
                // does not return null.
                if (rasterName.Equals(assignment.RasterName))
                    return assignment.Data;
            }
            return null;
        }
    }
}
