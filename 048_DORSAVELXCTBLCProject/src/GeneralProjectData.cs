/*
 * Declares the callback signature that passes the general project data.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void GeneralProjectDelegate(IGeneralProjectData generalProjectData);
}
