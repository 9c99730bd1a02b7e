/*
 * Runs one log-collection session for the Kies trace from a small window. On load it turns tracing
 * on through KiesLoggerHelper and picks Korean or English labels from the current culture. Start
 * saves a screenshot and starts a KiesDebugMonitor. Stop ends and saves that monitor, gathers info
 * files and a final screenshot into Path.TempSaveDirectoryPath, then zips that whole directory to
 * a file the user picks. The IsCollectingNow property keeps the buttons in step with the session,
 * and disposal stops a running session before calling KiesLoggerHelper.End.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using KiesLogger_CoreLibrary;
using System.Globalization;

namespace KiesLogger
{
    public partial class Form1 : Form
    {
        // 이 프로그램의 버젼
        private const double programVer = 0.00;

        private static int MaxlbLogMessageLength = 30;

        /// <summary>
        /// Assign through this property rather than _isCollectingNow, because only the setter
        /// refreshes the buttons; writing the field directly leaves them out of step with the
        /// session.
        /// </summary>
        private bool IsCollectingNow
        {
            get { return _isCollectingNow; }
            set
            {
                _isCollectingNow = value;
                UpdateButtonState(value);
            }
        }
        /// <summary>
        /// While idle, only Start is enabled; while collecting, only Stop and Screenshot are
        /// enabled.
        /// </summary>
        private void UpdateButtonState(bool value)
        {
            btnStart.Enabled = !value;
            btnEnd.Enabled = value;
            btnScreenShot.Enabled = value;
        }
        private bool _isCollectingNow = false;

        private List<string> _debugMessages = new List<string>();

        public Form1()
        {
            InitializeComponent();

            this.Load += new EventHandler(Form1_Load);
            this.Disposed += new EventHandler(Form1_Disposed);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The field already starts false, but only the setter applies the idle button state,
            // so it is assigned here once the controls exist.
            IsCollectingNow = false;

            // Kies Trace를 Enable시킨다.
            KiesLoggerHelper.Start();

            // The exact English name "Korean (Korea)" selects Korean text; every other culture
            // gets the English text.
            string systemLanguage = CultureInfo.CurrentCulture.EnglishName;
            
            if (systemLanguage == "Korean (Korea)")
            {
                lbScreenShotMessage.Text = "좀 더 많은 Debuging 정보를 제공하고자, 현재 화면을 캡쳐할 수 있습니다.";                
                lbState.Text = "로그 수집을 하시려면, '시작'버튼을 눌러주세요.\n재현을 끝마치면, 수집된 정보들을 저장하기 위해 '종료' 버튼을 눌러주세요.";
                btnScreenShot.Text = "화면 캡쳐";
                btnStart.Text = "시작";
                btnEnd.Text = "종료";
            }
            else
            {
                lbScreenShotMessage.Text = "You can Capture the screen for additional debug information.";
                lbState.Text = "To start Kies tracing, Click on Start button. \nAfter reproducing the problem, Click on Stop button to save log file on your PC";
                btnScreenShot.Text = "Screenshot";
                btnStart.Text = "Start";
                btnEnd.Text = "Stop";
            }           
            
            lbVer.Text = String.Format("Ver : {0}, dev : developer@example.com", 1.13);
            lbLogMessage.Text = "aaaa:";                
            btnScreenShot.Enabled = false;
            
        }

        /// <summary>
        /// A session still running when the form goes away is ended here without saving, and
        /// KiesLoggerHelper.End runs whether or not a session was active.
        /// </summary>
        private void Form1_Disposed(object sender, EventArgs e)
        {
            // 3. 로그수집을 종료한다.
            if (IsCollectingNow)
            {
                if (null != kiesDebugMonitor)
                    kiesDebugMonitor.End();
                IsCollectingNow = false;
            }

            // kies Trace를 복구한다.
            KiesLoggerHelper.End();
        }

        private KiesDebugMonitor kiesDebugMonitor;

        private void btnStart_Click(object sender, EventArgs e)
        {
            // 로그수집을 시작하기 전에 시작스크린을 저장한다.
            Bitmap startScreen = ScreenCapture.Capture();
            // Written into the temp directory that btnEnd_Click later zips in full, so it ends up
            // in the archive.
            startScreen.Save(string.Format("{0}/startScreen.png",
                Path.TempSaveDirectoryPath),
                System.Drawing.Imaging.ImageFormat.Png);
            startScreen.Dispose();

            // The monitor gets its process filter, its handler and its list setting before Start
            // is called.
            kiesDebugMonitor = KiesDebugMonitor.GetKiesDebugMonitor();
            kiesDebugMonitor.FilteredProcessList = KiesDebugMonitor.DefaultFilterdProcessList;
            // 1. 로그수집을 시작한다.
            kiesDebugMonitor.OnOutputDebugString += new KiesLoggerDebugStringHandler(kiesDebugMonitor_OnOutputDebugString);
            kiesDebugMonitor.DebugInfoListUse = true;
            kiesDebugMonitor.Start();
                IsCollectingNow = true;
        }
        void kiesDebugMonitor_OnOutputDebugString(DebugInfo debugInfo)
        {
        }

        /// <summary>
        /// The monitor is ended and saved only when a session is active, but the info files and the
        /// end screenshot are gathered on every click.
        /// </summary>
        private void btnEnd_Click(object sender, EventArgs e)
        {
            // 2. 로그수집을 종료한다.
            if (IsCollectingNow)
			{
				kiesDebugMonitor.End();
				kiesDebugMonitor.Save(Path.TempSaveDirectoryPath, "KiesDebugMessage");
                IsCollectingNow = false;
            }

            // kiesTrace관련 정보를 수집한다.
            KiesInfoCollector.CopyKiesInfoFilesTo();

            Bitmap endScreen = ScreenCapture.Capture();
            endScreen.Save(string.Format("{0}/endScreen.png", Path.TempSaveDirectoryPath),
                System.Drawing.Imaging.ImageFormat.Png);
            endScreen.Dispose();

            // 3. 수집한 로그파일들을 묶는다.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The suggested name is a local timestamp ending in an underscore, for example
            // "yyyyMMdd_HHmmss_" filled in to the second, so the user can append a suffix.
            saveFileDialog.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss_");
            saveFileDialog.Filter += "zip File (.zip)|*.zip";
                // If the dialog is cancelled, nothing is zipped and the form stays open, leaving
                // the collected files in the temp directory.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    KiesLoggerZip myZip = new KiesLoggerZip();
                    // 수집된 로그파일들을 묶는다.
                    myZip.CreateZip(saveFileDialog.FileName, Path.TempSaveDirectoryPath, true, "");
 
                        MessageBox.Show("Save Complete~!");
                        try
                        {
                            // Explorer opens on the folder that holds the new zip. Any failure to
                            // launch it is swallowed, so the form still closes.
                            System.Diagnostics.Process process = new System.Diagnostics.Process();
                            process.StartInfo.FileName = "explorer.exe";
                            process.StartInfo.Arguments = new System.IO.FileInfo(saveFileDialog.FileName).DirectoryName;
                            process.Start();
                        }
                        catch (Exception)
                        {
                        }

                    // Closing the form disposes it, which runs Form1_Disposed and calls
                    // KiesLoggerHelper.End.
                    this.Close();
                }
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The file name uses a timestamp precise to the second, so two captures taken within the
        /// same second write to the same file name.
        /// </summary>
        private void btnScreenShot_Click(object sender, EventArgs e)
        {
                Bitmap screenshot = ScreenCapture.Capture();
                screenshot.Save(
                    string.Format("{0}/screenshot_{1}.png",
                        Path.TempSaveDirectoryPath,
                        DateTime.Now.ToString("yyyyMMdd_HHmmss_")),
                    System.Drawing.Imaging.ImageFormat.Png);
                screenshot.Dispose();
                MessageBox.Show("Save Picture Complete!!");
        }
    }
}
