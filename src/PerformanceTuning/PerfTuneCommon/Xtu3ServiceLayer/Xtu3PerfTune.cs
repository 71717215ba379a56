/*
 * Exposes the tuning controls of the client library through IPerfTuneModel.
 */
using System.Collections.Generic;

using IronCity.Core.Client;
using Intel.Overclocking.SDK.Tuning;

using PerfTuneCommon.Interfaces;

namespace Xtu3ServiceLayer
{
    public class Xtu3PerfTuneModel : IPerfTuneModel
    {
        private ITuningLibrary tuningLibrary;

        #region Constructors

        /// <summary>
        /// Needs an IClientLibrary registered in IronCity.Common.IoC before it runs; Program
        /// registers one first.
        /// </summary>
        public Xtu3PerfTuneModel() : this(IronCity.Common.IoC.Resolve<IClientLibrary>())
        {
        }

        public Xtu3PerfTuneModel(IClientLibrary clientLibrary)
        {
            // Reads the tuning library once here and keeps it for every later call.
            tuningLibrary = clientLibrary.Tuning;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Returns the tuning controls of this system.
        /// </summary>
        public List<TuningControl> GetAllControls()
        {
            return tuningLibrary.Controls;
        }

        #endregion
    }
}
