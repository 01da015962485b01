/*
 * Top-level model of one device: its name, group id, XETK identification, template path, byte
 * order, trace mapping and XCP event settings. It also holds nested objects for memory handling,
 * config features, flash programming, monitoring, A2L export, data freeze and visual parameters.
 * The supported microcontroller names and a raster check are exposed as well.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IModelData
    {
        String[] SupportedMicroControllers { get; }
        IRasterCheck RasterCheck { get; }
        String                          ModelName                   { get; set; }
        UInt32                          GroupId                     { get; set;}
        IXetkIdentification             XETK                        { get; set; }
        String                          TemplatePath                { get; set; }
        ByteOrder                       ByteOrder                   { get; set; }
        TraceMappingAlgorithm           TraceMappingAlgorithm       { get; set; }
        XcpEventGeneration              XcpEventGenerationMethod    { get; set; }
        IVisualParameters               VisualParameters            { get; }
        IMemoryHandling                 MemoryHandling              { get; set; }
        IConfigFeatureHandling          ConfigFeatureHandling       { get; set; }
        IFlashProgramming               FlashProgramming            { get; set; }
        IXetkMonitoringHandling         XetkMonitoring              { get; set; }
        IA2LExport                      A2LExport                   { get; }
        IDataFreezeModel                DataFreeze                  { get; }
        /// <summary>
        /// Takes a file path string, unlike the Load methods of the nested objects, which take
        /// XmlElement nodes.
        /// </summary>
        void                            Open                        (String strFilePath);
    }
}
