using System;
using System.Linq;
using System.Collections.Generic;

using IronCity.Common;
using IronCity.Core.Client;
using Intel.Overclocking.SDK.Profile;
using Intel.Overclocking.SDK.Tuning;

using PerfTuneCommon;
using PerfTuneCommon.Interfaces;
using PerfTuneCommon.DataClasses;

using System.Security.Cryptography;
using System.Text;

namespace Xtu3ServiceLayer
{
    /// <summary>
    /// Wraps the profile library. Every write passes a hash from GenerateHashCode.
    /// </summary>
    public class Xtu3ProfilesModel : IProfilesModel
    {
        private ITuningLibrary tuningLibrary;
        private IProfileLibrary profileLib;
        private List<TuningControl> currentTuningControls;
        private XtuTuningProfile defaultProfile;

        #region Constructors

        public Xtu3ProfilesModel() : this(IronCity.Common.IoC.Resolve<IClientLibrary>())
        {
        }

        public Xtu3ProfilesModel(IClientLibrary clientLibrary)
        {
            tuningLibrary = clientLibrary.Tuning;
            profileLib = clientLibrary.ProfileLibrary;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Initialize the <c>Xtu3ProfilesModel</c>.
        /// </summary>
        public bool Initialize()
        {
            currentTuningControls = PerfTuneCommon.IoC.Resolve<IPerfTuneModel>().GetAllControls();        

            Logging.LogInformation("Initializing Profiles Model.");

            List<XtuTuningProfile> allProfiles = profileLib.GetProfiles();

            // Every stored profile is cleaned, but only changed profiles other than the default
            // are saved back.
            foreach (XtuTuningProfile profile in allProfiles)
            {
                // If Controls are out of date, we need to remove them
                // If Ignore Device Group profile setting is out of date, we need to remove it
                if (ConformProfileToCurrentStandards(profile) && (profile.ProfileId != GetDefaultProfile().ProfileId))
                {
                    UpdateProfile(profile); // Update the profile, since it has special tuning settings stripped
                }
            }

            Logging.LogInformation("Finished initializing Profiles Model");
            return true;
        }

        public bool ConformProfileToCurrentStandards(XtuTuningProfile profile)
        {
            bool changeMade = false;

            // Remove any instances of special settings
            if (profile.Controls.Contains(tc => tc.Id == 3489660933u.ToString()))
            {
                profile.Controls.RemoveAll(tc => tc.Id == 3489660933u.ToString());
                changeMade = true;
            }

            if (profile.TuningProfile.ProposedValues.Contains(tc => tc.ControlId == 3489660933u.ToString()))
            {
                profile.TuningProfile.ProposedValues.RemoveAll(tc => tc.ControlId == 3489660933u.ToString());
                changeMade = true;
            }

            if (profile.Controls.Contains(tc => tc.Id == 3489660934u.ToString()))
            {
                profile.Controls.RemoveAll(tc => tc.Id == 3489660934u.ToString());
                changeMade = true;
            }

            if (profile.TuningProfile.ProposedValues.Contains(tc => tc.ControlId == 3489660934u.ToString()))
            {
                profile.TuningProfile.ProposedValues.RemoveAll(tc => tc.ControlId == 3489660934u.ToString());
                changeMade = true;
            }

            return changeMade;
        }

        /// <summary>
        /// Returns the default profile.
        /// </summary>
        /// <returns>The default profile.</returns>
        public XtuTuningProfile GetDefaultProfile()
        {
            // Fetched once and cached for the life of this model.
            if (defaultProfile == null)
            {
                defaultProfile = profileLib.GetDefaultProfile();
            }

            return defaultProfile;
        }

        /// <summary>
        /// Gets all of the available profiles.
        /// </summary>
        /// <returns>The profiles.</returns>
        public List<XtuTuningProfile> GetProfiles()
        {
            return profileLib.GetProfiles();
        }

        public bool CreateProfile(XtuTuningProfile profile, out string profileId)
        {
            profileId = string.Empty;

            try
            {
                this.profileLib.AddProfile(profile, this.GenerateHashCode(), false, false);
                // The profile is looked up again by name to read back its ProfileId. profileId
                // stays empty on any failure.
                XtuTuningProfile createdProfile = this.profileLib.GetProfile(profile.ProfileName);

                if (createdProfile != null)
                {
                    profileId = createdProfile.ProfileId;
                    return true;
                }

                Logging.LogError($"Failed to create new profile with ID: {profile.ProfileId}");
            }
            catch (Exception exception)
            {
                Logging.LogError($"{exception} Failed to create new profile with ID: {profile.ProfileId}");
            }

            return false;
        }

        /// <summary>
        /// Deletes a profile with the given ID.
        /// </summary>
        /// <param name="profileId">The ID of the profile to be deleted.</param>
        /// <returns>false if deleting the profile failed, true otherwise.</returns>
        public bool DeleteProfile(string profileId)
        {
            // Only the first profile with a matching id is removed, by name. A missing id still
            // returns true; false means only that an exception was thrown.
            try
            {
                foreach (XtuTuningProfile profile in GetProfiles())
                {                    
                    if (profile.ProfileId.Equals(profileId))
                    {
                        profileLib.RemoveProfile(profile.ProfileName);
                        return true;
                    }
                }

                Logging.LogError($"Could not find the specified profile for deletion: {profileId}");
                return true;
            }
            catch (Exception ex)
            {
                Logging.LogError($"{ex}Failed to delete profile with ID = {profileId}");
                return false;
            }
        }

        /// <summary>
        /// Renames a profile with the given ID to a specified new name.
        /// </summary>
        /// <param name="profileId">The ID of the profile to be renamed.</param>
        /// <param name="newName">The new name of the profile.</param>
        public void RenameProfile(string profileId, string newName)
        {
            try
            {
                // SingleOrDefault throws when two profiles share the id. That exception is caught
                // and logged like any other failure.
                var profile = GetProfiles().SingleOrDefault(p => p.ProfileId.Equals(profileId));
                if (profile != null)
                {
                    // There is a bug where the delete does not clean up all of it's book keeping
                    // resulting in the inability to rename a profile back to an existing name.
                    if (profile.ProfileName != newName)
                        profileLib.RemoveProfile(newName);
                    profile.ProfileName = newName;

                    profileLib.UpdateProfile(profile, GenerateHashCode(), true);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError($"{ex} Failed to rename profile ID = {profileId}");
            }
        }

        /// <summary>
        /// Saves a profile to the .Net libraries.
        /// </summary>
        /// <param name="profile">The profile to be saved.</param>
        public bool UpdateProfile(XtuTuningProfile profile)
        {
            try
            {
                profileLib.UpdateProfile(profile, GenerateHashCode(), false);
                return true;
            }
            catch(Exception ex)
            {
                Logging.LogError($"{ex} Failed to update profile: {profile.ProfileName}");
                return false;
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Used during profile save requests.  X3 now requires
        /// a hash for profile operations.
        /// </summary>
        /// <returns>Returns SHA256</returns>
        private string GenerateHashCode()
        {
            // The input is the local time to the minute (12-hour clock with AM/PM) followed by two
            // fixed strings, so the hash changes each minute. The output is 64 lowercase hex
            // characters.
            string timeStamp = string.Format("{0:yyyy-MM-dd_hh-mm-tt}", DateTime.Now);
            string prefix = "HASH_PREFIX_PLACEHOLDER";
            string suffix = "HASH_SUFFIX_PLACEHOLDER";

            using (var sha = new SHA256Managed())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(timeStamp + prefix + suffix));
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }

                return sb.ToString();
            }
        }

        #endregion
    }
}
