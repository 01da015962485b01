/*
 * Defines the configuration event signature, the lifecycle notification codes and the
 * configuration difference kinds. Most notification names are aliases of the base Before/On/After
 * codes.
 */
using System;

using FL = FunctionLibrary;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   public delegate void ConfigEventHandler (IConfiguration sender, EventArgs e);

   public enum ConfigNotification
   {
      /// <summary>
      /// Create, Load, Save, Upload and Download each take a Before/On/After triple in order:
      /// values 0 to 14. OnDispose, OnAdd, AfterAdd and OnRemove follow as 15 to 18.
      /// </summary>
      BeforeCreate,
      OnCreate,
      AfterCreate,
      BeforeLoad,
      OnLoad,
      AfterLoad,
      BeforeSave,
      OnSave,
      AfterSave,
      BeforeUpload,
      OnUpload,
      AfterUpload,
      BeforeDownload,
      OnDownload,
      AfterDownload,
      OnDispose,
      OnAdd,
      AfterAdd,
      OnRemove,
      AcquisitionDataReferenced = 19,
      AddMember = OnAdd,
      AfterCreateConfig = AfterCreate,
      AfterDownloadConfig = AfterDownload,
      AfterLoadConfig = AfterLoad,
      AfterSaveConfig = AfterSave,
      AfterUploadConfig = AfterUpload,
      BeforeCreateConfig = BeforeCreate,
      BeforeDownloadConfig = BeforeDownload,
      BeforeLoadConfig = BeforeLoad,
      BeforeSaveConfig = BeforeSave,
      BeforeUploadConfig = BeforeUpload,
      OnCreateConfig = OnCreate,
      OnDisposeConfig = OnDispose,
      OnDownloadConfig = OnDownload,
      OnLoadConfig = OnLoad,
      OnSaveConfig = OnSave,
      OnUploadConfig = OnUpload,
      RemoveMember = OnRemove,
      /// <summary>
      /// BeforeConfigurationDelete and Deleted both equal OnRemove (18), so a handler cannot tell
      /// these three apart by value.
      /// </summary>
      BeforeConfigurationDelete = OnRemove,
      Deleted = OnRemove,
      /// <summary>
      /// CcpConfigEnabled is 20, following AcquisitionDataReferenced (19).
      /// </summary>
      CcpConfigEnabled = 20,
   }

   /// <summary>
   /// Holds the same four values, 0 to 3, as ConfigFeatureDifferenceType. Because the two are
   /// separate types, converting between them needs a cast.
   /// </summary>
   public enum ConfigurationDifferenceType
   {
      None,
      DifferentModels,
      Normal,
      Extended,
   }
}
