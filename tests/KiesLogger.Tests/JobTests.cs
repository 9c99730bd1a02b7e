/*
 * End-to-end tests drive the form and the core library against real named events, shared memory,
 * the registry and files. Helpers find files in the save folder, make unique scratch folders,
 * redirect the application-data folder through XDG_CONFIG_HOME, and read the trace value. The
 * tests cover loading assemblies from embedded resources, toggling trace, filtering and saving
 * messages, screenshots, zip contents, and monitor teardown when the window closes.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using KiesLogger_CoreLibrary;
using Microsoft.Win32;
using Xunit;
using KiesPath = KiesLogger_CoreLibrary.Path;

// The tests share the temp folder, the registry, the one monitor and the X display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KiesLogger.Tests
{
    public class JobTests
    {
        /// <summary>
        /// The form writes its files into the save folder, so assertions look for them there.
        /// </summary>
        private static string Saved(string name)
        {
            return System.IO.Path.Combine(KiesPath.TempSaveDirectoryPath, name);
        }

        private static string NewFolder()
        {
            // The GUID makes each scratch folder unique, so no test sees another test's files.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "KiesLoggerTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Points the application-data folder (Mono: XDG_CONFIG_HOME) at a folder of the test's.</summary>
        private static void WithApplicationData(string folder, Action action)
        {
            // The old value is restored in finally even if the action throws. An old value of null
            // removes the variable again.
            string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try { action(); }
            finally { Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before); }
        }

        private static object TraceValue()
        {
            // Returns null both when the key is missing and when the value is absent, which
            // matches what End leaves after deleting.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Kies"))
                return null == key ? null : key.GetValue("Trace");
        }

        [Fact]
        public void ProgramResolvesReferencedDllsFromTheExeResources()
        {
            MethodInfo resolve = typeof(Form1).Assembly.GetType("KiesLogger.Program")
                .GetMethod("CurrentDomain_AssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);

            // The zip library's full name comes from the base type of KiesLoggerZip. A name with
            // no matching resource must resolve to null.
            Assembly zipLibrary = (Assembly)resolve.Invoke(null, new object[] { null, new ResolveEventArgs(typeof(KiesLoggerZip).BaseType.Assembly.FullName) });
            Assert.Equal("ICSharpCode.SharpZipLib", zipLibrary.GetName().Name);
            Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Missing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null") }));
        }

        /// <summary>
        /// Covers both restore paths: with no earlier value End deletes it, and with an earlier 0
        /// End writes 0 back.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData(0)]
        public void WindowTurnsTraceOn_AndClosingPutsItBack(int? traceBefore)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Kies"))
            {
                if (traceBefore.HasValue)
                    key.SetValue("Trace", traceBefore.Value, RegistryValueKind.DWord);
                else
                    key.DeleteValue("Trace", false);
            }

            using (FormDriver driver = new FormDriver())
            {
                // Opening the window alone sets the value to 1.
                Assert.Equal(1, TraceValue());
                Assert.Equal("Start", driver.Button("btnStart").Text);
                Assert.True(driver.Button("btnStart").Enabled);
                Assert.False(driver.Button("btnEnd").Enabled);
                Assert.False(driver.Button("btnScreenShot").Enabled);
            }
            // Disposing the driver closes the form, which must put the earlier value back.
            Assert.Equal(traceBefore, (int?)TraceValue());
        }

        [Fact]
        public void StartKeepsTheWatchedProcessesOutput_AndStopCancelledAllowsAFreshStart()
        {
            int received = 0;
            // The handler runs on the monitor thread, so the count is raised with Interlocked.
            KiesLoggerDebugStringHandler count = debugInfo => Interlocked.Increment(ref received);
            // Three senders: one whose name matches a filter entry only when case is ignored, one
            // not in the list, and one killed before writing so its ID no longer resolves.
            Process kies = DebugOutputWriter.StartProcessNamed("Kies");
            Process unlisted = DebugOutputWriter.StartProcessNamed("sleep");
            Process gone = DebugOutputWriter.StartProcessNamed("KIES");
            gone.Kill();
            gone.WaitForExit();
            // The file is deleted first, so the check below proves that this Start wrote it.
            File.Delete(Saved("startScreen.png"));
            KiesDebugMonitor.GetKiesDebugMonitor().OnOutputDebugString += count;
            try
            {
                // The application-data folder is empty, so the info copy finds nothing.
                WithApplicationData(NewFolder(), () =>
                {
                    using (FormDriver driver = new FormDriver())
                    {
                        driver.Click("btnStart");
                        Assert.True(File.Exists(Saved("startScreen.png")));
                        Assert.False(driver.Button("btnStart").Enabled);
                        Assert.True(driver.Button("btnEnd").Enabled);
                        Assert.True(driver.Button("btnScreenShot").Enabled);

                        // Of four writes only two pass the filter. The first message's trailing
                        // CR/LF is trimmed on save.
                        DebugOutputWriter.Write(kies.Id, "first\r\n");
                        DebugOutputWriter.Write(unlisted.Id, "unlisted");
                        DebugOutputWriter.Write(gone.Id, "gone");
                        DebugOutputWriter.Write(kies.Id, "second");
                        // Waits up to 5 seconds for both accepted messages before stopping, since
                        // delivery is asynchronous.
                        Assert.True(SpinWait.SpinUntil(() => received == 2, 5000));
                        Assert.NotNull(driver.ClickAndCloseDialog("btnEnd"));

                        string[] lines = File.ReadAllLines(Saved("KiesDebugMessage.txt"));
                        Assert.Equal(2, lines.Length);
                        // An exact first line shows that the unlisted and exited senders were
                        // dropped.
                        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}\t" + kies.Id + "\tKies\tfirst$", lines[0]);
                        Assert.EndsWith("\tKies\tsecond", lines[1]);
                        Assert.True(File.Exists(Saved("endScreen.png")));
                        Assert.True(driver.Button("btnStart").Enabled);

                        // A second run starts a new list, so its saved file is empty and the form
                        // stays open.
                        driver.Click("btnStart");
                        driver.ClickAndCloseDialog("btnEnd");
                        Assert.Empty(File.ReadAllLines(Saved("KiesDebugMessage.txt")));
                        Assert.False(driver.Form.IsDisposed);
                    }
                });
            }
            finally
            {
                // Unsubscribes so that later tests using the shared monitor do not keep raising
                // this counter.
                KiesDebugMonitor.GetKiesDebugMonitor().OnOutputDebugString -= count;
                kies.Kill();
                unlisted.Kill();
            }
        }

        [Fact]
        public void ScreenshotSavesThePictureAndSaysSo()
        {
            // Old screenshots are removed so exactly one file matches afterwards.
            foreach (string old in Directory.GetFiles(KiesPath.TempSaveDirectoryPath, "screenshot_*.png"))
                File.Delete(old);
            using (FormDriver driver = new FormDriver())
            {
                driver.Click("btnStart");
                Assert.Equal("Save Picture Complete!!", driver.ClickAndCloseDialog("btnScreenShot"));
            }
            string screenshot = Assert.Single(Directory.GetFiles(KiesPath.TempSaveDirectoryPath, "screenshot_*.png"));
            // Eight date digits, six time digits and a trailing underscore before the extension.
            Assert.Matches(@"screenshot_\d{8}_\d{6}_\.png$", screenshot);
        }

        [Fact]
        public void StopBundlesTheCollectedFilesAndInfoFilesIntoTheZip()
        {
            string applicationData = NewFolder();
            Directory.CreateDirectory(System.IO.Path.Combine(applicationData, "Kies"));
            File.WriteAllText(System.IO.Path.Combine(applicationData, "Kies", "KiesTrace.ini"), "trace");
            string zipFileName = System.IO.Path.Combine(NewFolder(), "bundle.zip");

            WithApplicationData(applicationData, () =>
            {
                // The calls of Form1.btnEnd_Click, in its order.
                KiesDebugMonitor monitor = KiesDebugMonitor.GetKiesDebugMonitor();
                monitor.FilteredProcessList = KiesDebugMonitor.DefaultFilterdProcessList;
                monitor.DebugInfoListUse = true;
                monitor.Start();
                // Ending right after starting stores no messages, yet Save still creates the file
                // that the zip must contain.
                monitor.End();
                monitor.Save(KiesPath.TempSaveDirectoryPath, "KiesDebugMessage");
                KiesInfoCollector.CopyKiesInfoFilesTo();
                ScreenCapture.Capture().Save(Saved("endScreen.png"), ImageFormat.Png);
                // The whole save folder is zipped recursively, so the copied info subfolder
                // appears as KiesInfo/ entries.
                new KiesLoggerZip().CreateZip(zipFileName, KiesPath.TempSaveDirectoryPath, true, "");
            });

            using (ZipArchive zip = ZipFile.OpenRead(zipFileName))
            {
                Assert.NotNull(zip.GetEntry("KiesDebugMessage.txt"));
                Assert.NotNull(zip.GetEntry("endScreen.png"));
                Assert.Equal("trace", new StreamReader(zip.GetEntry("KiesInfo/KiesTrace.ini").Open()).ReadToEnd());
            }
        }

        [Fact]
        public void ClosingWhileCollectingEndsTheMonitor()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.Click("btnStart");
                // Closes only this test's own handle, so the monitor's handle is the one keeping
                // the name alive.
                EventWaitHandle.OpenExisting("DBWIN_DATA_READY").Close();
            }
            // Once the form closes the name no longer opens, which shows that closing ended the
            // monitor and released its event.
            Assert.Throws<WaitHandleCannotBeOpenedException>(() => EventWaitHandle.OpenExisting("DBWIN_DATA_READY"));
        }
    }
}
