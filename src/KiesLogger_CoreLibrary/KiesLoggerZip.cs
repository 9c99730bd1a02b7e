using ICSharpCode.SharpZipLib.Zip;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// Zips the collected files. FastZip.CreateZip(zipFileName, sourceDirectory, recurse, fileFilter)
    /// does the work; an empty filter takes every file.
    /// </summary>
    public class KiesLoggerZip : FastZip
    {
    }
}
