/*
 * Declares the contract for stored tuning profiles: initialising, listing, creating, renaming,
 * updating and deleting them, and conforming a profile to current standards.
 */
using System.Collections.Generic;

using Intel.Overclocking.SDK.Profile;

namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// The tuning profiles the service stores.
    /// </summary>
    public interface IProfilesModel
    {
        bool Initialize();
        bool ConformProfileToCurrentStandards(XtuTuningProfile profile);
        XtuTuningProfile GetDefaultProfile();
        List<XtuTuningProfile> GetProfiles();
        /// <summary>
        /// The id returned here is what RenameProfile and DeleteProfile take.
        /// </summary>
        bool CreateProfile(XtuTuningProfile profile, out string profileId);
        bool DeleteProfile(string profileId);
        void RenameProfile(string profileId, string newName);
        bool UpdateProfile(XtuTuningProfile profile);
    }
}
