/*
 * Captures the whole virtual desktop across all monitors into a new bitmap owned by the caller.
 * Copying starts at the virtual screen's origin, which can be negative.
 */
using System.Drawing;
using System.Windows.Forms;

namespace KiesLogger_CoreLibrary
{
    public static class ScreenCapture
    {
        /// <summary>
        /// 전체 데스크탑 화면을 캡쳐한다.
        /// </summary>
        public static Bitmap Capture()
        {
            Rectangle screen = SystemInformation.VirtualScreen;
            Bitmap bitmap = new Bitmap(screen.Width, screen.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(screen.Location, Point.Empty, screen.Size);
            }
            return bitmap;
        }
    }
}
