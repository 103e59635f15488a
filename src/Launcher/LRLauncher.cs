/*
 * A console menu that prepares the game's FCData folder and then starts the game. Choosing N
 * deletes the addon pak FCData/zLRS_v1.pak, L copies it in from lrProfiles/lr, S launches at once
 * and Q exits. Every path is relative to the current working directory, so the launcher has to run
 * from the game's root folder. NormalGame and LRGame both end in AskToStartGame, which may call
 * StartGame, and each of these first checks CheckIfRunning so that the pak is not changed and the
 * game is not started while it runs. Quit ends the process, so no code after a Quit call ever
 * runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LR_Launcher
{
    /// <summary>
    /// All members are static and are reached only through Main.
    /// </summary>
    [StandardModule]
    internal sealed class LR_Launcher
    {
        /// <summary>
        /// Returns the game to its state without the addon by deleting the addon pak, then offers
        /// to launch. If the pak is absent, nothing is changed and the prompt still appears.
        /// </summary>
        private static void NormalGame()
        {
            // CheckIfRunning returns a boxed bool, so the test goes through the VisualBasic object
            // comparer; true here means that no process with that name exists.
            bool flag = Operators.ConditionalCompareObjectEqual(CheckIfRunning(), false, false);
            if (flag)
            {
                string fcDataFolder = "FCData";
                // Unlike LRGame, this method treats a missing FCData folder as a wrong install
                // location: the message stays for 10 seconds and then Quit ends the process.
                bool flag2 = !Directory.Exists(fcDataFolder);
                if (flag2)
                {
                    Console.WriteLine("Pravdìpodobnì nemáte spouštìè nainstalován ve složce FarCry. Složka FCData nebyla nalezena...");
                    Thread.Sleep(10000);
                    Quit();
                }
                string addonPak = Path.Combine("FCData", "zLRS_v1.pak");
                bool flag3 = File.Exists(addonPak);
                if (flag3)
                {
                    // FileInUse returns true when an exclusive open fails, so this branch deletes
                    // only a pak that it could open exclusively.
                    bool flag4 = !LR_Launcher.FileInUse(addonPak);
                    if (flag4)
                    {
                        FileAttributes attributes = File.GetAttributes(addonPak);
                        // File.Delete fails on a read-only file, so the read-only bit is cleared
                        // first by resetting all attributes to Normal.
                        bool flag5 = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                        if (flag5)
                        {
                            File.SetAttributes(addonPak, FileAttributes.Normal);
                        }
                        File.Delete(addonPak);
                        Console.WriteLine("Spouštìní FarCry v Normálním režimu.");
                        Console.WriteLine("Normalní verze naètena!");
                    }
                    else
                    {
                        // The pak could not be opened exclusively. A read-only pak also fails that
                        // open, so a read-only file is unlocked and deleted here, while any other
                        // failure ends the launcher.
                        FileAttributes attributes = File.GetAttributes(addonPak);
                        bool flag6 = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                        if (flag6)
                        {
                            File.SetAttributes(addonPak, FileAttributes.Normal);
                            File.Delete(addonPak);
                        } 
                        else
                        {
                            Quit();
                        }
                    }
                }
                // Reached after the deletion, or when no pak existed; if Quit ran above, the
                // process has already ended.
                AskToStartGame();
            }
            else
            {
                Console.WriteLine("FarCry je již spuštìno!");
                Console.WriteLine("Prosím, prvnì ukonèete FarCry...");
                System.Threading.Thread.Sleep(5000);
                Quit();
            }
        }

        /// <summary>
        /// Installs the addon by copying lrProfiles/lr/zLRS_v1.pak into FCData, then offers to
        /// launch.
        /// </summary>
        private static void LRGame()
        {
            bool flag = Operators.ConditionalCompareObjectEqual(CheckIfRunning(), false, false);
            if (flag)
            {
                string fcDataFolder = "FCData";
                // Here a missing FCData folder is created and the run goes on after a 5-second
                // pause, so the copy below has a target directory.
                bool flag2 = !Directory.Exists(fcDataFolder);
                if (flag2)
                {
                    Directory.CreateDirectory(fcDataFolder);
                    Console.WriteLine("Pravdìpodobnì nemáte spouštìè nainstalován ve složce FarCry. Složka FCData nebyla nalezena...");
                    Console.WriteLine("Složka FCData vytvoøena...");
                    System.Threading.Thread.Sleep(5000);
                }
                string addonPak = Path.Combine("FCData", "zLRS_v1.pak");
                // The copy runs only when the target does not exist yet, so File.Copy, called
                // without overwrite, never meets an existing file; a pak already in place is left
                // unchanged.
                bool flag3 = !File.Exists(addonPak);
                if (flag3)
                {
                    string lrProfilesFolder = "lrProfiles";
                    string lrFolder = Path.Combine("lrProfiles", "lr");
                    string sourcePak = Path.Combine("lrProfiles", "lr", "zLRS_v1.pak");
                    string targetPak = Path.Combine("FCData", "zLRS_v1.pak");
                    // If the folder, the subfolder or the source file is missing, nothing is
                    // copied and no message is printed, but the launch prompt still follows.
                    bool flag4 = Directory.Exists(lrProfilesFolder);
                    if (flag4)
                    {
                        bool flag5 = Directory.Exists(lrFolder);
                        if (flag5)
                        {
                            bool flag6 = File.Exists(sourcePak);
                            if (flag6)
                            {
                                FileAttributes attributes = File.GetAttributes(sourcePak);
                                bool flag7 = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                                if (flag7)
                                {
                                    File.SetAttributes(sourcePak, FileAttributes.Normal);
                                }
                                File.Copy(sourcePak, targetPak);
                                Console.WriteLine("Spouštìní Far Cry s LR addonem.");
                                Console.WriteLine("Rozšíøení LR naèteno!");
                            }
                        }
                    }
                }
                AskToStartGame();
            }
            else
            {
                Console.WriteLine("FarCry je již spuštìno!");
                Console.WriteLine("Prosím, prvnì ukonèete FarCry...");
                System.Threading.Thread.Sleep(5000);
                Quit();
            }
        }

        /// <summary>
        /// Prints a farewell and ends the process through ProjectData.EndApp, so a caller never
        /// continues past a call to Quit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static void Quit()
        {
            Console.WriteLine("Nashledanou!");
            ProjectData.EndApp();
        }

        /// <summary>
        /// Asks whether to launch now. Operators.CompareString with textCompare false is a binary,
        /// case-sensitive comparison, so upper- and lower-case letters are tested separately: Y or
        /// y calls StartGame, and N or n quits.
        /// </summary>
        private static void AskToStartGame()
        {
            Console.Clear();
            Console.WriteLine("===============================");
            Console.WriteLine("Chcete nyní spustit FarCry?");
            Console.WriteLine("===============================");
            Console.WriteLine("STISKNÌTE -  Y  - Pro spuštìní FarCry");
            Console.WriteLine("");
            Console.WriteLine("STISKNÌTE -  N  - Pro ukonèení spouštìèe");
            Console.WriteLine("");
            Console.WriteLine("Prosím, vyberte jednu z možností... [Y(Ano) / N(Ne)]");
            // ReadLine returns null at end of input; CompareString treats null like an empty
            // string, so it matches no option. Unmatched input returns without action, control
            // goes back up to Main, and the program ends.
            string choice = Console.ReadLine();
            bool flag = Operators.CompareString(choice, "Y", false) == 0;
            if (flag)
            {
                Console.Clear();
                LR_Launcher.StartGame();
            }
            else
            {
                bool flag2 = Operators.CompareString(choice, "N", false) == 0;
                if (flag2)
                {
                    Console.Clear();
                    Quit();
                }
                else
                {
                    bool flag3 = Operators.CompareString(choice, "y", false) == 0;
                    if (flag3)
                    {
                        Console.Clear();
                        LR_Launcher.StartGame();
                    }
                    else
                    {
                        bool flag4 = Operators.CompareString(choice, "n", false) == 0;
                        if (flag4)
                        {
                            Console.Clear();
                            Quit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks again that the game is not running, because choice S in Main reaches this method
        /// with no earlier check, then launches the executable under Bin32.
        /// </summary>
        private static void StartGame()
        {
            bool flag = Operators.ConditionalCompareObjectEqual(CheckIfRunning(), false, false);
            if (flag)
            {
                string bin32Folder = "Bin32";
                string gameExe = Path.Combine("Bin32", "FarCry.exe");
                // The folder and the file are checked one after the other so that each failure
                // gets its own message; both failures wait 10 seconds before Quit.
                bool flag2 = Directory.Exists(bin32Folder);
                if (flag2)
                {
                    bool flag3 = File.Exists(gameExe);
                    if (flag3)
                    {
                        Console.WriteLine("Spouštím FarCry...");
                        // Process.Start returns as soon as the process is created. The launcher
                        // does not wait for it; control returns up to Main, which then ends.
                        Process.Start(gameExe);
                    }
                    else
                    {
                        Console.WriteLine("Pravdìpodobnì nemáte spouštìè nainstalován ve složce FarCry. FarCry.exe nenalezen...");
                        System.Threading.Thread.Sleep(10000);
                        Quit();
                    }
                }
                else
                {
                    Console.WriteLine("Pravdìpodobnì nemáte spouštìè nainstalován ve složce FarCry. Složka Bin32 nenalezena...");
                    System.Threading.Thread.Sleep(10000);
                    Quit();
                }
            }
            else
            {
                Console.WriteLine("FarCry již bìží...");
                System.Threading.Thread.Sleep(3000);
                Quit();
            }
        }

        /// <summary>
        /// Entry point: draws the banner and menu, reads a single line and acts on it once. There
        /// is no loop, so an unknown answer ends the program with no retry.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Console.Title = "LR-Launcher v1.0 lr";
            Console.ForegroundColor = ConsoleColor.DarkGreen;
            Console.BackgroundColor = ConsoleColor.White;
            Console.Clear();
            Console.WriteLine(" _____           ____");
            Console.WriteLine("|  ___|_ _ _ __ / ___|_ __ _   _                                                  _ ");
            Console.WriteLine("| |_ / _` | '__| |   | '__| | | |                                          __   _/ |");
            Console.WriteLine("|  _| (_| | |  | |___| |  | |_| |                                          \\ \\ / / |");
            Console.WriteLine("|_|  \\__,_|_|   \\____|_|   \\__, |                                           \\ V /| |");
            Console.WriteLine("                           |___/                                             \\_/ |_|");
            Console.WriteLine("                   _     ____    _______  _______ _____ _   _ ____ ___ ___  _   _ ");
            Console.WriteLine("                  | |   |  _ \\  | ____\\ \\/ /_   _| ____| \\ | / ___|_ _/ _ \\| \\ | |");
            Console.WriteLine("                  | |   | |_) | |  _|  \\  /  | | |  _| |  \\| \\___ \\| | | | |  \\| |");
            Console.WriteLine("                  | |___|  _ <  | |___ /  \\  | | | |___| |\\  |___) | | |_| | |\\  |");
            Console.WriteLine("                  |_____|_| \\_\\ |_____/_/\\_\\ |_| |_____|_| \\_|____/___\\___/|_| \\_|");
            Console.WriteLine("=======================                                       (c) modsite.example");
            Console.WriteLine("FarCry Launcher v1.0 lr");
            Console.WriteLine("=======================");
            Console.WriteLine("STISKEM -  N  - Spustíte normální verzi FarCry");
            Console.WriteLine("");
            Console.WriteLine("STISKEM -  L  - Spustíte FarCry s LR-Addonem (Vyžadováno pro hraní na LR serverech)");
            Console.WriteLine("");
            Console.WriteLine("STISKEM -  S  - Spustíte FarCry");
            Console.WriteLine("");
            Console.WriteLine("STISKEM -  Q  - Ukonèíte tento program");
            Console.WriteLine("");
            Console.WriteLine("Prosím, vyberte jednu z možností... [ N(Normální verze) / L(LR verze) / S(Spustit hru) / Q(Ukonèit) ]");
            string choice = Console.ReadLine();
            // The upper-case choices are tested first, then the lower-case ones, because
            // CompareString is case-sensitive here; "n" leads to NormalGame just as "N" does.
            bool flag = Operators.CompareString(choice, "N", false) == 0;
            if (flag)
            {
                Console.Clear();
                LR_Launcher.NormalGame();
            }
            else
            {
                bool flag2 = Operators.CompareString(choice, "L", false) == 0;
                if (flag2)
                {
                    Console.Clear();
                    LR_Launcher.LRGame();
                }
                else
                {
                    bool flag3 = Operators.CompareString(choice, "S", false) == 0;
                    if (flag3)
                    {
                        Console.Clear();
                        LR_Launcher.StartGame();
                    }
                    else
                    {
                        bool flag4 = Operators.CompareString(choice, "Q", false) == 0;
                        if (flag4)
                        {
                            Console.Clear();
                            Quit();
                        }
                        else
                        {
                            bool flag5 = Operators.CompareString(choice, "n", false) == 0;
                            if (flag5)
                            {
                                Console.Clear();
                                LR_Launcher.NormalGame();
                            }
                            else
                            {
                                bool flag6 = Operators.CompareString(choice, "l", false) == 0;
                                if (flag6)
                                {
                                    Console.Clear();
                                    LR_Launcher.LRGame();
                                }
                                else
                                {
                                    bool flag7 = Operators.CompareString(choice, "s", false) == 0;
                                    if (flag7)
                                    {
                                        Console.Clear();
                                        LR_Launcher.StartGame();
                                    }
                                    else
                                    {
                                        bool flag8 = Operators.CompareString(choice, "q", false) == 0;
                                        if (flag8)
                                        {
                                            Console.Clear();
                                            Quit();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether a file is held elsewhere by trying to open it for read/write with
        /// LockReadWrite sharing through the VisualBasic FileSystem API. FreeFile supplies an
        /// unused file number, and the handle is closed at once on success. Any exception,
        /// including access denied on a read-only file, counts as in use; a file that does not
        /// exist counts as not in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool FileInUse(string sFile)
        {
            if (File.Exists(sFile))
            {
                try
                {
                    int fileNumber = FileSystem.FreeFile();
                    FileSystem.FileOpen(fileNumber, sFile, OpenMode.Binary, OpenAccess.ReadWrite, OpenShare.LockReadWrite);
                    FileSystem.FileClose(fileNumber);
                }
                catch (Exception ex)
                {
                    // Sets and then clears the VB Err object, so the caught exception leaves no
                    // error state behind before true is returned.
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a boxed true when at least one process has the name FarCry; GetProcessesByName
        /// matches the name without the .exe extension.
        /// </summary>
        private static object CheckIfRunning()
        {
            Process[] processesByName = Process.GetProcessesByName("FarCry");
            return processesByName.Count<Process>() > 0;
        }
    }
}
