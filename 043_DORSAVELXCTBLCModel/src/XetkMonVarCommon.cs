/*
 * Provides the name and description shared by monitoring variables, kept in protected fields that
 * subclasses read directly.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Base class for a measurement variable.
    /// </summary>
    public class XetkMonVarCommon
    {
        #region Protected members

        protected string name;
        protected string description;

        #endregion

        #region Constructor

        public XetkMonVarCommon()
        {
        }

        #endregion

        #region Public Properties

        // accessors
        public virtual string Name
        {
            // Name is virtual so that XetkMonitoringVariable can override it and derive an alias
            // and a separator from the name each time it is set.
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        #endregion
    }
}
