/*
 * Flash programming support: availability, metadata entries, file names and the metadata file
 * name, loaded from an XmlElement.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IFlashProgramming
    {
        Boolean IsAvailable { get; set; }
        IList<IFlashMetaDataEntry> MetaData { get; }
        IList<String> Filenames { get; }
        String MetaDataFilename { get; }
        void Load(XmlElement element);
    }
}
