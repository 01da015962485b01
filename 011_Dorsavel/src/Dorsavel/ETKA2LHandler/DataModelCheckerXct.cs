/*
 * Checker built from the data model alone; its RunSpecificChecks is empty, adding no checks.
 */
namespace Dorsavel.ETKA2LHandler
{
    public class DataModelCheckerXct : 
        DataModelChecker
    {
        public DataModelCheckerXct(ETK_XETK_DATA dataModel) :
            base(dataModel)
        {
        }

        protected override void RunSpecificChecks()
        {
        }
    }
}
