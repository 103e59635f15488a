/*
 * Runs the built launcher under `dotnet` in a fresh temporary working folder, feeds menu choices
 * through standard input, and checks the console text and the files left behind. Each test first
 * lays out only the folders it needs (FCData, lrProfiles/lr, Bin32) with Place and PlaceGame, then
 * calls Run. xUnit makes a new instance for each test, so every test gets its own folder, which
 * Dispose removes.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LR_Launcher.Tests
{
    // Runs the built launcher as a process of its own: Quit() ends the process through ProjectData.EndApp().
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path keeps tests from seeing each other's files.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // The recursive delete also removes the addon copies and the Bin32 folder that tests
            // leave behind.
            Directory.Delete(folder, true);
        }

        private string Run(string input)
        {
            // The launcher dll must sit beside the test assembly. The working directory is set to
            // the temp folder so the launcher finds its relative folders there.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "LR-Launcher.dll"))
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process launcher = Process.Start(info))
            {
                launcher.StandardInput.Write(input);
                // Closing input sends end of file, so a launcher that asks for more answers than
                // were given does not wait forever.
                launcher.StandardInput.Close();
                // All output is read before waiting, because a full output pipe would otherwise
                // block both processes. If the launcher runs past 60 seconds, the assert fails the
                // test.
                string output = launcher.StandardOutput.ReadToEnd();
                Assert.True(launcher.WaitForExit(60000));
                return output;
            }
        }

        private string Place(string directory, string text)
        {
            // CreateDirectory also accepts an existing folder, so a pak can be placed into a
            // folder a test made earlier.
            string pak = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, directory)).FullName, "zLRS_v1.pak");
            File.WriteAllText(pak, text);
            return pak;
        }

        private void PlaceGame()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "FarCry.exe"), Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "Bin32")).FullName, "FarCry.exe"));
        }

        [Fact]
        public void QuitSaysGoodbye()
        {
            Assert.Contains("Nashledanou!", Run("Q\n"));
        }

        [Fact]
        public void NormalGameRemovesReadOnlyAddonAndAsks()
        {
            string pak = Place("FCData", "LR addon");
            // The read-only attribute checks that the launcher deletes the addon anyway.
            File.SetAttributes(pak, FileAttributes.ReadOnly);
            string output = Run("N\nn\n");
            Assert.False(File.Exists(pak));
            Assert.Contains("Chcete nyní spustit FarCry?", output);
            Assert.Contains("Nashledanou!", output);
        }

        [Fact]
        public void NormalGameQuitsWithoutFCDataOrWhileAddonInUse()
        {
            string output = Run("N\n");
            Assert.Contains("Složka FCData nebyla nalezena", output);
            Assert.DoesNotContain("Chcete nyní spustit FarCry?", output);
            string pak = Place("FCData", "LR addon");
            // An open handle with FileShare.None stops the delete, and the launcher must then say
            // goodbye without offering to start the game.
            using (new FileStream(pak, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                output = Run("N\n");
            }
            Assert.True(File.Exists(pak));
            Assert.Contains("Nashledanou!", output);
            Assert.DoesNotContain("Chcete nyní spustit FarCry?", output);
        }

        [Fact]
        public void LRGameCreatesFCDataAndCopiesAddon()
        {
            string source = Place(Path.Combine("lrProfiles", "lr"), "LR addon");
            string output = Run("L\nn\n");
            // The copied addon must match the source byte for byte.
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(Path.Combine(folder, "FCData", "zLRS_v1.pak")));
            Assert.Contains("Složka FCData vytvoøena...", output);
            Assert.Contains("Nashledanou!", output);
        }

        [Fact]
        public void StartRunsTheGame()
        {
            PlaceGame();
            string output = Run("S\n");
            Assert.Contains("Spouštím FarCry...", output);
            Assert.Contains("Far Cry stand-in started in " + folder, output);
        }

        [Fact]
        public void YesAfterLRGameRunsTheGame()
        {
            PlaceGame();
            Directory.CreateDirectory(Path.Combine(folder, "FCData"));
            Place(Path.Combine("lrProfiles", "lr"), "LR addon");
            string output = Run("L\ny\n");
            Assert.Contains("Rozšíøení LR naèteno!", output);
            Assert.Contains("Far Cry stand-in started in " + folder, output);
        }

        [Fact]
        public void StartQuitsWithoutBin32()
        {
            string output = Run("S\n");
            Assert.Contains("Složka Bin32 nenalezena", output);
            Assert.Contains("Nashledanou!", output);
        }

        [Fact]
        public void NothingChangesWhileFarCryRuns()
        {
            PlaceGame();
            Directory.CreateDirectory(Path.Combine(folder, "FCData"));
            Place(Path.Combine("lrProfiles", "lr"), "LR addon");
            string sleep = Path.Combine(folder, "FarCry");
            // Copying sleep under the name FarCry gives a running process with that name for 60
            // seconds. This needs /bin/sleep, so the test runs only where that file exists.
            File.Copy("/bin/sleep", sleep);
            Process farCry = Process.Start(sleep, "60");
            try
            {
                Assert.Contains("FarCry je již spuštìno!", Run("L\n"));
                // Choosing L while the game runs must leave FCData empty.
                Assert.Empty(Directory.GetFiles(Path.Combine(folder, "FCData")));
                string pak = Place("FCData", "LR addon");
                Assert.Contains("FarCry je již spuštìno!", Run("N\n"));
                Assert.True(File.Exists(pak));
                string output = Run("S\n");
                Assert.Contains("FarCry již bìží...", output);
                Assert.DoesNotContain("Far Cry stand-in started", output);
            }
            finally
            {
                // The finally block kills the process even when an assert above fails, so it does
                // not outlive the test.
                Process.GetProcessById(farCry.Id).Kill();
            }
        }
    }
}
