/*
 * Serves as the base for check managers: subclasses decide how checks are built, run for an
 * operation mode and resolved when not executable, while DeserializeChecks passes each raw item to
 * CheckBuilder.
 */
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Logger;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal abstract class CheckManagerBase
    {
        protected CheckManagerBase()
        {
            //abstract classes are intended to have constructors
        }

        internal abstract void ExecuteChecks(EOperationMode mode);

        internal abstract void CheckBuilder(object newCheck);

        protected abstract ECheckResult GetResultIfCheckNotExecutable(Check check, ref ECheckResult result);

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "It is not designed to throw an exception.")]
        internal void DeserializeChecks(object[] checkData)
        {
            // A null array is skipped without logging or setting an error code.
            if (checkData == null)
            {
                return;
            }

            foreach (object obj in checkData)
            {
                try
                {
                    CheckBuilder(obj);
                }
                catch (Exception e)
                {
                    // A failing item is logged and sets the global error code, but the loop
                    // continues, so later items are still built.
                    LogWriter.WriteLogError("Exception during Serialization of Checks", e);
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = 65537;
                }
            }
        }
    }
}
