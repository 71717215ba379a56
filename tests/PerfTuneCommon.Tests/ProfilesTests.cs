/*
 * Tests check that the profiles model reads and writes profiles through the client library
 * registered in the static containers, comparing its results with what the library itself then
 * holds. Each test gets a new instance, so the `client` field registers a fresh library first, and
 * the model is built after it. Tests seed the library directly, act through the model, and read
 * the outcome back from both. Failures that the model reports by writing to standard error are
 * captured and checked by their text.
 */
using System.Linq;

using IronCity.Core.Client;
using Intel.Overclocking.SDK.Profile;
using Intel.Overclocking.SDK.Tuning;

using Xtu3ServiceLayer;

using Xunit;

namespace PerfTuneCommon.Tests
{
    public class ProfilesTests
    {
        private const string SpecialSetting = "3489660933";
        private const string OtherSpecialSetting = "3489660934";

        /// <summary>
        /// Field initializers run in textual order, so registration happens before the model below
        /// is constructed.
        /// </summary>
        private readonly ClientLibrary client = Services.Register();
        private readonly Xtu3ProfilesModel profiles = new Xtu3ProfilesModel();

        private IProfileLibrary Library => client.ProfileLibrary;

        [Fact]
        public void Initialize_StripsTheSpecialSettingsFromStoredProfilesAndSavesThem_ButNotFromTheDefault()
        {
            // The tuned profile holds both special settings with an ordinary control, 42, between
            // them, so the test can see that only the special ones are removed.
            Library.AddProfile(WithSettings("Tuned", SpecialSetting, "42", OtherSpecialSetting), "hash", false, false);
            XtuTuningProfile storedDefault = WithSettings("Default", SpecialSetting);
            // Taking the existing default's id makes `UpdateProfile` overwrite the stored default
            // instead of adding a second profile.
            storedDefault.ProfileId = Library.GetDefaultProfile().ProfileId;
            Library.UpdateProfile(storedDefault, "hash", false);

            Assert.True(profiles.Initialize());

            XtuTuningProfile tuned = Library.GetProfile("Tuned");
            // Removal must reach both the controls and the proposed values; of the three ids, only
            // "42" survives in either list.
            Assert.Equal(new[] { "42" }, tuned.Controls.Select(c => c.Id));
            Assert.Equal(new[] { "42" }, tuned.TuningProfile.ProposedValues.Select(v => v.ControlId));
            // The default keeps its special setting even though it holds nothing else.
            Assert.Equal(new[] { SpecialSetting }, Library.GetDefaultProfile().Controls.Select(c => c.Id));
            Assert.Equal(storedDefault.ProfileId, profiles.GetDefaultProfile().ProfileId);
            // The model lists exactly these two profiles, default first.
            Assert.Equal(new[] { "Default", "Tuned" }, profiles.GetProfiles().Select(p => p.ProfileName));
        }

        [Fact]
        public void CreateProfile_GivesTheNewId_AndFalseWithAnErrorForANameAlreadyHeld()
        {
            Assert.True(profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Quiet" }, out string id));
            Assert.Equal(id, Library.GetProfile("Quiet").ProfileId);

            // Starting from null shows that the failed call really assigns the out value, and
            // assigns an empty string.
            string secondId = null;
            string errors = Services.CaptureErrors(() => Assert.False(profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Quiet" }, out secondId)));

            Assert.Equal(string.Empty, secondId);
            Assert.Contains("Failed to create new profile", errors);
            // The rejected duplicate leaves the first "Quiet" as the only profile with that name.
            Assert.Single(profiles.GetProfiles(), p => p.ProfileName == "Quiet");
        }

        [Fact]
        public void DeleteProfile_RemovesIt_AndLogsAnUnknownIdButGivesTrue()
        {
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Scratch" }, out string id);

            Assert.True(profiles.DeleteProfile(id));
            Assert.DoesNotContain(profiles.GetProfiles(), p => p.ProfileId == id);

            // Deleting an id that is already gone still returns true; the only sign is the logged
            // message naming the id.
            string errors = Services.CaptureErrors(() => Assert.True(profiles.DeleteProfile(id)));
            Assert.Contains($"Could not find the specified profile for deletion: {id}", errors);
        }

        [Fact]
        public void RenameProfile_StoresItUnderTheNewName_ReplacingAnotherProfileOfThatName_ButNotItself()
        {
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Fast" }, out string id);
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Taken" }, out string _);

            profiles.RenameProfile(id, "Faster");
            Assert.Equal(id, Library.GetProfile("Faster").ProfileId);

            // Renaming onto a name held by another profile replaces that profile: afterwards only
            // the default and the renamed profile remain.
            profiles.RenameProfile(id, "Taken");
            Assert.Equal(id, Library.GetProfile("Taken").ProfileId);
            Assert.Equal(new[] { "Default", "Taken" }, profiles.GetProfiles().Select(p => p.ProfileName));

            // Renaming to the name the profile already holds must not treat it as a clash with
            // itself and delete it.
            profiles.RenameProfile(id, "Taken");
            Assert.Equal(id, Library.GetProfile("Taken").ProfileId);
        }

        [Fact]
        public void UpdateProfile_SavesAHeldProfile_AndGivesFalseWithAnErrorForAnother()
        {
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Quiet" }, out string id);
            // The profile is taken from the model's list, so the edit is made to the object the
            // model hands out.
            XtuTuningProfile quiet = profiles.GetProfiles().Single(p => p.ProfileId == id);
            quiet.Controls.Add(new TuningControl { Id = "42" });

            Assert.True(profiles.UpdateProfile(quiet));
            Assert.Equal("42", Library.GetProfile("Quiet").Controls.Single().Id);

            // An id the library does not hold makes the update fail, and the error names the
            // profile by its name, not its id.
            string errors = Services.CaptureErrors(() => Assert.False(profiles.UpdateProfile(new XtuTuningProfile { ProfileId = "unknown", ProfileName = "Stranger" })));
            Assert.Contains("Failed to update profile: Stranger", errors);
        }

        /// <summary>
        /// Builds an unsaved profile with one control and one matching proposed value per id, in
        /// the given order, so stripping can be checked in both lists.
        /// </summary>
        private static XtuTuningProfile WithSettings(string name, params string[] controlIds)
        {
            var profile = new XtuTuningProfile { ProfileName = name };
            profile.Controls.AddRange(controlIds.Select(id => new TuningControl { Id = id }));
            profile.TuningProfile.ProposedValues.AddRange(controlIds.Select(id => new ProposedValue { ControlId = id }));
            return profile;
        }
    }
}
