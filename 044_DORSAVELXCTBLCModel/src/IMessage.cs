/*
 * A display mapping entry: a return value and the output text shown for it.
 */
using System;
using System.Xml;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IMessage {
        String ReturnValue { get; set; }
        String OutputText { get; set; }

        void Load(XmlElement pMessageElement);
    }
}
