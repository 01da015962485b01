using System;
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Class to handle model devices
    /// </summary>
    public class ModelGroupHandler : IModelGroupHandler
    {
        #region PROTECTED ATTRIBUTES,CONSTRUCTORS

        ///<summary>
        /// Stores the ids for the device types under conveivable groups
        ///</summary>
        protected Dictionary<string, UInt32> typeIdMap;

        ///<summary>
        /// stores the id for Device group that contains devices not present in ModelGroup xml
        ///</summary>
        protected UInt32 unknownDeviceId;

        #endregion PROTECTED ATTRIBUTES,CONSTRUCTORS
        #region PUBLIC FUNCTIONS

        ///<summary>
        /// launch initialization
        ///</summary>
        /// <param name="path">Model group xml file location</param>
        public void Initialize(string path)
        {
            XmlDocument lDocument = new XmlDocument();
            lDocument.Load(path);

            // The path starts at the document root, so only DeviceGroup elements directly under a
            // root DeviceGroupList count.
            XmlNodeList lDeviceTypeGroups = lDocument.SelectNodes("DeviceGroupList/DeviceGroup");
            UInt32 mapId = 0;
            typeIdMap = new Dictionary<string, uint>();

            ///Map ids for each device type
            foreach (XmlNode lDeviceGroup in lDeviceTypeGroups)
            {
                // Incremented before members are mapped, so the first group is 1 and 0 is never
                // given to a listed type.
                mapId++;
                foreach (XmlNode lModelType in lDeviceGroup.SelectNodes("Member"))
                {
                    // Add throws if a type name appears twice, even in different groups.
                    typeIdMap.Add(lModelType.InnerText, mapId);

                }
            }
            // Unlisted devices are numbered after the last group, e.g. 3 groups give 4. An empty
            // list gives 1.
            unknownDeviceId = mapId + 1;
        }

        ///<summary>
        /// Set the id of the group to the device depending on its type
        ///<param name="model">Device object to be classified</param>
        ///</summary>
        public void ClassifyModel(IModelData model)
        {
            if (typeIdMap.ContainsKey(model.XETK.Name))
            {
                model.GroupId = typeIdMap[model.XETK.Name];
            }
            else
            {
                // Every unlisted device gets a fresh id, even one whose name matches an earlier
                // unlisted device. The counter only restarts when Initialize runs again.
                model.GroupId = unknownDeviceId;
                unknownDeviceId++;
            }
        }
        #endregion PUBLIC FUNCTIONS
    }
}
