using System.IO;

namespace KiesLogger_CoreLibrary
{
    /// <summary>
    /// The folder that everything the logger collects is saved in. Stop zips this folder.
    /// </summary>
    public static class Path
    {
        // 사용자 임시 폴더 아래의 KiesLogger 폴더 (끝에 구분자 없음)
        public static string TempSaveDirectoryPath
        {
            get
            {
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "KiesLogger");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
