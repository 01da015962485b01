/*
 * Hex editor options: availability, address range, page availability, and whether modify memory
 * and copy flash are available, loaded from an XmlElement.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IHexEditor {
        Boolean             IsAvailable         { get; set; }
        IAddress            Address             { get; set; }
        IPage               Page                { get; set; }
        Boolean             IsModifyMemoryAvailable { get; set; }
        Boolean             IsCopyFlashAvailable{ get; set; }
        void Load(XmlElement pHexEditorElement);
    }
}
