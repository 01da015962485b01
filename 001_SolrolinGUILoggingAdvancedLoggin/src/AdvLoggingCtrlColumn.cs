using System;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// Plain data holder for one column definition, filled by AdvLoggingCtrlColumnFactory from
	/// extension configuration.
	/// </summary>
	public class AdvLoggingCtrlColumn : IAdvLoggingCtrlColumn
	{
		#region data members

		private int m_ColumnWidth;
		/// <summary>
		/// Text is the default, so a factory with an unrecognised ColumnType value still produces a
		/// text column.
		/// </summary>
		private ColumnType m_ColumnType = ColumnType.Text;
		private string m_VisibleName = "";
		private string m_LogAttributeName = "";
		private bool m_IsDefaultColumn;

		#endregion

		#region construction/destruction

        public AdvLoggingCtrlColumn()
        {
        }

		#endregion

		#region implementation of IAdvLoggingCtrlColumn

		/// <summary>
		/// Set or query the type of this column
		/// </summary>
		public virtual ColumnType ColType
		{
			get { return m_ColumnType; }
			set { m_ColumnType = value; }
		}

		/// <summary>
		/// Set or query the visible name of the column
		/// </summary>
		public virtual string VisibleName
		{
			get { return m_VisibleName; }
			set { m_VisibleName = value; }
		}

		/// <summary>
		/// Set or query the width of the column
		/// </summary>
		public virtual int ColWidth
		{
			get { return m_ColumnWidth; }
			set { m_ColumnWidth = value; }
		}

		/// <summary>
		/// Set or query the log attribute name
		/// </summary>
		public virtual string LogAttributeName
		{
			get { return m_LogAttributeName; }
			set { m_LogAttributeName = value; }
		}

		/// <summary>
		/// Set or query if column is the default column for context menus.
		/// </summary>
		public virtual bool IsDefaultColumn
		{
			get { return m_IsDefaultColumn; }
			set { m_IsDefaultColumn = value; }
		}


		#endregion
	}

    /// <summary>
    /// Reads column definitions from the "AdvLoggingColumn" extension point; After and Before give
    /// the ordering hints used by the ordered-item machinery.
    /// </summary>
    [ExtensionPoint("AdvLoggingColumn")]
    public class AdvLoggingCtrlColumnFactory : IOrderedItemClassFactory
    {
        /// <summary>
        ///	  Parameter '@default=100' '@description=column width
        /// </summary>
        [ExtensionPointParameter("ColumnWidth",IsRequired=true)]
        protected int ext_ColumnWidth = 0;

        /// <summary>
        ///	  Parameter '@default=' '@description=positional hint to column arrangement
        /// </summary>
        [ExtensionPointParameter("after",IsRequired=false)]
        protected string ext_After = "";

        /// <summary>
        ///	  Parameter '@default=' '@description=positional hint to column arrangement
        /// </summary>
        [ExtensionPointParameter("before",IsRequired=false)]
        protected string ext_Before = "";

        /// <summary>
        /// 	Parameter '@default=' '@description=type of column, possible values are 'Icon', Text' or 'Time'
        /// </summary>
        [ExtensionPointParameter("ColumnType",IsRequired=true)]
        protected string ext_ColumnType = "";

        /// <summary>
        ///	  Parameter '@default=' '@description=visible name of column
        /// </summary>
        [ExtensionPointParameter("VisibleName",IsRequired=true)]
        protected string ext_VisibleName = "";

        /// <summary>
        ///	  Parameter '@default=' '@description=log attribute name of column
        /// </summary>
        [ExtensionPointParameter("LogAttribute",IsRequired=false)]
        protected string ext_LogAttributeName = "";

        /// <summary>
        ///	  Parameter '@default=false' '@description=Flag if  column must be available for context menu commands.
        /// </summary>
        [ExtensionPointParameter("DefaultColumn",IsRequired=false)]
        protected bool ext_IsDefaultColumn = false;

        #region interface members

        /// <summary>
        /// The 'after' string is used to hint as to the proper later positioning of this
        /// </summary>
        public string After
        {
            get { return ext_After; }
        }

        /// <summary>
        /// The 'before' string is used to hint as to the proper later positioning of this
        /// </summary>
        public string Before
        {
            get { return ext_Before; }
        }

        /// <summary>
        /// Return the object this factory has defined.  The extension node is provided,
        /// but it is asking the factory to create a new instance.  A node is passed for
        /// context sensitive additions to the object based upon the state of the node.
        /// </summary>
        /// <param name="pNode">The node that stored this factory.</param>
        /// <param name="errorPolicy">The specified error policiy for when errors occur.</param>
        /// <returns>A new instance of the sought after class.</returns>
        public object CreateInstance(IExtensionManagerNode pNode, ErrorPolicy errorPolicy)
        {

            AdvLoggingCtrlColumn vColumn = new AdvLoggingCtrlColumn();

            // Case-insensitive match; any other value leaves the Text default, and an empty
            // ColumnType also ends up as Text.
            if (ext_ColumnType.ToLowerInvariant() == "icon")
            {
                vColumn.ColType = ColumnType.Icon;
            }
            else
            {
                if (ext_ColumnType.ToLowerInvariant() == "time")
                {
                    vColumn.ColType = ColumnType.Time;
                }
                else
                {
                    if (ext_ColumnType.ToLowerInvariant() == "text")
                    {
                        vColumn.ColType = ColumnType.Text;
                    }
                }
            }

            vColumn.ColWidth = ext_ColumnWidth;
            vColumn.VisibleName = ext_VisibleName;
            vColumn.LogAttributeName = ext_LogAttributeName;
            vColumn.IsDefaultColumn = ext_IsDefaultColumn;

            return vColumn;
        }

        /// <summary>
        /// Return the object this factory has defined.  The extension node is provided,
        /// but it is asking the factory to create a new instance.  A node is passed for
        /// context sensitive additions to the object based upon the state of the node.
        /// </summary>
        /// <param name="pNode">The node that stored this factory.</param>
        /// <param name="args">Any parameters required by the factory.</param>
        /// <param name="errorPolicy">The specified error policiy for when errors occur.</param>
        /// <returns>A new instance of the sought after class.</returns>
        public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
        {
            // This factory takes no arguments, so the overload with args always throws.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// This factory's OrderedItemSingletonDecorator
        /// </summary>
        /// <returns>A singleton of this factory.</returns>
        public IClassFactory GetSingletonFactory()
        {
            // Wraps this factory in the ordered-item singleton decorator, so the ordering hints
            // are kept.
            return new OrderedItemSingletonDecorator(this);
        }
        #endregion
    }
}
