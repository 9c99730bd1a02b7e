/*
 * Plays a message writer for tests. It opens the monitor's named events and buffer, which exist
 * only after the monitor starts. It waits for buffer-ready, writes an ID and zero-terminated text,
 * and signals data-ready. It can also start a long-sleeping process under a chosen name.
 */
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;
using Xunit;

namespace KiesLogger.Tests
{
    /// <summary>
    /// Plays the writer's side of the debug-output channel, as a process's OutputDebugString does.
    /// </summary>
    internal static class DebugOutputWriter
    {
        public static void Write(int processId, string text)
        {
            using (EventWaitHandle bufferReady = EventWaitHandle.OpenExisting("DBWIN_BUFFER_READY"))
            using (EventWaitHandle dataReady = EventWaitHandle.OpenExisting("DBWIN_DATA_READY"))
            using (MemoryMappedFile buffer = MemoryMappedFile.OpenExisting("DBWIN_BUFFER"))
            using (MemoryMappedViewAccessor view = buffer.CreateViewAccessor(0, 4096))
            {
                // Each Write waits until the monitor has copied the previous message, so
                // successive writes never overwrite each other.
                Assert.True(bufferReady.WaitOne(5000), "the monitor never signalled DBWIN_BUFFER_READY");
                // The appended zero byte is where the monitor's reader stops.
                byte[] bytes = Encoding.Default.GetBytes(text + "\0");
                view.Write(0, processId);
                view.WriteArray(4, bytes, 0, bytes.Length);
                dataReady.Set();
            }
        }

        /// <summary>Starts a process that the monitor sees under the given name.</summary>
        public static Process StartProcessNamed(string name)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name);
            // The monitor sees the copied file's name, so copying to <temp>/name yields the
            // process name name; the argument 60 keeps it alive a minute.
            File.Copy("/bin/sleep", path, true);
            return Process.Start(new ProcessStartInfo(path, "60") { UseShellExecute = false });
        }
    }
}
