/*
 * Initialize takes a path; ClassifyModel takes one IModelData model per call.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IModelGroupHandler
    {
        void Initialize(String path);
        void ClassifyModel(IModelData model);
    }
}
