/*
 * Captures debug strings that other processes write through the named shared-memory handshake, and
 * passes on only those from processes whose names are in a filter list. Start creates or opens two
 * named auto-reset events and a 4096-byte mapped buffer, then runs a background loop. The loop
 * signals buffer-ready, waits for data-ready, copies out the sender ID and text, re-signals, and
 * hands the message to Receive. Receive filters the message, may store it, and raises the event.
 * End stops and joins the loop before freeing the handles. Save writes the stored list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// Receives the debug output (OutputDebugString) of the watched processes, as a debugger does,
    /// through the channel DBWIN_BUFFER_READY / DBWIN_DATA_READY / DBWIN_BUFFER.
    /// </summary>
    public class KiesDebugMonitor
    {
        private const int BufferSize = 4096;
        /// <summary>
        /// Milliseconds per wait, so the stop flag is rechecked at least this often and End's join
        /// takes about this long at most.
        /// </summary>
        private const int DataReadyTimeout = 100;

        // Program.cs가 찾는 Kies 프로세스 이름들
        public static readonly string[] DefaultFilterdProcessList = { "KIES", "MSC.THUNDER.MAINSTAGE" };

        /// <summary>
        /// The constructor is private, so every caller shares this one monitor with its filter,
        /// list and subscribers.
        /// </summary>
        private static KiesDebugMonitor _kiesDebugMonitor = new KiesDebugMonitor();

        public static KiesDebugMonitor GetKiesDebugMonitor()
        {
            return _kiesDebugMonitor;
        }

        public event KiesLoggerDebugStringHandler OnOutputDebugString;

        // 이 목록에 있는 프로세스의 메시지만 남긴다. (대소문자 무시)
        public string[] FilteredProcessList { get; set; }

        /// <summary>
        /// When false, messages reach only OnOutputDebugString subscribers and Save writes an empty
        /// file.
        /// </summary>
        public bool DebugInfoListUse { get; set; }

        private List<DebugInfo> _debugInfoList = new List<DebugInfo>();
        private EventWaitHandle _bufferReadyEvent;
        private EventWaitHandle _dataReadyEvent;
        private MemoryMappedFile _buffer;
        private Thread _monitorThread;
        private volatile bool _isStopRequested;

        private KiesDebugMonitor()
        {
            FilteredProcessList = DefaultFilterdProcessList;
        }

        public void Start()
        {
            // A new list on each Start, so Save after a restart writes only that run's messages.
            _debugInfoList = new List<DebugInfo>();
            // Writers open these same fixed names, so no message can arrive until they exist.
            _bufferReadyEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "DBWIN_BUFFER_READY");
            _dataReadyEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "DBWIN_DATA_READY");
            _buffer = MemoryMappedFile.CreateOrOpen("DBWIN_BUFFER", BufferSize);
            _isStopRequested = false;
            _monitorThread = new Thread(MonitorLoop);
            _monitorThread.IsBackground = true;
            _monitorThread.Start();
        }

        /// <summary>
        /// Requires an earlier Start. The thread is joined before the mapped file and events are
        /// released, so the loop never touches a disposed handle.
        /// </summary>
        public void End()
        {
            _isStopRequested = true;
            _monitorThread.Join();
            _buffer.Dispose();
            _dataReadyEvent.Close();
            _bufferReadyEvent.Close();
        }

        /// <summary>
        /// One tab-separated line per stored message: millisecond time, ID, name, text without
        /// trailing CR/LF. For example, "first\r\n" from process 1234 named abc gives
        /// "&lt;time&gt;\t1234\tabc\tfirst". An existing file is replaced.
        /// </summary>
        public void Save(string directoryPath, string fileName)
        {
            List<string> lines = new List<string>();
            foreach (DebugInfo debugInfo in _debugInfoList)
            {
                lines.Add(string.Format("{0}\t{1}\t{2}\t{3}",
                    debugInfo.Time.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                    debugInfo.ProcessId,
                    debugInfo.ProcessName,
                    debugInfo.Message.TrimEnd('\r', '\n')));
            }
            File.WriteAllLines(System.IO.Path.Combine(directoryPath, fileName + ".txt"), lines);
        }

        private void MonitorLoop()
        {
            // The first 4 of the 4096 bytes hold the sender ID, leaving 4092 for text.
            byte[] text = new byte[BufferSize - 4];
            using (MemoryMappedViewAccessor view = _buffer.CreateViewAccessor(0, BufferSize))
            {
                // Writers wait for this signal before writing, so without it nothing is ever sent.
                _bufferReadyEvent.Set();
                while (false == _isStopRequested)
                {
                    if (false == _dataReadyEvent.WaitOne(DataReadyTimeout))
                        continue;

                    // 처음 4바이트는 프로세스 ID, 나머지는 0으로 끝나는 ANSI 문자열
                    int processId = view.ReadInt32(0);
                    view.ReadArray(4, text, 0, text.Length);
                    // Text ends at the first zero byte, so "hi" followed by 0 gives length 2. With
                    // no zero byte, all 4092 bytes are decoded.
                    int length = Array.IndexOf(text, (byte)0);
                    string message = Encoding.Default.GetString(text, 0, length < 0 ? text.Length : length);
                    // The text is already copied, so the next writer may fill the buffer while
                    // this message is filtered.
                    _bufferReadyEvent.Set();

                    Receive(processId, message);
                }
            }
        }

        /// <summary>
        /// The name is looked up at receive time. A sender that has already exited makes
        /// GetProcessById throw, and its message is dropped.
        /// </summary>
        private void Receive(int processId, string message)
        {
            string processName;
            try
            {
                processName = Process.GetProcessById(processId).ProcessName;
            }
            catch (ArgumentException)
            {
                return; // 이미 종료된 프로세스
            }
            // The name must match a whole entry, ignoring case, so "abc" matches "ABC" but not
            // "abcd".
            if (false == Array.Exists(FilteredProcessList,
                name => string.Equals(name, processName, StringComparison.OrdinalIgnoreCase)))
                return;

            DebugInfo debugInfo = new DebugInfo(DateTime.Now, processId, processName, message);
            if (DebugInfoListUse)
                _debugInfoList.Add(debugInfo);
            // Subscribers run on the monitor thread, and no further message is read until they
            // return.
            if (null != OnOutputDebugString)
                OnOutputDebugString(debugInfo);
        }
    }
}
