namespace Solrolin.Framework.Core.Properties
{
    /// <summary>
    /// The handler signature for events that pair a sender object with PropertySpecEventArgs data.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
