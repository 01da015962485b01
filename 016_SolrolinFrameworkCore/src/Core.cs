namespace Solrolin.Framework.Core
{
    /// <summary>
    /// Represents an invariant check.
    /// </summary>
    /// <returns>Return false if the invariant is not true.</returns>
    public delegate bool InvariantCheck();

    /// <summary>
    /// Defines a strategy on how the items should be processed.
    /// </summary>
    public enum OrderedItemOrderSolverStrategy
    {
        /// <summary>
        /// Adapt simple nodes on known strategy
        /// </summary>
        AdaptSimpleNodes,
  
        /// <summary>
        /// Ignores all simple nodes. Handles only ordered items.
        /// </summary>
        OrderedItemsOnly,

        /// <summary>Orders all nodes, plain ones adapted (name the solver uses).</summary>
        AllNodes = AdaptSimpleNodes
    }

    /// <summary>Represents the item color.</summary>
    public enum OrderedItemOrderSolverItemColor
    {
        /// <summary>Not visited</summary>
        White,

        /// <summary>Visiting (visited at least once)</summary>
        Grey,

        /// <summary>Closed (fully visited)</summary>
        Black
    }

    /// <summary>
    /// Defines the run mode of the application.
    /// </summary>
    public enum RunMode
    {
      /// <summary>Runmode not specified.</summary>
      Application,

      /// <summary>The application will run in a automated mode.</summary>
      Automated,

      /// <summary>The application runs on its own with its user interface (message loop).</summary>
      StandAlone,
    }

    /// <summary>
    /// Defines that storage in the application.
    /// </summary>
    public enum StorageArea
    {
      /// <summary>
      /// Application related storage area.
      /// </summary>
      Application,

      /// <summary>
      /// User-related storage area.
      /// </summary>
      User,
    }
}
