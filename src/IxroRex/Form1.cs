/*
 * Runs a launcher window built on Windows Forms. At startup it merges settings from config.xml and
 * config.local.xml, applies the chosen interface language, and then sends Console output to the
 * progress text box. startSimulator runs the simulator's batch file and echoes each line it
 * prints. downloadNewVersions fetches the launcher and then the simulator one after the other,
 * each through downloadToFile, which streams the body to disk and then writes a marker file. Work
 * off the UI thread reaches controls and the console only through Invoke.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace IxroRex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Declares the user32 SendMessage function so a raw window message can be posted to a
        /// window handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// In Win32, sending WM_NCLBUTTONDOWN with HT_CAPTION after ReleaseCapture makes Windows
        /// treat a mouse press as one on the title bar, so the window can be dragged.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        private System.ComponentModel.IContainer components = null;

        private string appVersion = "v3.0";
        private string launcherContent = "";
        private string simuladorContent = "";
        private bool updaterPendingVersion = false;
        private string simulatorVersionInstalled = "";
        private bool updaterReadyToInstall = false;
        private bool simulatorRaeadyToInstall = false;
        private bool formativePlanReadyToInstall = false;
        /// <summary>
        /// When true, downloadNewVersions fetches the launcher; the simulator has its own flag, and
        /// the two parts run independently.
        /// </summary>
        private bool updaterDownloadNewVersion = false;
        private bool simulatorDownloadNewVersion = false;
        private bool planFormativeDownloadNewVersion = false;
        /// <summary>
        /// Stays true while a launcher download is in progress. It is reset after the try/catch, so
        /// it goes back to false whether the download succeeds or fails.
        /// </summary>
        private bool updaterDownloadingVersion = false;
        private bool simulatorDownloadingVersion = false;
        private JObject finalBatchesObject = new JObject();
        private string simuladorSerialNumber = "";
        private int simulatorSwTypePrincipal;

        private List<IconInfo> icons;
        private Dictionary<PictureBox, Image> originalImages = new Dictionary<PictureBox, Image>();
        private Dictionary<PictureBox, Label> labelDictionary = new Dictionary<PictureBox, Label>();
        public Button IniciarButton { get; set; }

        /// <summary>
        /// These are static, so every Form1 instance shares them. Each download replaces the client
        /// and timer with new ones.
        /// </summary>
        static System.Timers.Timer timerLauncher;
        static HttpClient httpClientLauncher;
        static System.Timers.Timer timerSimulator;
        static HttpClient httpClientSimulator;

        public Form1()
        {
            string xmlFilePath = "config.xml";

            // Without config.xml the constructor shows the message and returns, so none of the
            // code below it runs.
            if (!File.Exists(xmlFilePath))
            {
                MessageBox.Show(Resources.textConfigFileMissing);
                return;
            }

            try
            {
                appSettings = new Dictionary<string, string>();
                // Files are read in this order, so a key in config.local.xml overwrites the same
                // key from config.xml; for example, a local language of "en" wins over a base
                // "es".
                foreach (string configFile in new[] { xmlFilePath, "config.local.xml" })
                {
                    if (File.Exists(configFile))
                    {
                        var configDoc = new XmlDocument();
                        configDoc.Load(configFile);
                        foreach (XmlNode node in configDoc.SelectNodes("/configuration/appSettings/add"))
                        {
                            // A node missing its key or value attribute throws here. The catch
                            // below handles it, and loading stops at that node.
                            appSettings[node.Attributes["key"].Value] = node.Attributes["value"].Value;
                        }
                    }
                }
                // El idioma guardado es el de la interfaz: Resources y Form1.resx se buscan en él.
                if (appSettings.TryGetValue("language", out string language))
                {
                    // This must run before InitializeComponent, because the designer's resource
                    // lookups use the current UI culture.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                }
            }
            catch (Exception e)
            {
                // This write happens before Console.SetOut, so it goes to the standard console and
                // not the progress box.
                Console.WriteLine("Se ha producido un error al leer el archivo de configuración: " + e.Message);
                MessageBox.Show(Resources.ErrorConfigFile);
            }

            InitializeComponent();
            // From here on, every Console.WriteLine goes to textBoxProgreso. That is why the code
            // wraps writes from other threads in Invoke.
            Console.SetOut(new TextBoxStreamWriterSlim(textBoxProgreso));
            Console.WriteLine("Iniciando aplicación...");
        }

        public void startSimulator()
        {
            try
            {
                // If simulatorPath is "C:\Sim", the working directory becomes "C:\Sim\Application"
                // and the file to run becomes "C:\Sim\Application\FinalBatch.bat". A missing key
                // throws KeyNotFoundException, which the catch below reports.
                string executablePath = appSettings["simulatorPath"] + "\\Application";
                string executableName = appSettings["simulatorPath"] + "\\Application\\FinalBatch.bat";

                // Invoke blocks until the UI thread has applied these changes, so the labels
                // update before the process starts.
                Invoke(new Action(() =>
                {
                    Console.WriteLine("Iniciando simulador...");
                    titleText.Text = Resources.TitleStartingSimulator;
                    descriptionText.Text = Resources.DescriptionStartingSimulator;
                    lblStartSim.Visible = false;
                    if (IniciarButton != null)
                    {
                        IniciarButton.Visible = false;
                    }
                }));

                Process process = new Process();
                // Redirecting standard output requires UseShellExecute to be false. CreateNoWindow
                // hides the batch file's console window.
                process.StartInfo = new ProcessStartInfo
                {
                    WorkingDirectory = executablePath,
                    FileName = executableName,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                // The process raises this event on a thread-pool thread. Each non-empty line is
                // marshalled to the UI thread before it is written.
                process.OutputDataReceived += (sender, e) =>
                {
                    if (!String.IsNullOrEmpty(e.Data))
                    {
                        Invoke(new Action(() => Console.WriteLine(e.Data)));
                    }
                };
                process.Start();
                // Reading starts without waiting for the process to exit, so this method returns
                // while the simulator keeps running.
                process.BeginOutputReadLine();
            }
            catch (Exception e)
            {
                Invoke(new Action(() => Console.WriteLine("Se ha producido un error al iniciar el simulador: " + e.Message)));
            }
        }

        /// <summary>
        /// Descarga en segundo plano las nuevas versiones del launcher y del simulador.
        /// </summary>
        private async Task downloadNewVersions(string launcherUrl, string simulatorUrl)
        {
            if (updaterDownloadNewVersion)
            {
                try
                {
                    updaterDownloadingVersion = true;
                    Invoke(new Action(() => labelLauncherEstado.Text = Resources.textDownloading));
                    httpClientLauncher = new HttpClient();
                    previousTimeLauncher = DateTime.Now;
                    // ResponseHeadersRead makes GetAsync return as soon as the headers arrive,
                    // which lets downloadToFile stream the body and report progress.
                    responseLauncher = await httpClientLauncher.GetAsync(launcherUrl, HttpCompletionOption.ResponseHeadersRead);
                    // This one-second timer fires launcherTimerElapsed during the download.
                    // downloadToFile starts it, then stops and disposes it.
                    timerLauncher = new System.Timers.Timer(1000);
                    timerLauncher.Elapsed += launcherTimerElapsed;
                    await downloadToFile(responseLauncher, launcherUrl, "newVersionReady.launcher", timerLauncher, launcherUpdateProgress);
                    Invoke(new Action(() =>
                    {
                        labelLauncherEstado.Text = Resources.LauncherNewVersionDownloaded;
                        btnUpdateLauncher.Enabled = true;
                        btnUpdateLauncher.Text = Resources.InstallNewVersion;
                    }));
                }
                catch (Exception ex)
                {
                    Invoke(new Action(() =>
                    {
                        Console.WriteLine("Se ha producido un error en la descarga del launcher: " + ex.Message);
                        labelLauncherEstado.Text = Resources.textError + ": " + ex.Message;
                    }));
                }
                updaterDownloadingVersion = false;
            }

            // This check runs after the launcher part has finished or failed. A launcher error is
            // caught above, so it does not stop the simulator download.
            if (simulatorDownloadNewVersion)
            {
                try
                {
                    simulatorDownloadingVersion = true;
                    Invoke(new Action(() =>
                    {
                        titleText.Text = Resources.TitleDownloadingNewVersion;
                        descriptionText.Text = Resources.DescriptionDownloadingNewVersion;
                        labelSimuladorEstado.Text = Resources.textDownloading;
                    }));
                    httpClientSimulator = new HttpClient();
                    previousTimeSimulator = DateTime.Now;
                    responseSimulator = await httpClientSimulator.GetAsync(simulatorUrl, HttpCompletionOption.ResponseHeadersRead);
                    timerSimulator = new System.Timers.Timer(1000);
                    timerSimulator.Elapsed += simuladorTimerElapsed;
                    await downloadToFile(responseSimulator, simulatorUrl, "newVersionReady.simulador", timerSimulator, simuladorUpdateProgress);
                    Invoke(new Action(() =>
                    {
                        titleText.Text = Resources.TitleDownloadCompleted;
                        descriptionText.Text = Resources.DescriptionDownloadCompleted;
                        labelSimuladorEstado.Text = Resources.SimulatorNewVersionDownloaded;
                        btnUpdateSimulador.Enabled = true;
                        btnUpdateSimulador.Text = Resources.InstallNewVersion;
                    }));
                }
                catch (Exception ex)
                {
                    Invoke(new Action(() =>
                    {
                        Console.WriteLine("Se ha producido un error en la descarga del simulador: " + ex.Message);
                        titleText.Text = Resources.textError;
                        descriptionText.Text = Resources.textError + ": " + ex.Message;
                        labelSimuladorEstado.Text = Resources.textError + ": " + ex.Message;
                    }));
                }
                simulatorDownloadingVersion = false;
            }
        }

        /// <summary>
        /// Saves the answer's body under the URL's file name, reporting progress, and writes that
        /// name into the newVersionReady marker once it is complete.
        /// </summary>
        private async Task downloadToFile(HttpResponseMessage response, string url, string markerFile, System.Timers.Timer timer, Action<long, long> updateProgress)
        {
            // A non-success status throws HttpRequestException here, before any file is created,
            // and the caller's catch reports it.
            response.EnsureSuccessStatusCode();
            // The body is saved under the name taken from the URL, relative to the current working
            // directory. FileMode.Create overwrites any existing file with that name.
            string fileName = jaltalorNet.GetFileNameFromUrl(url);
            // Without a Content-Length header the total is -1, and updateProgress receives that -1
            // as the total.
            long totalBytesToReceive = response.Content.Headers.ContentLength ?? -1;
            Invoke(new Action(() => Console.WriteLine("Descargando de: " + url)));

            using (Stream contentStream = await response.Content.ReadAsStreamAsync())
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                timer.Start();
                try
                {
                    byte[] buffer = new byte[8192];
                    long bytesReceived = 0;
                    int bytesRead;
                    // Reads may return fewer bytes than the buffer holds. For a 20000-byte body
                    // read as 8192, 8192 and 3616 bytes, updateProgress sees 8192, 16384 and 20000
                    // against a total of 20000.
                    while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await fileStream.WriteAsync(buffer, 0, bytesRead);
                        bytesReceived += bytesRead;
                        updateProgress(bytesReceived, totalBytesToReceive);
                    }
                }
                finally
                {
                    // The timer is stopped and disposed even when a read or write throws, so it
                    // never fires after the download ends.
                    timer.Stop();
                    timer.Dispose();
                }
            }

            // The marker is written only after both streams are closed and the loop has finished.
            // A failed download leaves no marker, and a finished one records the saved file name.
            File.WriteAllText(markerFile, fileName);
            Invoke(new Action(() => Console.WriteLine("Descarga finalizada: " + fileName)));
        }
    }
}
