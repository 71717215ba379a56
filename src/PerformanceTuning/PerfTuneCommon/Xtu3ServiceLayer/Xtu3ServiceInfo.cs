/*
 * Holds no state and does nothing; its only member is an empty parameterless constructor.
 */
using IronCity.Common;
using Intel.Overclocking.SDK.ServiceInfo;

using PerfTuneCommon;
using PerfTuneCommon.DataClasses;
using System.Security.Cryptography;

namespace Xtu3ServiceLayer
{
    public class Xtu3ServiceInfoModel
    {
        #region Constructors

        public Xtu3ServiceInfoModel()
        {
        }

        #endregion
    }
}
