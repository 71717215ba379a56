/*
 * Exposes the client library's system information as ComponentInfo records. Initialize fetches the
 * items once and copies their fields. GetSystemComponents returns that same list, which stays
 * empty until Initialize has run.
 */
using System.Collections.Generic;

using IronCity.Common;
using IronCity.Core.Client;
using Intel.Overclocking.SDK.ServiceInfo;

using PerfTuneCommon;
using PerfTuneCommon.DataClasses;
using PerfTuneCommon.Interfaces;

namespace Xtu3ServiceLayer
{
    public class Xtu3SystemInfoModel : ISystemInfoModel
    {
        List<ComponentInfo> componentList = new List<ComponentInfo>();

        #region Public Methods

        public List<ComponentInfo> GetSystemComponents()
        {
            return componentList;
        }

        /// <summary>
        /// Initialize the <c>Xtu3SystemInfoModel</c>.
        /// </summary>
        public bool Initialize()
        {
            var systemInfos = IronCity.Common.IoC.Resolve<IClientLibrary>().GetAvailableSystemInfo();
            
            // Each Initialize call appends, so calling it again duplicates the entries.
            foreach (ClientSystemInfoItem item in systemInfos)
            {
                componentList.Add(CreateComponentInfo(item));
            }

            return true;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Copies the item field by field into a new ComponentInfo.
        /// </summary>
        private static ComponentInfo CreateComponentInfo(ClientSystemInfoItem item)
        {
            ComponentInfo component = new ComponentInfo();
            component.Id = item.Id;
            component.Description = item.Description;
            component.InstanceId = item.InstanceId;
            component.Name = item.Name;
            component.Value = item.Value;
            component.Category = item.Category;

            return component;
        }

        #endregion
    }
}
