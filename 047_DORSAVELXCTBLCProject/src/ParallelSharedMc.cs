/*
 * Subclasses ParallelSharedMc_MMU and adds no behaviour of its own.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC.Model;


namespace DORSAVEL.XCT.BLC.Project
{
    public class ParallelSharedMc : ParallelSharedMc_MMU
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor.
        /// </summary>
        public ParallelSharedMc(IConfigData config, IModelData model) : base(config, model) { }

    }
}
