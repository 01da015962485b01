using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Works out the memory layout for the active MCU, and raises an event after each
    /// recalculation.
    /// </summary>
    public interface IMemoryLayoutCalculator : IMemoryLayoutTableDependent
    {
        IMcu ActiveMcu{ get; }
        LertVersions LertVersion { set; }

        event McuEventHandler                       AfterActiveMcuChanged;
        event MemoryLayoutCalculatorEventHandler    AfterMemoryLayoutRecalculationEventHandler;

		void Initialize(DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature, IConfigFeature configFeature);
        
        /// <summary>
        /// Checks whether the segment fits within both the total size and the maximum segment size.
        /// </summary>
        bool CheckMemorySegment(IConfigMemorySegment segment); // checks if the segment would would fit regarding total size and maximum segment size

        ulong GetMaxMemorySize();
    }
}
