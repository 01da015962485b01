/*
 * Defines a grid row-block provider: it receives the edited and compared configurations, reports
 * its row count, draws from a given row, and accepts edited values and defaults.
 */
namespace DORSAVEL.XCT.GUI.BypassEditor
{
    using DORSAVEL.XCT.BLC.Project;

    using Syncfusion.Windows.Forms.Grid;

    internal interface IDisplayHandler
    {
        IConfiguration Configuration { set; }

        IConfiguration ComparedConfiguration { set; }

        void DisplayData(GridControl grid, ref int rowIndex);

        int RequiredLineCount { get; }

        void SetFeatureValue(int rowIndex, string feature);

        void UpdateComparisonDifferences();

        void SetToDefault();
    }
}
