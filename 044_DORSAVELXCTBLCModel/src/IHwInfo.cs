namespace DORSAVEL.XCT.BLC.Model
{
    using System.Xml;

    /// <summary>
    /// Defines HwInfo hardware view element
    /// </summary>
    public interface IHwInfo
    {
        /// <summary>
        /// Gets or sets the name that will be shown in the GUI
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the symbol that identifies the GUI text. For example “1000” or
        /// 0x3000 (hex) for PS_WorkingPage. 
        /// </summary>
        uint Key { get; set; }

        /// <summary>
        /// Gets or sets the size element of the HwInfo hardware view element is needed in
        /// if Input Radix or Output Radix is IP.
        /// </summary>
        byte Size { get; set; }

        /// <summary>
        /// Gets or sets the input radix attribute of the HwInfo ios a string that is one of IP, 
        /// Decimal, Unsigned, Hex, String, Version
        /// </summary>
        HwInfoRadix InputRadix { get; set; }

        /// <summary>
        /// Gets or sets the output radix attribute of the HwInfo ios a string that is one of IP, 
        /// Decimal, Unsigned, Hex, String, Version
        /// </summary>
        HwInfoRadix OutputRadix { get; set; }

        /// <summary>
        /// Gets or sets the displayMapping attribute of the HwInfo element is a list of
        /// strings. It is used to present predefined numerical values.
        /// </summary>
        IMessage[] DisplayMapping { get; set; }

        /// <summary>
        /// Fills the fields above from the element.
        /// </summary>
        void Load(XmlElement pStatusElement);
    }
}
