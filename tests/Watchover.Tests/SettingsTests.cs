using System;
using System.IO;
using Watchover_Core.SettingsService;
using Xunit;

namespace Watchover.Tests
{
    public class SettingsTests
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), "watchover-settings-" + Guid.NewGuid(), "settings.json");

        [Fact]
        public void DefaultsThenChangesSurviveAReloadAndThePortGoesBackToTheDefault()
        {
            var settings = new ApplicationSettings(_path);
            Assert.True(settings.PasswordEmpty);
            Assert.True(settings.WatchAllUsers);
            Assert.Equal(54330, settings.NetworkPort);
            Assert.True(settings.NetworkPortIsDefault);
            Assert.False(settings.SettingsCorrupted);
            settings.WatchAllUsers = false;
            settings.NetworkPort = 6000;
            settings.NetworkPortIsDefault = false;

            var reloaded = new ApplicationSettings(_path);
            Assert.False(reloaded.WatchAllUsers);
            Assert.Equal(6000, reloaded.NetworkPort);
            Assert.False(reloaded.NetworkPortIsDefault);
            reloaded.NetworkPortIsDefault = true;
            Assert.Equal(54330, new ApplicationSettings(_path).NetworkPort);
        }

        [Fact]
        public void AnUnreadableFileIsReplacedByTheDefaults()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, "{\"NetworkPort\": \"not a port\"");
            var settings = new ApplicationSettings(_path);
            Assert.True(settings.SettingsCorrupted);
            Assert.Equal(54330, settings.NetworkPort);
            Assert.False(new ApplicationSettings(_path).SettingsCorrupted);
        }

        [Fact]
        public void APasswordIsCheckedAfterItIsSetAndClearedWithPasswordEmpty()
        {
            var settings = new ApplicationSettings(_path);
            Assert.True(settings.CheckPassword("anything"));
            settings.PasswordEmpty = false;
            settings.SetPassword("secret");
            var reloaded = new ApplicationSettings(_path);
            Assert.False(reloaded.PasswordEmpty);
            Assert.True(reloaded.CheckPassword("secret"));
            Assert.False(reloaded.CheckPassword("Secret"));
            Assert.DoesNotContain("secret", File.ReadAllText(_path));
            reloaded.PasswordEmpty = true;
            Assert.True(new ApplicationSettings(_path).CheckPassword("Secret"));
        }
    }
}
