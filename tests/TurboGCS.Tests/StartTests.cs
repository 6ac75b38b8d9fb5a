/*
 * Checks start-up pieces of the host: licence verification against a machine code placed by
 * reflection, the mapping from a plug-in file name to its type name, and whether the shipped
 * language file translates the keys the programs look up.
 */
using System;
using System.IO;
using System.Reflection;
using Component.Share.Language;
using HostShare.Service;
using Xunit;

namespace TurboGCS.Tests
{
    public class StartTests
    {
        [Fact]
        public void AWrongLicenceKeyIsRefused()
        {
            // The machine code comes from WMI, which Mono lacks; a processor id stands in for it.
            typeof(Security).GetField("_mHardCode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "BFEBFBFF000906EA");
            ConfigurationManager.Verify = "00000000000000000000000000000000";
            // Authorize.Verify checks the key held in ConfigurationManager.Verify, and a key not
            // made for this machine code is refused.
            Assert.False(Authorize.Verify(false));
            // WinAuth saves only a key that Security accepts.
            Assert.False(Security.Verify("BFEBFBFF000906EA"));
        }

        [Fact]
        public void APlugInFileNamesItsPlugInType()
        {
            // The type name is the file name without .exe, its first letter upper-cased (planner
            // becomes Planner) and the rest kept as it is (RTView).
            Assert.Equal("Planner.PlugIn", PlugInName.TypeName("planner.exe"));
            Assert.Equal("RTView.PlugIn", PlugInName.TypeName("RTView.exe"));
            Assert.Throws<ArgumentOutOfRangeException>(() => PlugInName.TypeName("a.ex"));
        }

        [Fact]
        public void TheShippedLanguageFileHoldsTheKeysTheProgramsUse()
        {
            LanguageService.LoadXmlDefinition(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", "Language.xml"));
            LanguageService.SelectLanguage("Chinese");
            // TR.Str returns the key itself when no translation exists, so a result equal to its
            // key means the Chinese section lacks it.
            foreach (var key in new[] { "Global.LoadPlugin", "Global.Close", "Global.Confirm", "Global.Error",
                         "TurboGCS.MainForm.ClosingTip", "Speech.Connected", "Speech.DisConnected", "RTView.Text",
                         "MeterView.Text", "GISView.Text", "Planner.Text", "PPKSolver.Text", "Firmware.Text",
                         "Launcher.NotSetup", "Launcher.EnergySaving", "Launcher.PerformWarn" })
                Assert.NotEqual(key, TR.Str(key));
            Assert.Equal("智能规划", TR.Str("Planner.Text"));
            // An unknown key stays itself, never "" (the host matches panel titles with Contains).
            Assert.Equal("No.Such.Key", TR.Str("No.Such.Key"));
            // Selecting a language the file does not define throws ArgumentException.
            Assert.Throws<ArgumentException>(() => LanguageService.SelectLanguage("Klingon"));
        }
    }
}
