/*
 * Numeric codes for XCP checksum algorithms and for the grouping, timestamp and usage settings of
 * DAQ packed mode.
 */
namespace FunctionLibrary
{
    public enum XcpChecksumAlgorithm
    {
        add44=0,
        crc32=1
    }

    public enum XcpDaqPackedModeGrouping
    {
        Element = 0x01,
        Event = 0x02

    }

    public enum XcpDaqPackedModeTimeStamp
    {
        Last = 0x00,
        First = 0x01
    }
    public enum XcpDaqPackedModeUsage
    {
        Optional = 0x00,
        Mandatory = 0x01
    }
}
