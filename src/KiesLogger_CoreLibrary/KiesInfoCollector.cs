using System;
using System.IO;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// Copies the watched application's info files into the logger's folder.
    /// </summary>
    public static class KiesInfoCollector
    {
        public static void CopyKiesInfoFilesTo()
        {
            string kiesInfoPath = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Kies");
            // Kies 정보 폴더가 없으면 복사할 것이 없다.
            if (false == Directory.Exists(kiesInfoPath))
                return;

            string targetPath = System.IO.Path.Combine(Path.TempSaveDirectoryPath, "KiesInfo");
            Directory.CreateDirectory(targetPath);
            foreach (string file in Directory.GetFiles(kiesInfoPath))
            {
                File.Copy(file, System.IO.Path.Combine(targetPath, System.IO.Path.GetFileName(file)), true);
            }
        }
    }
}
