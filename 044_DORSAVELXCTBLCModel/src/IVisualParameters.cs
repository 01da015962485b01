/*
 * Device capabilities: memory, overlay, trigger and raster layouts, page switch methods, coldstart
 * handshake, hex editor, XETK status, hardware info and control, bypass methods, project
 * identification and DISTAB support. Flags report support for one-shot measurement, the logger and
 * debug info. Some parts can be set, while others are read-only.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IVisualParameters
    {
        IMemoryLayout       MemoryLayout        { get; set; }
        IOverlayLayout      OverlayLayout       { get; set; }
        ITriggerLayout      TriggerLayout       { get; set; }
        IPageSwitchMethod   PageSwitchMethod    { get; }
        IColdstartHandshake ColdstartHandshake  { get; set; }
        IRasterLayout       RasterLayout        { get; }
        IHexEditor          HexEditor           { get; set; }
        IStatus[]           XetkStatus          { get; set; }
        IHwInfo[]           XetkHwInfo          { get; set; }
        IControl            XetkControl         { get; set; }
        IBypassMethods      BypassMethods       { get; }
        IProjectIdentification ProjectIdentification { get; }
        bool OneShotMeasurementSupported        { get; }
        IDistabModel Distab { get; }
        bool LoggerSupported { get; }
        /// <summary>
        /// Tells whether the device can write debug information (model XML DebugInfo).
        /// </summary>
        bool DebugInfoSupported { get; }
    }
}
