using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace KiesLogger
{
    static class Program
    {
        public static bool IsThisProcessFromKies = false;
        // A field, so that the mutex lives as long as the program and is not collected while it runs.
        static System.Threading.Mutex mtx;
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //이 코드 한줄로 어셈블리에 embedded된 dll을 리소스에서 찾는다.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            bool bLaunch = true;
            // 다른 프로세스에서 실행되었는지 체크한다.
            string[] cmdLine = Environment.GetCommandLineArgs();
            // Only a single argument counts, and "true" in any letter case marks a launch from the
            // other application. Such a launch skips the instance check and the running-process
            // check.
            if (cmdLine.Length == 2)
                IsThisProcessFromKies = cmdLine[1].ToLower().Equals("true");
            else
                IsThisProcessFromKies = false;
            if (false == IsThisProcessFromKies)
            {
                bool bIsSuccess = false;
                // 이미 실행중인 KiesLogger가 있는지 체크한다.
                mtx = new System.Threading.Mutex(true, typeof(Program).Assembly.FullName, out bIsSuccess);

                // The mutex is named after the assembly's full name, which includes the version,
                // so only the same build counts as already running.
                if (true == bIsSuccess)
                {
                    // 이미 실행중인 Kies가 있는지 체크한다.
                    System.Diagnostics.Process[] ps = System.Diagnostics.Process.GetProcesses();
                    foreach (System.Diagnostics.Process p in ps)
                    {
                        // Process names carry no .exe suffix. If the target is already running,
                        // the logger does not start, because tracing must be on before the target
                        // launches.
                        if (p.ProcessName.ToUpper() == "MSC.THUNDER.MAINSTAGE" || p.ProcessName.ToUpper() == "KIES")
                        {
                            MessageBox.Show("Kies를 다시 시작해주세요.Kies logger가 Kies보다 먼저 실행되어야 정상적으로 정보가 수집됩니다.");
                            bLaunch = false;
                            break;
                        }
                    }
                }
                else // 이미 실행중인 KiesLogger가 있다면 종료를 묻는다.
                {
                    // Yes closes the running one and this instance opens its window; No leaves the
                    // running one and this instance ends.
                    if (MessageBox.Show("이미 실행중입니다. 실행중인 Process를 종료할까요?", "KiesLogger", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process[] ps =
                            System.Diagnostics.Process.GetProcesses();
                        foreach (System.Diagnostics.Process p in ps)
                        {
                            if (p.ProcessName == "KiesLogger" &&
                                p.Id != System.Diagnostics.Process.GetCurrentProcess().Id)
                            {
                                p.CloseMainWindow();
                                break;
                            }
                        }
                        mtx.Close();
                    }
                    else
                        bLaunch = false;
                }
            }
            
            if (true == bLaunch)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
        }

        /// <summary>
        /// Loads a referenced DLL from the embedded resources. A name like "Foo, Version=...,
        /// Culture=..." becomes the resource "KiesLogger.DLL.Foo.dll". Returning null when it is
        /// absent lets normal resolution fail.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";
            Stream stream = executingAssembly.GetManifestResourceStream("KiesLogger.DLL." + assemblyName);
            byte[] dllData = null;

            if (stream == null) return null;
            dllData = new byte[stream.Length];
            stream.Read(dllData, 0, dllData.Length);
            stream.Dispose();

            return Assembly.Load(dllData);
          }
    }
}
