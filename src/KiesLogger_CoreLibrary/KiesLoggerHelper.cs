/*
 * Forces a per-user registry value to DWORD 1 and later puts back what was there. Start records
 * the old value and its kind, creating the key if it is missing. End rewrites that value with its
 * original kind, or deletes it if it did not exist. All of this state is static, so only one
 * Start/End pair is tracked at a time.
 */
using Microsoft.Win32;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// Turns the watched application's trace setting on, and puts it back as it was.
    /// </summary>
    public static class KiesLoggerHelper
    {
        private const string KiesKeyPath = "Software\\Kies";
        private const string TraceValueName = "Trace";

        /// <summary>
        /// Unless Start has run, End does nothing, so the value is never changed without a saved
        /// original.
        /// </summary>
        private static bool _isStarted = false;
        private static object _oldTraceValue = null;
        private static RegistryValueKind _oldTraceValueKind = RegistryValueKind.DWord;

        // Kies Trace를 Enable시킨다.
        public static void Start()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KiesKeyPath))
            {
                // A null here means the value was absent, which is what makes End delete it rather
                // than rewrite it.
                _oldTraceValue = key.GetValue(TraceValueName);
                if (null != _oldTraceValue)
                    _oldTraceValueKind = key.GetValueKind(TraceValueName);
                key.SetValue(TraceValueName, 1, RegistryValueKind.DWord);
            }
            _isStarted = true;
        }

        // Start 이전의 Kies Trace 값으로 복구한다.
        public static void End()
        {
            if (false == _isStarted)
                return;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KiesKeyPath))
            {
                if (null == _oldTraceValue)
                    key.DeleteValue(TraceValueName, false);
                else
                    key.SetValue(TraceValueName, _oldTraceValue, _oldTraceValueKind);
            }
            _isStarted = false;
        }
    }
}
