// Stand-in for the XTU client SDK: the profile library of ClientLibrary. It keeps the profiles in memory, starting
// with a default one, and hands out copies, so that a change is stored only when it is saved.
using System;
using System.Collections.Generic;
using System.Linq;

using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK.Profile
{
    public class ClientProfileLibrary : IProfileLibrary
    {
        private readonly List<XtuTuningProfile> profiles = new List<XtuTuningProfile>();
        private readonly string defaultProfileId = Guid.NewGuid().ToString();

        public ClientProfileLibrary()
        {
            profiles.Add(new XtuTuningProfile { ProfileId = defaultProfileId, ProfileName = "Default" });
        }

        public List<XtuTuningProfile> GetProfiles()
        {
            return profiles.Select(Copy).ToList();
        }

        public XtuTuningProfile GetDefaultProfile()
        {
            return profiles.Where(p => p.ProfileId == defaultProfileId).Select(Copy).FirstOrDefault();
        }

        /// <summary>
        /// Stores a copy of the profile under a new id; refuses a name already held.
        /// </summary>
        public string AddProfile(XtuTuningProfile profile, string hash, bool overwrite, bool apply)
        {
            if (profiles.Any(p => p.ProfileName == profile.ProfileName))
            {
                throw new ArgumentException($"A profile named {profile.ProfileName} already exists.");
            }
            XtuTuningProfile stored = Copy(profile);
            stored.ProfileId = Guid.NewGuid().ToString();
            profiles.Add(stored);
            return stored.ProfileId;
        }

        public XtuTuningProfile GetProfile(string profileName)
        {
            return profiles.Where(p => p.ProfileName == profileName).Select(Copy).FirstOrDefault();
        }

        public void RemoveProfile(string profileName)
        {
            profiles.RemoveAll(p => p.ProfileName == profileName);
        }

        /// <summary>
        /// Replaces the stored profile that has the profile's id; refuses an id it does not hold.
        /// </summary>
        public void UpdateProfile(XtuTuningProfile profile, string hash, bool nameChanged)
        {
            int index = profiles.FindIndex(p => p.ProfileId == profile.ProfileId);
            if (index < 0)
            {
                throw new ArgumentException($"No profile has the id {profile.ProfileId}.");
            }
            profiles[index] = Copy(profile);
        }

        private static XtuTuningProfile Copy(XtuTuningProfile profile)
        {
            return new XtuTuningProfile
            {
                ProfileId = profile.ProfileId,
                ProfileName = profile.ProfileName,
                Controls = profile.Controls.Select(c => new TuningControl { Id = c.Id }).ToList(),
                TuningProfile = new TuningProfile
                {
                    ProposedValues = profile.TuningProfile.ProposedValues.Select(v => new ProposedValue { ControlId = v.ControlId }).ToList()
                }
            };
        }
    }
}
