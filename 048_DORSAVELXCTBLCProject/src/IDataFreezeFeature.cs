namespace DORSAVEL.XCT.BLC.Project
{
    // this is just a property wrapper to support the PropertBrowser, does not provide any functionality
    // all activities are done inside the implementation of DataFreeze
    public interface IDataFreezeFeature : IModifiable
    {
        /// <summary>
        /// Value and Values are read-only here, so changes must go through SetValue or AppendValue.
        /// </summary>
        string                  Key { get; }
        string                  Value { get;  }
        string[]                Values { get; }
        bool                    Enabled { get; }
        bool                    IsMultipleUsage { get; }
        void                    SetValue(string value);
        void                    SetValue(string value, int index);
        /// <summary>
        /// AppendValue adds one more value, which suits features that allow multiple usage.
        /// </summary>
        void                    AppendValue(string value);
    }
}
