namespace DORSAVEL.XCT.BLC.Model
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Defines the interface IAvailableTriggers
    /// </summary>
    public interface IAvailableTriggers
    {
        /// <summary>
        /// Gets the Trigger Numbers.
        /// This List may be empty which means that there are no trigger numbers
        /// available with this condition.
        /// </summary>
        IList<ushort> TriggerNumbers { get; }

        /// <summary>
        /// Loads the <see cref="XmlElement"/>.
        /// </summary>
        /// <param name="element">The <see cref="XmlElement"/>.</param>
        void Load(XmlElement element);
    }
}
