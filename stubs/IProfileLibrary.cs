// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Profile.IProfileLibrary, the profiles the service stores.
using System.Collections.Generic;

namespace Intel.Overclocking.SDK.Profile
{
    public interface IProfileLibrary
    {
        List<XtuTuningProfile> GetProfiles();
        XtuTuningProfile GetDefaultProfile();
        string AddProfile(XtuTuningProfile profile, string hash, bool overwrite, bool apply);
        XtuTuningProfile GetProfile(string profileName);
        void RemoveProfile(string profileName);
        void UpdateProfile(XtuTuningProfile profile, string hash, bool nameChanged);
    }
}
