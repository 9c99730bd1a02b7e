/*
 * Holds one accepted debug message as a read-only record of when it was read, the sender's process
 * ID and name, and its text, and declares the handler type that receives each such record.
 */
using System;

namespace KiesLogger_CoreLibrary
{
    public delegate void KiesLoggerDebugStringHandler(DebugInfo debugInfo);

    /// <summary>
    /// One message received from the debug-output channel.
    /// </summary>
    public class DebugInfo
    {
        public DateTime Time { get; private set; }
        public int ProcessId { get; private set; }
        public string ProcessName { get; private set; }
        public string Message { get; private set; }

        public DebugInfo(DateTime time, int processId, string processName, string message)
        {
            Time = time;
            ProcessId = processId;
            ProcessName = processName;
            Message = message;
        }
    }
}
