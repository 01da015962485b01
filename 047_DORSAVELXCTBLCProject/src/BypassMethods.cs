using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Stores all information about available bypass methods and the activated ones.
    /// </summary>
    public class BypassMethods : IBypassMethods
    {
        /// <summary>
        /// A dictionary of all bypass methods.
        /// </summary>
        private readonly Dictionary<SupportedBypassMethods, IConcreteBypassMethod> bypassMethods;

        /// <summary>
        /// The modification controller
        /// </summary>
        private readonly ModificationController modificationController;

        /// <summary>
        /// Initialises the fields and properties of the BypassMethods object.
        /// </summary>
        /// <param name="project">The claiming project.</param>
        public BypassMethods(ProjectData project)
        {
            // The owner and parent are set before any bypass method exists, so their modifications
            // reach the project.
            modificationController = new ModificationController();
            modificationController.Owner = this;
            modificationController.Parent = project;

            bypassMethods = new Dictionary<SupportedBypassMethods, IConcreteBypassMethod>();

            // Add Synchronized_DMA_STIM entry
            IConcreteBypassMethod dmaMethod = null;
            dmaMethod = new SynchronizedDmaStim(project);
            // Each method reports to this collection rather than to the project directly.
            dmaMethod.ModificationController.Parent = this;
            // Activating one method deselects all others, so at most one is selected at a time.
            dmaMethod.Activated += OnActivated;
            bypassMethods.Add(SupportedBypassMethods.SynchronizedDmaStim, dmaMethod);
        }

        /// <summary>
        /// Returns the synchronized DMA STIM object.
        /// </summary>
        public ISynchronizedDmaStim SynchronizedDmaStim
        {
            get { return bypassMethods[SupportedBypassMethods.SynchronizedDmaStim] as ISynchronizedDmaStim; }
        }

        /// <summary>
        /// Gets whether all bypass methods are valid.
        /// </summary>
        public bool Valid
        {
            // An empty collection would be valid. Every method must be valid for the result to be
            // true.
            get
            {
                foreach (var bypassMethod in bypassMethods)
                {
                    if (!bypassMethod.Value.Valid)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Populates the bypass method properties with data from the data model.
        /// </summary>
        public void Populate(ETK_XETK_DATA dataModel)
        {
            foreach (var bypassMethod in bypassMethods)
            {
                bypassMethod.Value.Populate(dataModel);
            }
        }

        /// <summary>
        /// Extracts the current values of the bypass methods to the data model.
        /// </summary>
        public void ExtractData(ETK_XETK_DATA dataModel)
        {
            foreach (var bypassMethod in bypassMethods)
            {
                bypassMethod.Value.ExtractData(dataModel);
            }
        }

        /// <summary>
        /// Gets the modification controller.
        /// </summary>
        public IModificationController ModificationController
        {
            get { return modificationController; }
        }

        /// <summary>
        /// Called when a bypass methods gets activated.
        /// </summary>
        /// <param name="activatedMethod">The activated bypass method.</param>
        private void OnActivated(IConcreteBypassMethod activatedMethod)
        {
            foreach (KeyValuePair<SupportedBypassMethods, IConcreteBypassMethod> concreteBypassMethod in bypassMethods)
            {
                // Reference comparison leaves the activating method itself selected.
                if (concreteBypassMethod.Value != activatedMethod)
                {
                    concreteBypassMethod.Value.Selected = false;
                }
            }
        }
    }
}
