/*
 * Holds the optional XCP command flags for an A2L export; ApplyValues merges in a model's flags by
 * only ever setting them, so applying several models combines them as a logical OR.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public class A2LExportOptionalXcpCommands : IA2LExportOptionalXcpCommands
    {
        private bool _timeCorrelationProperties;

        public bool TimeCorrelationProperties
        {
            get { return _timeCorrelationProperties; }
            internal set { _timeCorrelationProperties = value; }
        }

        public void ApplyValues(DORSAVEL.XCT.BLC.Model.IOptionalXcpCommands optionalModelCommands)
        {
            if (optionalModelCommands.TimeCorrelationProperties)
            {
                _timeCorrelationProperties = true;
            }
        }
    }
}
