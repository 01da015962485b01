// Stand-in for the Syncfusion grid types GridBaseStyle (a named style cells inherit from) and GridBaseStylesMap
// (the base styles of one grid, Syncfusion.Windows.Forms.Grid).
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>A named style. "Standard", "Header", "Row Header" and "Column Header" are the grid's own.</summary>
    public class GridBaseStyle
    {
        private readonly GridStyleInfo styleInfo;

        public GridBaseStyle()
        {
            styleInfo = new GridStyleInfo { Kind = GridStyleKind.Base };
        }

        internal GridBaseStyle(string name)
            : this()
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>The properties this base style gives.</summary>
        public GridStyleInfo StyleInfo => styleInfo;
    }

    /// <summary>The base styles of a grid, by name. Adding a style under a name already there replaces it.</summary>
    public class GridBaseStylesMap
    {
        private readonly Dictionary<string, GridBaseStyle> styles = new Dictionary<string, GridBaseStyle>();
        private readonly GridModel model;

        internal GridBaseStylesMap(GridModel model)
        {
            this.model = model;
        }

        public GridBaseStyle this[string name]
        {
            get
            {
                GridBaseStyle style;
                return name != null && styles.TryGetValue(name, out style) ? style : null;
            }
        }

        internal void Add(GridBaseStyle style)
        {
            if (style == null || style.Name == null)
            {
                return;
            }
            style.StyleInfo.Model = model;
            style.StyleInfo.OwnerMap = this;
            styles[style.Name] = style;
            model.StylesChanged();
        }

        public void AddRange(GridBaseStyle[] baseStyles)
        {
            foreach (GridBaseStyle style in baseStyles)
            {
                Add(style);
            }
        }
    }
}
