/*
 * Base contract for configuration objects, with three events that signal apply, cancel and
 * complete change, the last error message, and a settable silent-mode flag.
 */
using System;

namespace Dorsavel.HWConfiguration.Framework
{
    public interface IConfig
    {
        event EventHandler ConfigurationApplied;
        event EventHandler ConfigurationCancelled;
        event EventHandler ConfigurationChangedCompletely;

        String LastErrorMessage
        {
            get;
        }
        bool SilentMode
        {
            get; set;
        }

    }
}
