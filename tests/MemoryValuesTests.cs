using System;
using System.Diagnostics;
using System.IO;
using Resident_Evil_0___Health_viewer;
using Xunit;

namespace HealthViewer.Tests
{
    // One class, so that two stand-in games never run at once.
    public class MemoryValuesTests : IDisposable
    {
        Process g_Game;

        public MemoryValuesTests()
        {
            string sGame = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/re0hd");

            // The first test expects these arguments in this order: current room, next room,
            // language value, language crash, menu.
            g_Game = Process.Start(new ProcessStartInfo(sGame, "12 13 2 7 5") { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the game prints its first line, so no test attaches before then.
            g_Game.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // The last test kills the game itself.
            if (!g_Game.HasExited)
            {
                g_Game.Kill();
            }
            g_Game.WaitForExit();
        }

        [Fact]
        public void AttachingReadsEachValue()
        {
            MemoryValues Values = new MemoryValues("re0hd");

            Assert.Equal(12u, Values.RoomIDCur());
            Assert.Equal(13u, Values.RoomIDNext());
            Assert.Equal(5u, Values.MenuID);
            Assert.Equal(2u, Values.LanguageValue);
            Assert.Equal(7u, Values.LanguageCrash);
        }

        [Fact]
        public void SettingTheLanguageChangesTheGame()
        {
            MemoryValues Values = new MemoryValues("re0hd");

            Values.LanguageValue = 3;
            Values.LanguageCrash = 9;

            // A second MemoryValues attaches afresh, so these asserts show the writes reached the
            // game's process.
            MemoryValues Again = new MemoryValues("re0hd");
            Assert.Equal(3u, Again.LanguageValue);
            Assert.Equal(9u, Again.LanguageCrash);
        }

        [Fact]
        public void ReadsAfterTheGameEndedAreUndefined()
        {
            MemoryValues Values = new MemoryValues("re0hd");

            g_Game.Kill();
            g_Game.WaitForExit();

            // Once the process is gone, each read gives UNDEFINED instead of throwing.
            Assert.Equal(MemoryValues.UNDEFINED, Values.RoomIDCur());
            Assert.Equal(MemoryValues.UNDEFINED, Values.RoomIDNext());
            Assert.Equal(MemoryValues.UNDEFINED, Values.LanguageValue);
            Assert.Equal(MemoryValues.UNDEFINED, Values.LanguageCrash);
        }
    }
}
