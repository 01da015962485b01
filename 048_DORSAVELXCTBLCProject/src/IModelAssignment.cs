/*
 * Declares a settable IModel reference for objects tied to one model.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   
        public interface IModelAssignment
        {
            IModel Model { get; set; }

        }
    }
