using System;
using System.Linq;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Represents the C# part a configurable branded HW in Explorer, which consists of
    /// - <see cref="IHWConfigCommon"/> to encapsulate general properties and data Name & Instance ID
    /// - <see cref="IConfigUI"/> to encapsulate representation for visualization and content representation
    /// - <see cref="IOutputCapabilities"/> to deliver the formatted output (delivers ASAP2) and the names of the output files
    /// - <see cref="IMeasureCapabilities"/> to deliver data needed for MCMEAS 
    /// </summary>
    public interface IHWItem : IHWConfigCommon, IProtocolOfConfigurationSupport, ISearchForHWSupport
    {
        /// <summary>
        /// Configuration Handling Framework, so <see cref="IConsistentConfig"/> to serialize raw configuration data.
        /// </summary>
        IConsistentConfig ConfigManager
        {
            // Read-only here; IConfigUI exposes a settable ConfigManager of type IEditConfig
            // instead.
            get;
        }


        /// <summary>
        /// Contains latest error message
        /// </summary>
        String LastErrorMessage
        {
            // Separate from ConfigManager.LastErrorMessage, which IConsistentConfig also carries
            // through IConfig.
            get;
        }

        
        /// <summary>
        /// Set the flags of the item
        /// Used when HW item is created from DOORS file (legacy format without modified
        /// flag info
        /// </summary>
        void SetAllModifiedFlags(bool modified);

        /// <summary>
        /// Read-only, so callers can query it but never set it through this interface.
        /// </summary>
        bool HasValidDataModel
        {
            get;
        }

        /// <summary>
        /// Where HW configuration SW should place temporary values like model, node file etc.
        /// Used by SDK sample UI
        /// </summary>
        String TemporaryFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Where HW configuration SW should place log file
        /// </summary>
        String LogFilePath
        {
            get;
            set;
        }

        bool DataModelConverted
        {
            get;
        }

        /// <summary>
        /// Returns a success flag; LastErrorMessage is where the reason for a false result can be
        /// reported.
        /// </summary>
        bool InitializeNewHWItem();


        /// <summary>
        /// Provides the metaObjectAPI instance to allow direct access for common metadata functions (see OHIDescriptionMediator)
        /// </summary>
        OHIDescriptionMediator.metaObjectAPI MetaObjectAPI { set; get; }

        /// <summary>
        /// Enables to indicate the current use case to allow optional host parameter handling to transfer parameter values only if the confing was executed under the given use case
        /// </summary>
        XmlMediator.UseCase CurrentUseCase { get; set; }

        /// <summary>
        /// Pairs with CurrentUseCase. Its summary says optional host parameters are transferred
        /// only under the use case that is set.
        /// </summary>
        void ResetCurrentUseCase();
    }
}
