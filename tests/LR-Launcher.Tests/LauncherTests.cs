using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LR_Launcher.Tests
{
    // Runs the built launcher as a process of its own: Quit() ends the process through ProjectData.EndApp().
    public class LauncherTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Run(string input)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "LR-Launcher.dll"))
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process launcher = Process.Start(info))
            {
                launcher.StandardInput.Write(input);
                launcher.StandardInput.Close();
                string output = launcher.StandardOutput.ReadToEnd();
                Assert.True(launcher.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void QuitSaysGoodbye()
        {
            Assert.Contains("Nashledanou!", Run("Q\n"));
        }
    }
}
