using System;

using FL = FunctionLibrary;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Sender is the configuration the event concerns.
   /// </summary>
   public delegate void ConfigEventHandler (IConfiguration sender, EventArgs e);

   /// <summary>
   /// Most operations come as Before/On/After triples. Members take their values from declaration
   /// order, so insert new ones only at the end.
   /// </summary>
   public enum ConfigNotification
   {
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
      AddMember = 20,
      AfterCreateConfig = 21,
      AfterDownloadConfig = 22,
      AfterLoadConfig = 23,
      AfterSaveConfig = 24,
      AfterUploadConfig = 25,
      BeforeCreateConfig = 26,
      BeforeDownloadConfig = 27,
      BeforeLoadConfig = 28,
      BeforeSaveConfig = 29,
      BeforeUploadConfig = 30,
      OnCreateConfig = 31,
      OnDisposeConfig = 32,
      OnDownloadConfig = 33,
      OnLoadConfig = 34,
      OnSaveConfig = 35,
      OnUploadConfig = 36,
      RemoveMember = 37,
   }

   /// <summary>
   /// None is the first member, so it is the default and means no difference.
   /// </summary>
   public enum ConfigurationDifferenceType
   {
      None,
      DifferentModels,
      Normal,
      Extended,
   }
}
