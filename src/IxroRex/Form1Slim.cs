/*
 * Runs a borderless launcher window that, once loaded, reads local settings and collects machine
 * and installed-version details through jaltalorHW and jaltalorSW. It sends those details as JSON
 * to the server named by sfm_url and sfm_method, and uses the reply to decide whether to download,
 * install or start the launcher and the simulator. The constructor fills appSettings from
 * config.xml, with config.local.xml overriding it. Form1_Load places the window on a screen and
 * calls beginApp, which runs the startup steps in order, each gated by the shared
 * continueApplication flag. A download leaves a marker file holding the archive name, and a later
 * start installs from it. Progress and speed labels are fed by the download loops and by
 * one-second timers through static byte counters, while background work reaches the controls
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using Newtonsoft.Json;
using Timer = System.Timers.Timer;
using TextBox = System.Windows.Forms.TextBox;
using Newtonsoft.Json.Linq;
using PictureBox = System.Windows.Forms.PictureBox;
using System.Security.Principal;
using System.Linq;

namespace IxroRex
{
    /// <summary>
    /// The form builds its own controls in code, and several control Name values are looked up as
    /// strings at run time. ActualizarLabelChecked relies on names such as lblInternetChecked, and
    /// the icon enable and disable loops rely on the appButton prefix, so renaming those controls
    /// changes behaviour.
    /// </summary>
    public class Form1Slim : Form
    {
        

        /// <summary>
        /// SendMessage and ReleaseCapture are used together only by Form1_MouseDown, which lets the
        /// user drag the borderless window from its background.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION tells Windows that a left button went down on a
        /// title bar. Windows then starts its normal window-move loop, even though this form has no
        /// border or caption.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        private PictureBox closeImg;
        private PictureBox logoFenbeto;
        private Label titleText;
        private Label descriptionText;
        private PictureBox logoProducto;
        private TextBox textBoxProgreso;
        /// <summary>
        /// The constructor makes _writer the Console.Out, so every Console.WriteLine in this class
        /// lands in textBoxProgreso. Background threads wrap those calls in Invoke so that the
        /// write runs on the UI thread.
        /// </summary>
        private System.IO.TextWriter _writer;
        private Label textAppName;
        private Button btnUpdateLauncher;
        private Label versionDLProgress;
        private Label versionDLSpeed;
        private Label versionDLPorcentaje;
        private Label labelSimulador;
        private Label labelPlanFormativo;
        private Label labelSimuladorEstado;
        private ProgressBar versionProgreso;
        private Label labelLauncher;
        private ProgressBar planFormativoProgreso;
        private Label labelPlanFormativoEstado;
        private Label label2;
        private Label label3;
        private Label label4;
        private ProgressBar launcherProgreso;
        private Label labelLauncherEstado;
        private Label launcherDLPorcentaje;
        private Label launcherDLSpeed;
        private Label launcherDLProgress;
        private Label appTitle;
        private Label labelAppVersion;

        /// <summary>
        /// LoadIcons fills icons from the startOptions section of config.xml. In auto start mode
        /// LoadIcons is not called, so icons stays null.
        /// </summary>
        private List<IconInfo> icons;

         /// <summary>
         /// The launcher download and the simulator download each own one timer, one client and one
         /// set of byte counters. The download loop writes the bytesReceived counter and the timer
         /// handler reads it every second, so each pair must stay with its own download.
         /// </summary>
         static Timer timerLauncher;
         static HttpClient httpClientLauncher;

         static Timer timerSimulator;
         static HttpClient httpClientSimulator;

        /// <summary>
        /// The previousBytesReceived and previousTime values keep what was seen at the last timer
        /// tick. Each tick uses them to compute bytes per second since that tick.
        /// </summary>
        static long previousBytesReceivedSimulator = 0;
        static long bytesReceivedSimulator = 0;
        DateTime previousTimeSimulator;
        static long previousBytesReceivedLauncher = 0;
        static long bytesReceivedLauncher = 0;
        DateTime previousTimeLauncher;

        /// <summary>
        /// These responses are null until their download starts. The timer handlers skip work while
        /// they are null, and otherwise read the total size from their ContentLength header.
        /// </summary>
        HttpResponseMessage responseLauncher;
        HttpResponseMessage responseSimulator;

        /// <summary>
        /// appVersion is shown in the header and sent to the server. Any textual difference from
        /// launcher_required_version in the reply triggers a launcher download, not only a higher
        /// version number.
        /// </summary>
        private string appVersion = "v3.0";
        private string appDownloadURL = "";
        private bool updaterPendingVersion = false;
        private string simulatorVersionInstalled = "";
        /// <summary>
        /// continueApplication gates every startup step in beginApp and every stage of
        /// installSimulatorNewVersion. A failing step sets it to false and the later steps are
        /// skipped. The install task resets it to true when it begins.
        /// </summary>
        private bool continueApplication = true;
        /// <summary>
        /// The Downloading flags let closeImg_Click warn before the application exits. The
        /// DownloadNewVersion flags come from comparing the server's versions with the installed
        /// ones, and they decide whether the download methods do anything.
        /// </summary>
        private bool updaterDownloadingVersion = false;
        private bool simulatorDownloadingVersion = false;
        private bool updaterDownloadNewVersion = false;
        private bool simulatorDownloadNewVersion = false;
        /// <summary>
        /// While simulatorInstallingVersion is true, the close button refuses to exit the
        /// application.
        /// </summary>
        private bool simulatorInstallingVersion = false;
        /// <summary>
        /// The ReadyToInstall flags are set only in beginApp, when a marker file left by an earlier
        /// download is found.
        /// </summary>
        private bool updaterReadyToInstall = false;
        private bool simulatorRaeadyToInstall = false;
        private Label lblAnydesk;
        public Button IniciarButton { get; set; }
        /// <summary>
        /// appSettings stays null when config.xml is missing, because the constructor returns
        /// before creating it. Every later lookup assumes that the dictionary exists and holds the
        /// key being read.
        /// </summary>
        private Dictionary<string, string> appSettings = null;

        /// <summary>
        /// originalImages keeps each app icon's first image, so enable and disable rebuild the icon
        /// from that image rather than from an already processed copy. labelDictionary links each
        /// icon to the caption label created with it.
        /// </summary>
        private Dictionary<PictureBox, Image> originalImages = new Dictionary<PictureBox, Image>();
        private Dictionary<PictureBox, Label> labelDictionary = new Dictionary<PictureBox, Label>();
        private Button btnUpdateSimulador;
        private Button btUpdatePlanFormativo;
        private Label lblInternetConnected;
        private Label lblSFMConnected;
        private Label lblTelematicsConnected;
        private Label lblInternetChecked;
        private Label lblSFMChecked;
        private Label lblTelematicsChecked;
        private Label lblStatus;
        private Label lblHWID;
        private Label lblSerialNumber;

        /// <summary>
        /// launcherContent and simuladorContent hold the archive names read from the marker files
        /// at startup. simulator_new_version keeps the server's required simulator version, so the
        /// installed-version label can show it after a successful install.
        /// </summary>
        private string launcherContent = "";
        private string simuladorContent = "";
        private string simulator_new_version = "";
        private Label lblLauncherVersion;
        private Label lblNewLauncherVersion;
        private Label lblSimuladorNewVersion;
        private Label lblSimuladorVersion;
        private Label lblStartSim;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls and redirects console output into the log box, then loads settings.
        /// Every add node of config.xml is read first, and config.local.xml, when present,
        /// overrides keys one by one.
        /// </summary>
        public Form1Slim()
        {
            InitializeComponent();
            // InitializeComponent must run first because the writer wraps textBoxProgreso. The
            // writer must exist before the first Console.WriteLine.
            _writer = new TextBoxStreamWriterSlim(textBoxProgreso);
            Console.SetOut(_writer);
            Console.WriteLine("Iniciando aplicación...");
            string xmlFilePath = "config.xml";

            if (!File.Exists(xmlFilePath))
            {
                // The message box appears during construction, before the window is shown. The
                // form still opens, with appSettings left null.
                MessageBox.Show("El archivo de configuración no existe.");
                return;
            }

            try
            {
                var configDoc = new XmlDocument();
                configDoc.Load(xmlFilePath);
                var nodes = configDoc.SelectNodes("/configuration/appSettings/add");

                appSettings = new Dictionary<string, string>();

                foreach (XmlNode node in nodes)
                {
                    // Each add node needs both a key attribute and a value attribute. A missing
                    // attribute throws into the catch below, leaving appSettings with only the
                    // keys read so far.
                    string key = node.Attributes["key"].Value;
                    string value = node.Attributes["value"].Value;
                    // Add throws on a key repeated within config.xml, which also ends loading
                    // through the catch. The local file uses the indexer instead, so it can
                    // replace keys.
                    appSettings.Add(key, value);
                }

                string xmlLocalFilePath = "config.local.xml";

                if (File.Exists(xmlLocalFilePath))
                {
                    Console.WriteLine("Archivo de configuración local encontrado.");
                    var LocalconfigDoc = new XmlDocument();
                    LocalconfigDoc.Load(xmlLocalFilePath);
                    var nodesLocal = LocalconfigDoc.SelectNodes("/configuration/appSettings/add");

                    foreach (XmlNode node in nodesLocal)
                    {
                        string key = node.Attributes["key"].Value;
                        string value = node.Attributes["value"].Value;
                        // Indexer assignment lets local values win and also adds keys that
                        // config.xml lacks. For example, debug=false in config.xml and debug=true
                        // here gives true.
                        appSettings[key] = value;
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or parse error ends up here, and the settings stored before the error
                // remain.
                Console.WriteLine("Se ha producido un error al leer el archivo de configuración: " + e.Message);
                MessageBox.Show("Error al leer el archivo de configuración");
            }
        }

        /// <summary>
        /// Centers the first open form on a chosen screen, then starts beginApp without awaiting
        /// it.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e) {
            Screen[] screens = Screen.AllScreens;
            // Screens are ordered by the left edge of their working area, so index 0 is the
            // leftmost screen and launcherScreenPos counts from the left.
            Screen[] sortedScreens = screens.OrderBy(screen => screen.WorkingArea.Left).ToArray();

            // When launcherScreenMode is auto, the screen is chosen from the screen count. Any
            // other value reads a zero-based index from launcherScreenPos.
            if (appSettings["launcherScreenMode"] == "auto")
            {
                // With three or more screens the second screen from the left is used. With one or
                // two screens the leftmost is used.
                if (sortedScreens.Length > 2)
                {
                    Screen secondScreen = sortedScreens[1];
                    var myForm = Application.OpenForms[0];
                    myForm.StartPosition = FormStartPosition.Manual;
                    myForm.Location = secondScreen.Bounds.Location;
                    // Centering adds half of the free space on each axis to the screen origin. For
                    // example, a 1450 by 840 form on a 1920 by 1080 screen that starts at (1920,0)
                    // lands at (2155,120).
                    myForm.Location = new Point(
                        myForm.Location.X + (secondScreen.Bounds.Width - myForm.Width) / 2,
                        myForm.Location.Y + (secondScreen.Bounds.Height - myForm.Height) / 2
                    );
                }
                else
                {
                    Screen firstScreen = sortedScreens[0];
                    var myForm = Application.OpenForms[0];
                    myForm.StartPosition = FormStartPosition.Manual;
                    myForm.Location = firstScreen.Bounds.Location;
                    myForm.Location = new Point(
                        myForm.Location.X + (firstScreen.Bounds.Width - myForm.Width) / 2,
                        myForm.Location.Y + (firstScreen.Bounds.Height - myForm.Height) / 2
                    );
                }
            }
            else
            {
                // Convert.ToInt32 throws on a non-numeric value, and that exception is not caught
                // in this method. An index outside the screen list only logs a message and leaves
                // the default position.
                int screenIndex = Convert.ToInt32(appSettings["launcherScreenPos"]);

                if (screenIndex >= 0 && screenIndex < sortedScreens.Length)
                {
                    Screen selectedScreen = sortedScreens[screenIndex];
                    var myForm = Application.OpenForms[0];
                    myForm.StartPosition = FormStartPosition.Manual;
                    myForm.Location = selectedScreen.Bounds.Location;
                    myForm.Location = new Point(
                        myForm.Location.X + (selectedScreen.Bounds.Width - myForm.Width) / 2,
                        myForm.Location.Y + (selectedScreen.Bounds.Height - myForm.Height) / 2
                    );
                }
                else
                {
                    Console.WriteLine("Número de pantalla no válido.");
                }
            }

            // beginApp is async void, so Load returns at beginApp's first await and the window
            // appears while startup continues.
            beginApp();
        }

        /// <summary>
        /// Runs the startup sequence on the UI thread in this order: marker files, connection
        /// checks, machine data, installed version, batch configuration, server check, and then
        /// install, start or download. Each await resumes on the UI thread, which is why the
        /// control updates in this method need no Invoke.
        /// </summary>
        private async void beginApp()
        {
            // Waiting 1.5 seconds first lets Load finish and the window paint its initial texts
            // before any label changes.
            await Task.Delay(1500);
            this.labelAppVersion.Text = appVersion;
            lblLauncherVersion.Text = "Versión instalada: " + appVersion;

            string launcherFilePath = "newVersionReady.launcher";
            string simuladorFilePath = "newVersionReady.simulador";

            // Only the exact string true shows the log box. ProcessCmdKey can still toggle the box
            // later.
            if (appSettings["debug"] == "true")
            {
                textBoxProgreso.Visible = true;
            }
            else
            {
                textBoxProgreso.Visible = false;
            }

            // A marker file means an earlier run finished a download, and its text is the archive
            // name. Finding it here only arms the install, which runs after the server step
            // completes.
            if (File.Exists(launcherFilePath))
            {
                launcherContent = System.IO.File.ReadAllText(launcherFilePath);
                Console.WriteLine("Hay una versión lista para instalar del Launcher: " + launcherContent);
                this.labelLauncherEstado.Text = "Nueva versión descargada. Esperando para instalar...";
                updaterReadyToInstall = true;
                this.btnUpdateLauncher.Enabled = true;
                this.btnUpdateLauncher.Text = "Instalar nueva versión";
            }

            if (File.Exists(simuladorFilePath))
            {
                simuladorContent = System.IO.File.ReadAllText(simuladorFilePath);
                Console.WriteLine("Hay una versión lista para instalar del simulador: " + simuladorContent);
                this.labelSimuladorEstado.Text = "Nueva versión descargada. Esperando para instalar...";
                simulatorRaeadyToInstall = true;
                this.btnUpdateSimulador.Enabled = true;
                this.btnUpdateSimulador.Text = "Instalar nueva versión";
            }

            // The connection check runs on a thread-pool thread and is never awaited. It loops
            // every ten minutes for the life of the process and updates labels through Invoke.
            Task checkConnectionTask = Task.Run(() => checkConnection(this));
            string hwid = "";

            try
            {
                this.titleText.Text = "Consultando información del equipo...";
                this.descriptionText.Text = "Estamos leyendo la información del equipo para continuar con el proceso";

                // A failure while reading machine data stops the whole startup:
                // continueApplication becomes false, and every later step is skipped, including
                // starting the simulator.
                jaltalorHW.loadComputerInfo();
                hwid = jaltalorHW.getHWID();
                this.lblHWID.Text = "HWID: " + hwid;
                this.lblAnydesk.Text = jaltalorHW.anydeskID;
                Console.WriteLine("HWID del equipo: " + hwid);
            }
            catch (Exception e)
            {
                Console.WriteLine("Se ha producido un error al consultar la información del equipo: " + e.Message);
                this.titleText.Text = "Se ha producido un error al consultar la información del equipo";
                this.titleText.ForeColor = Color.Red;
                this.descriptionText.Text = "Error: " + e.Message;
                MessageBox.Show("Se ha producido un error al consultar la información del equipo.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                continueApplication = false;
            }

            if (continueApplication)
            {
                try
                {
                    this.titleText.Text = "Consultando información de la versión instalada...";
                    this.descriptionText.Text = "Consultando versión instalada";
                    // The installed version string is later compared, as plain text, with the
                    // server's simulator_required_version.
                    simulatorVersionInstalled = jaltalorSW.getSimVersionInstalled(appSettings["simulatorPath"]);
                    this.lblSimuladorVersion.Text = "Versión instalada: " + simulatorVersionInstalled;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Se ha producido un error al consultar la versión instalada: " + e.Message);
                    this.titleText.Text = "Se ha producido un error al consultar la versión instalada";
                    this.titleText.ForeColor = Color.Red;
                    this.descriptionText.Text = "Error: " + e.Message;
                    MessageBox.Show("Se ha producido un error al consultar la versión instalada.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    continueApplication = false;
                }

                if (continueApplication)
                {
                    List<FinalBatch> finalBatches = new List<FinalBatch>();

                    try
                    {
                        this.descriptionText.Text = "Consultando configuración de la versión";
                        // If this call throws, finalBatches stays an empty list, and the same
                        // throw ends startup through continueApplication.
                        finalBatches = jaltalorSW.getFinalBatchConfiguration(appSettings["simulatorPath"]);
                    } catch (Exception e)
                    {
                        Console.WriteLine("Se ha producido un error al consultar la configuración de la versión: " + e.Message);
                        this.titleText.Text = "Se ha producido un error al consultar la configuración de la versión";
                        this.titleText.ForeColor = Color.Red;
                        this.descriptionText.Text = "Error: " + e.Message;
                        MessageBox.Show("Se ha producido un error al consultar la configuración de la versión.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continueApplication = false;
                    }


                    if (continueApplication) {
                        // These locals hold the server reply. When no reply arrives they keep
                        // their defaults, so every allow flag is false and no download starts.
                        bool connectedSFM = false;
                        bool validatedSFM = false;
                        string returnCode = "";
                        string returnMessage = "";
                        string serialNumber = "";
                        string launcher_required_version = "";
                        string launcher_version_url = "";
                        string simulator_required_version = "";
                        string simulator_version_url = "";
                        string grantedDays = "";
                        string authentication_type = "";
                        string requires_user_authorization = "";
                        string restart_when_ready = "";
                        Boolean allowDownloadLauncher = false;
                        Boolean allowUpdateLauncher = false;
                        Boolean allowDownloadSimulator = false;
                        Boolean allowUpdateSimulator = false;

                        string batchInterval = "";
                        string sendTelemetryType = "";
                        string swTypePrincipal = "";

                        try
                        {
                            Console.WriteLine("Construyendo request para SFM");
                            this.titleText.Text = "Espere...";
                            this.descriptionText.Text = "Estamos preparando la validación con SFM";

                            JArray finalBatchesArray = new JArray();

                            // Each batch becomes an object holding its file name and three
                            // parameter values looked up by fixed keys. A failing lookup ends the
                            // whole server step through the outer catch, which shows the default
                            // logo and lets startup continue without update flags.
                            foreach (FinalBatch finalBatch in finalBatches)
                            {
                                JObject finalBatchObject = new JObject(
                                    new JProperty("nombre", finalBatch.FileName),
                                    new JProperty("productModel", finalBatch.ParameterValues["-Configuration_ProductModel"]),
                                    new JProperty("country", finalBatch.ParameterValues["-Configuration_Country"]),
                                    new JProperty("language", finalBatch.ParameterValues["-Configuration_Language"])
                                );
                                finalBatchesArray.Add(finalBatchObject);
                            }

                            // The batch array is wrapped in an object under finalBatches, and the
                            // request places that object under finalBatches again, so the JSON
                            // nests the key twice.
                            JObject finalBatchesObject = new JObject(new JProperty("finalBatches", finalBatchesArray));

                            JObject updaterCheckRequest = new JObject(
                                new JProperty("hwid", hwid),
                                new JProperty("computerModel", jaltalorHW.computerModel),
                                new JProperty("computerName", jaltalorHW.computerName),
                                new JProperty("cpu", jaltalorHW.cpuModel),
                                new JProperty("gfx", jaltalorHW.gfxModel),
                                new JProperty("ram", jaltalorHW.memoryIntalled),
                                new JProperty("ramVirtual", jaltalorHW.virtualMemory),
                                new JProperty("freeSpace", jaltalorHW.spaceFree),
                                new JProperty("anydeskID", jaltalorHW.anydeskID),
                                new JProperty("imageVersion", jaltalorHW.imageVersion),
                                new JProperty("swVersion", jaltalorSW.simVersionInstalled),
                                new JProperty("updaterVersion", appVersion),
                                new JProperty("updaterPendingVersion", updaterPendingVersion),
                                new JProperty("finalBatches", finalBatchesObject)
                            );

                            string requestSFM = updaterCheckRequest.ToString(Newtonsoft.Json.Formatting.Indented);
                            Console.WriteLine("Preparado request para SFM" + requestSFM);
                            this.titleText.Text = "Esperando respuesta del servidor...";
                            this.descriptionText.Text = "Estamos validando el simulador y esperando datos de actualización";
                            // The request text is sent with the URL and method taken from
                            // settings. Any exception from the call goes to the outer catch, and
                            // startup still continues without updates.
                            string responseSFM = await jaltalorNet.SendRequestUpdaterCheck(appSettings["sfm_url"], appSettings["sfm_method"], requestSFM);

                            try
                            {
                                // An empty reply is treated as no connection, and every flag keeps
                                // its default.
                                if (responseSFM != "")
                                {
                                    connectedSFM = true;

                                    // Fields are read through dynamic access. A value that cannot
                                    // convert to the target type throws and ends reading in the
                                    // inner catch, which keeps the values assigned up to that
                                    // point.
                                    dynamic responseObject = JsonConvert.DeserializeObject<dynamic>(responseSFM);

                                    returnCode = responseObject.return_code;
                                    returnMessage = responseObject.return_message;
                                    serialNumber = responseObject.serialNumber;
                                    launcher_required_version = responseObject.launcher_required_version;
                                    launcher_version_url = responseObject.launcher_version_url;
                                    simulator_required_version = responseObject.simulator_required_version;
                                    // Unlike the other values, simulator_new_version is a field,
                                    // because installSimulatorNewVersion shows it after
                                    // installing.
                                    simulator_new_version = responseObject.simulator_required_version;
                                    simulator_version_url = responseObject.simulator_version_url;
                                    grantedDays = responseObject.granted_days;
                                    authentication_type = responseObject.authentication_type;
                                    requires_user_authorization = responseObject.requires_user_authorization;
                                    restart_when_ready = responseObject.restart_when_ready;
                                    allowDownloadLauncher = responseObject.launcher_download;
                                    allowUpdateLauncher = responseObject.launcher_update;
                                    allowDownloadSimulator = responseObject.simulator_download;
                                    allowUpdateSimulator = responseObject.simulator_update;
                                    batchInterval = responseObject.batch_interval;
                                    sendTelemetryType = responseObject.sendTelemetryType;
                                    swTypePrincipal = responseObject.sw_typePrincipal;

                                    // The logo file name comes from sw_typePrincipal. For example,
                                    // a value of abc looks for img/logo_abc.png.
                                    string nuevaImagenProducto = "img/logo_" + swTypePrincipal + ".png";
                                    string nuevoArchivo = "logo_default.png";

                                    // Sin la imagen del producto se muestra el logo por defecto y se sigue leyendo la respuesta
                                    if (!File.Exists(nuevaImagenProducto))
                                    {
                                        nuevaImagenProducto = nuevoArchivo;
                                    }
                                    logoProducto.Image = Image.FromFile(nuevaImagenProducto);
                                    logoProducto.Visible = true;

                                    // When a product logo was found, it is copied over
                                    // logo_default.png. The catch blocks and later runs without a
                                    // matching file then show the last known product logo.
                                    if (nuevaImagenProducto != nuevoArchivo)
                                    {
                                        File.Copy(nuevaImagenProducto, nuevoArchivo, true);
                                    }
                                    
                                    this.lblSerialNumber.Text = "Serial Number: " + serialNumber;

                                    // Both the download permission and the update permission must
                                    // be true, and the required version must differ as text from
                                    // appVersion. For example, v3.0 against v3.1 downloads, while
                                    // v3.0 against v3.0 does not.
                                    if (allowDownloadLauncher && allowUpdateLauncher) {
                                        if (appVersion != launcher_required_version) {
                                            this.lblNewLauncherVersion.Text = "Nueva versión: " + launcher_required_version;
                                            updaterDownloadNewVersion = true;
                                        }
                                    }

                                    // The simulator follows the same rule, comparing against the
                                    // version read from disk. This flag also blocks the auto start
                                    // further down, so a pending download keeps the current
                                    // version from being launched automatically.
                                    if (allowDownloadSimulator && allowUpdateSimulator) {
                                        if (simulatorVersionInstalled != simulator_required_version) {
                                            simulatorDownloadNewVersion = true;
                                            this.lblSimuladorNewVersion.Text = "Nueva versión: " + simulator_required_version;
                                        }
                                    } 

                                }
                                else
                                {
                                    connectedSFM = false;
                                    validatedSFM = false;

                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("Se ha producido un error al recibir respuesta de SFM: " + e.Message);
                                string nuevaImagenProducto = "logo_default.png";
                                logoProducto.Image = Image.FromFile(nuevaImagenProducto);
                                logoProducto.Visible = true;
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Se ha producido un error en la conexión con SFM: " + e.Message);
                            string nuevaImagenProducto = "logo_default.png";
                            logoProducto.Image = Image.FromFile(nuevaImagenProducto);
                            logoProducto.Visible = true;
                        }

                    // A pending install takes precedence over starting anything. The launcher
                    // install goes first and exits the application on success, so a waiting
                    // simulator install runs here only when no launcher install is pending.
                    if (continueApplication)
                        {
                            if (updaterReadyToInstall || simulatorRaeadyToInstall)
                            {
                                if (updaterReadyToInstall)
                                {
                                    installLauncherNewVersion();
                                }
                                else if (simulatorRaeadyToInstall)
                                {
                                    installSimulatorNewVersion();
                                }
                            }
                            else
                            {
                                // In auto mode a single INICIAR button is created in code. In any
                                // other mode the configured app icons are built and shown instead.
                                if (appSettings["simulatorStartMode"] == "auto") {
                                    this.lblStartSim.Text = "Puedes iniciar el simulador si lo deseas pulsando el botón iniciar";
                                    this.lblStartSim.Visible = true;

                                    Button iniciarButton = new Button();

                                    iniciarButton.Text = "INICIAR";
                                    iniciarButton.Name = "btnIniciar";
                                    iniciarButton.Width = 250;
                                    iniciarButton.Height = 75;
                                    iniciarButton.BackColor = Color.White;
                                    iniciarButton.ForeColor = Color.Black;
                                    iniciarButton.Font = new Font(iniciarButton.Font.FontFamily, 24, FontStyle.Bold);

                                    iniciarButton.Top = 540;
                                    // The button is centered on the form width. For example, with
                                    // a form 1450 wide and a button 250 wide, Left is 600.
                                    iniciarButton.Left = (this.Width - iniciarButton.Width) / 2;

                                    // The handler hides the button before calling startSimulator,
                                    // which takes it off the screen so it cannot be clicked again.
                                    iniciarButton.Click += (sender, e) =>
                                    {
                                        iniciarButton.Visible = false;
                                        this.lblStartSim.Text = "Iniciando simulador, por favor espere...";
                                        this.startSimulator();
                                    };

                                    this.Controls.Add(iniciarButton);
                                    // IniciarButton is stored so that startSimulator can hide it
                                    // when it is called directly rather than through the button.
                                    this.IniciarButton = iniciarButton;

                                }
                                else {
                                    LoadIcons();
                                    enableLaunchAppButtons();
                                }

                                // The simulator starts automatically only in auto mode and only
                                // when no simulator download is pending. It then starts right
                                // after the button is created.
                                if (!simulatorDownloadNewVersion && appSettings["simulatorStartMode"] == "auto")
                                {
                                    startSimulator();
                                } 

                                // The three update checks are marshalled back to the UI thread
                                // with Invoke. Each Invoke returns when its method reaches its
                                // first await, so both downloads interleave on the UI thread, and
                                // their returned Tasks are never observed.
                                Task.Run(async () =>
                                {
                                    this.Invoke(new Action(() => VerificarActualizacionUpdater(launcher_version_url)));
                                    this.Invoke(new Action(() => verificacionActualizacionSimulador(simulator_version_url)));
                                    this.Invoke(new Action(() => verificacionActualizacionPlanFormativo()));
                                });


                            }
                        }
                    }

                    }          
                
            }
        }

        /// <summary>
        /// Launches FinalBatch.bat from the Application folder under simulatorPath, using that
        /// folder as the working directory, with no window and with standard output sent to the
        /// log. It is called from the UI thread and from the install task, so its label updates go
        /// through Invoke.
        /// </summary>
        public void startSimulator()
        {
            try
            {
                string executablePath = appSettings["simulatorPath"] + "\\Application";
                string executableName = appSettings["simulatorPath"] + "\\Application\\FinalBatch.bat";

                try
                {
                    // The control updates here are best effort. Any exception is swallowed, for
                    // example when IniciarButton was never created because start mode is not auto,
                    // and the process is still started.
                    this.versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Iniciando simulador...")));
                    this.titleText.Invoke(new Action(() => this.titleText.Text = "Iniciando simulador..."));
                    this.descriptionText.Invoke(new Action(() => this.descriptionText.Text = "Se está iniciando el simulador, por favor espere..."));
                    this.lblStartSim.Visible = false;
                    this.IniciarButton.Invoke(new Action(() => this.IniciarButton.Visible = false));
                }
                catch (Exception e)
                {
                    //continue
                }

                // RedirectStandardOutput requires UseShellExecute to be false.
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    WorkingDirectory = executablePath,
                    FileName = executableName,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };

                Process process = new Process();
                process.StartInfo = psi;
                // OutputDataReceived fires on a thread-pool thread once per line. Empty lines, and
                // the null sent at the end of the stream, are skipped, and each remaining line is
                // logged through Invoke.
                process.OutputDataReceived += (sender, e) =>
                {
                    if (!String.IsNullOrEmpty(e.Data))
                    {
                        this.versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine(e.Data)));
                    }
                };

                process.Start();
                // BeginOutputReadLine must follow Start. The process object is not kept, so the
                // launcher neither waits for the process nor tracks its exit.
                process.BeginOutputReadLine();
            }
            catch (Exception e)
            {
                this.versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al iniciar el simulador: " + e.Message)));
            }
        }

        /// <summary>
        /// Only marks the training plan row as finished; no check runs here.
        /// </summary>
        private  async Task verificacionActualizacionPlanFormativo()
        {
            this.labelPlanFormativoEstado.Text = "Completado";
            this.planFormativoProgreso.Value = 100;
        }

        /// <summary>
        /// When a new launcher version was found, streams the launcher archive from url to a file
        /// in the current directory, reporting progress per chunk and speed once per second. It
        /// then writes newVersionReady.launcher with the archive name and enables the install
        /// button. Without a pending version it only marks the row as complete.
        /// </summary>
        private async Task VerificarActualizacionUpdater(string url)
        {
            if(updaterDownloadNewVersion ) {
                try
                {
                    this.titleText.Text = "Descargando nueva versión...";
                    this.descriptionText.Text = "La descarga se realizará en segundo plano, puedes seguir usando el simulador";
                    string fileName = jaltalorNet.GetFileNameFromUrl(url);
                    httpClientLauncher = new HttpClient();
                    this.labelLauncherEstado.Text = "Descargando...";
                    Console.WriteLine("Comenzando descarga de una nueva versión");

                    Console.WriteLine("Descargando de: " + url);
                    // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                    // read as a stream rather than buffered whole. EnsureSuccessStatusCode turns a
                    // non-success status into an exception, which is handled below.
                    responseLauncher = await httpClientLauncher.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                    responseLauncher.EnsureSuccessStatusCode();

                    // A missing Content-Length gives -1, so the percentage stays at 0 while the
                    // byte count keeps growing.
                    long totalBytesToReceive = responseLauncher.Content.Headers.ContentLength ?? -1;

                    using (Stream contentStream = await responseLauncher.Content.ReadAsStreamAsync())
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {

                        // The timer fires every 1000 ms on a thread-pool thread and computes speed
                        // from the shared byte counter. The finally block stops and disposes it
                        // even when reading fails.
                        timerLauncher = new Timer(1000);
                        timerLauncher.Elapsed += launcherTimerElapsed;
                        timerLauncher.Start();
                        try
                        {
                            byte[] buffer = new byte[8192];
                            long bytesReceived = 0;

                            updaterDownloadingVersion = true;
                            int bytesRead;

                            // Reads 8 KB at a time until ReadAsync returns 0, which marks the end
                            // of the body. Each chunk is written before the running total advances
                            // and is shown.
                            while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await fileStream.WriteAsync(buffer, 0, bytesRead);
                                bytesReceived += bytesRead;

                                launcherUpdateProgress(bytesReceived, totalBytesToReceive);
                       
                            }
                        }
                        finally
                        {
                            timerLauncher.Stop();
                            timerLauncher.Dispose();
                        }
                    }

                    // Reaching this line means the stream ended without error. Clearing the flag
                    // stops the close button from warning about a download.
                    updaterDownloadingVersion = false;
                    Console.WriteLine("Descarga de la nueva versión del launcher finalizada");
                    this.labelLauncherEstado.Text = "Descarga completada";

                    // The marker file holds only the archive name. Its presence at the next start
                    // is what triggers the install.
                    string nombreArchivo = "newVersionReady.launcher";

                    using (StreamWriter escritor = new StreamWriter(nombreArchivo))
                    {
                        string txtArchivo = Path.GetFileName(url);
                        escritor.Write(txtArchivo);
                    }

                    this.btnUpdateLauncher.Enabled = true;
                    this.btnUpdateLauncher.Text = "Instalar nueva versión";
                }
                catch (Exception e)
                {
                    Console.WriteLine("Se ha producido un error en la descarga del launcher: " + e.Message);
                    updaterDownloadingVersion = false;
                    this.titleText.Text = "Se ha producido un error en la descarga de la nueva versión";
                    this.descriptionText.Text = "Error: " + e.Message;
                    this.labelLauncherEstado.Text = "Error en la descarga";
                    // On error the method returns before the row is marked complete, so the error
                    // text stays visible.
                    return;
                }
            }

            this.labelLauncherEstado.Text = "Completado";
            this.launcherProgreso.Value = 100;
        }

        /// <summary>
        /// Follows the same download flow as the launcher, using the simulator archive and its own
        /// timer, counters and labels. It ends by writing newVersionReady.simulador and enabling
        /// the install button.
        /// </summary>
        private async Task verificacionActualizacionSimulador(string url)
        {
            if (simulatorDownloadNewVersion)
            {
                try
                {
                    this.titleText.Text = "Descargando nueva versión...";
                    this.descriptionText.Text = "La descarga se realizará en segundo plano, puedes seguir usando el simulador";
                    this.btnUpdateSimulador.Text = "Descargando...";

                    string fileName = jaltalorNet.GetFileNameFromUrl(url);
                    httpClientSimulator = new HttpClient();
                    this.labelSimuladorEstado.Text = "Descargando...";
                    Console.WriteLine("Comenzando descarga de una nueva versión");

                    Console.WriteLine("Descargando de: " + url);
                    responseSimulator = await httpClientSimulator.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                    responseSimulator.EnsureSuccessStatusCode();

                    long totalBytesToReceive = responseSimulator.Content.Headers.ContentLength ?? -1;

                    using (Stream contentStream = await responseSimulator.Content.ReadAsStreamAsync())
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        // de control para actualizar la velocidad de descarga cada segundo
                        timerSimulator = new Timer(1000);
                        timerSimulator.Elapsed += simuladorTimerElapsed;
                        timerSimulator.Start();
                        try
                        {
                            byte[] buffer = new byte[8192];
                            long bytesReceived = 0;

                            simulatorDownloadingVersion = true;
                            int bytesRead;

                            while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await fileStream.WriteAsync(buffer, 0, bytesRead);
                                bytesReceived += bytesRead;

                                simuladorUpdateProgress(bytesReceived, totalBytesToReceive);
                                // While the start prompt is hidden, every chunk rewrites the title
                                // and description, so messages set elsewhere are replaced by the
                                // download text until the download ends.
                                if(!lblStartSim.Visible) {
                                    this.titleText.Text = "Descargando nueva versión...";
                                    this.descriptionText.Text = "La descarga se realizará en segundo plano, puedes seguir usando el simulador";
                                }
                       
                            }
                        }
                        finally
                        {
                            timerSimulator.Stop();
                            timerSimulator.Dispose();
                        }
                    }

                    simulatorDownloadingVersion = false;
                    Console.WriteLine("Descarga de la nueva versión del simulador finalizada");
                    this.labelSimuladorEstado.Text = "Descarga completada";

                    string nombreArchivo = "newVersionReady.simulador";

                    using (StreamWriter escritor = new StreamWriter(nombreArchivo))
                    {
                        string txtArchivo = Path.GetFileName(url);
                        escritor.Write(txtArchivo);
                    }

                    // Enabling the button here lets the user install in the same session instead
                    // of waiting for the next start.
                    this.btnUpdateSimulador.Enabled = true;
                    this.btnUpdateSimulador.Text = "Instalar nueva versión";
                    this.titleText.Text = "Descarga completada";
                    this.descriptionText.Text = "La descarga se ha completado, la nueva versión ya puede ser instalada";
                }
                catch (Exception e)
                {
                    Console.WriteLine("Se ha producido un error en la descarga del simulador: " + e.Message);
                    simulatorDownloadingVersion = false;
                    this.titleText.Text = "Se ha producido un error en la descarga de la nueva versión";
                    this.descriptionText.Text = "Error: " + e.Message;
                    this.labelSimuladorEstado.Text = "Error en la descarga";
                    this.btnUpdateSimulador.Text = "Error en la descarga";
                    return;
                }
            }

            this.labelSimuladorEstado.Text = "Completado";
            this.versionProgreso.Value = 100;
        }

        /// <summary>
        /// Reads the archive name from newVersionReady.simulador and disables the install button,
        /// then does the rest on a thread-pool thread. That task extracts the archive, carries
        /// settings files from the installed Application folder into the new one, swaps the
        /// folders, deletes leftovers and starts the simulator. Each stage runs only if every
        /// earlier stage succeeded.
        /// </summary>
        public void installSimulatorNewVersion()
        {
            try
            {
                string extractPath = "Simescar_NewVersion";

                string nombreArchivo = "newVersionReady.simulador";
                // ReadAllText throws if the marker file is missing. That exception is caught by
                // the outer catch before the task starts, and it is only logged.
                string zipFilePath = System.IO.File.ReadAllText(nombreArchivo);

                Console.WriteLine("Descomprimiendo archivo de la nueva versión del simulador...");

                this.titleText.Text = "Instalando versión...";
                this.descriptionText.Text = "Estamos instalando la nueva versión del simulador, espere por favor";
                this.labelSimuladorEstado.Text = "Instalando nueva versión...";
                this.btnUpdateSimulador.Enabled = false;
                this.btnUpdateSimulador.Text = "Espere, por favor...";
                // The task is not awaited, so the method returns at once and the install continues
                // in the background, reporting through Invoke.
                Task.Run(() =>
                {
                    // simulatorInstallingVersion blocks closing while it is true, and it is
                    // cleared at the end whatever the outcome. continueApplication is reset here
                    // because startup may have left it false.
                    simulatorInstallingVersion = true;
                    continueApplication = true;
                    long totalBytes;
                    long extractedBytes;
                    string entryDestinationPath;
                    byte[] bufer;
                    int leidos;

                    try
                    {
                        using (var archive = ZipFile.OpenRead(zipFilePath))
                        {
                            // The full destination root gets a trailing separator so that the
                            // prefix test below matches only paths inside it. Without the
                            // separator, a sibling folder whose name merely starts with the same
                            // text would also pass.
                            string extractRoot = Path.GetFullPath(extractPath);
                            if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                            {
                                extractRoot += Path.DirectorySeparatorChar;
                            }

                            // The first pass sums the uncompressed sizes, so progress can be
                            // reported as a share of all bytes.
                            totalBytes = 0;
                            foreach (var entry in archive.Entries)
                            {
                                totalBytes += entry.Length;
                            }
                            extractedBytes = 0;

                            foreach (ZipArchiveEntry entry in archive.Entries)
                            {
                                entryDestinationPath = Path.GetFullPath(Path.Combine(extractPath, entry.FullName));

                                // An entry that resolves outside the root, such as ../x, throws,
                                // and the whole install stops with continueApplication set to
                                // false.
                                if (!entryDestinationPath.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw new IOException("La entrada del archivo comprimido queda fuera de la carpeta de destino: " + entry.FullName);
                                }

                                // An entry with an empty Name is a folder entry, so it only
                                // creates the folder.
                                if (entry.Name == "")
                                {
                                    Directory.CreateDirectory(entryDestinationPath);
                                }
                                else
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(entryDestinationPath));

                                    using (Stream entryStream = entry.Open())
                                    using (FileStream outputStream = File.Create(entryDestinationPath))
                                    {
                                        bufer = new byte[4096];

                                        while ((leidos = entryStream.Read(bufer, 0, bufer.Length)) > 0)
                                        {
                                            outputStream.Write(bufer, 0, leidos);
                                            extractedBytes += leidos;
                                        }
                                    }
                                    // Progress is updated after each file. For example, 30 MB
                                    // extracted out of 120 MB gives 25.
                                    int progressPercentage = (int)((extractedBytes * 100) / totalBytes);
                                    versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = progressPercentage.ToString()+"%"));
                                    this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = progressPercentage));
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en el proceso de descompresión: " + e.Message)));
                        continueApplication = false;
                    }

                    if (continueApplication)
                    {
                        // After extraction the bar is forced to 100, then reused from 0 for the
                        // copy stages, which advance it in steps of 20.
                        this.versionDLPorcentaje.Invoke(new Action(() => this.versionDLPorcentaje.Text = "100%"));
                        this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 100));
                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Descompresión completa.")));

                        // carpetaNueva is relative to the current directory, while
                        // carpetaNuevaVersion is built from launcherPath. Both must name the same
                        // extracted folder, so the folder swap below relies on launcherPath being
                        // the current directory.
                        string carpetaAntigua = Path.Combine(appSettings["simulatorPath"], "Application");
                        string carpetaNueva = Path.Combine(extractPath, "Simescar", "Application");
                        string carpetaTrainingManagerNueva = Path.Combine(carpetaNueva, "Simescar_Data", "StreamingAssets", "TrainingManager");
                        string carpetaTrainingManagerAntigua = Path.Combine(carpetaAntigua, "Simescar_Data", "StreamingAssets", "TrainingManager");

                        string carpetaAMover = appSettings["simulatorPath"];
                        string nuevaUbicacion = appSettings["simulatorPath"] + "_OldVersion";

                        string carpetaNuevaVersion = Path.Combine(appSettings["launcherPath"], "Simescar_NewVersion", "Simescar");

                        string carpetaNuevaVersionAAntigua = appSettings["simulatorPath"];

                        try
                        {
                            this.labelSimuladorEstado.Invoke(new Action(() => this.labelSimuladorEstado.Text = "Copiando archivos de configuración..."));
                            versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "0%"));
                            this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 0));
                            // The batch files in the new package are removed first and the
                            // installed ones are copied in, so the machine keeps its own
                            // FinalBatch*.bat set.
                            string[] archivosBatAEliminar = Directory.GetFiles(carpetaNueva, "FinalBatch*.bat");
                            foreach (string archivo in archivosBatAEliminar)
                            {
                                File.Delete(archivo);
                            }
                            versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "20%"));
                            this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 20));
                            string[] archivosBatACopiar = Directory.GetFiles(carpetaAntigua, "FinalBatch*.bat");
                            foreach (string archivo in archivosBatACopiar)
                            {
                                string nombreArchivo = Path.GetFileName(archivo);
                                string destinoArchivo = Path.Combine(carpetaNueva, nombreArchivo);
                                File.Copy(archivo, destinoArchivo, true);
                            }
                        }
                        catch (Exception e)
                        {
                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los FinalBatch: " + e.Message)));
                            continueApplication = false;
                        }


                        if (continueApplication)
                        {
                            try
                            {
                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando archivos de configuración de 3DOF")));
                                string[] archivosJALTALOR3DOFConfigACopiar = Directory.GetFiles(carpetaAntigua, "JALTALOR3DOFConfig*.ini");
                                foreach (string archivo in archivosJALTALOR3DOFConfigACopiar)
                                {
                                    string nombreArchivo = Path.GetFileName(archivo);
                                    string destinoArchivo = Path.Combine(carpetaNueva, nombreArchivo);
                                    File.Copy(archivo, destinoArchivo, true);
                                }

                                versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "40%"));
                                this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 40));
                            }
                            catch (Exception e)
                            {
                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los 3DOF: " + e.Message)));
                                continueApplication = false;
                            }

                            if (continueApplication)
                            {

                                try
                                {
                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando archivos de configuración de Babel")));
                                    string[] archivosJALTALORBabelCofigACopiar = Directory.GetFiles(carpetaAntigua, "JALTALORBabelConfig*.ini");
                                    foreach (string archivo in archivosJALTALORBabelCofigACopiar)
                                    {
                                        string nombreArchivo = Path.GetFileName(archivo);
                                        string destinoArchivo = Path.Combine(carpetaNueva, nombreArchivo);
                                        File.Copy(archivo, destinoArchivo, true);
                                    }

                                    versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "60%"));
                                    this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 60));
                                }
                                catch (Exception e)
                                {
                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los Babel: " + e.Message)));
                                    continueApplication = false;
                                }

                                if (continueApplication) {
                                    try
                                    {
                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando otros archivos de configuración...")));
                                        string[] archivos = {
                                            Path.Combine(carpetaAntigua, "HardwareConfig.xml"),
                                            Path.Combine(carpetaAntigua, "FoscamConfig.xml"),
                                            Path.Combine(carpetaAntigua, "WebcamConfig.xml")
                                        };

                                        // Each of these three files is copied only if it exists,
                                        // and a missing one is skipped without error.
                                        foreach (string archivo in archivos)
                                        {
                                            if (File.Exists(archivo))
                                            {
                                                string nombreArchivo = Path.GetFileName(archivo);
                                                string destinoArchivo = Path.Combine(carpetaNueva, nombreArchivo);
                                                File.Copy(archivo, destinoArchivo, true);
                                            }
                                        }

                                        versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "80%"));
                                        this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 80));
                                    }
                                    catch (Exception e)
                                    {
                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de otros archivos: " + e.Message)));
                                        continueApplication = false;
                                    }

                                    if (continueApplication)
                                    {
                                        try
                                        {
                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando ejercicios de Training Manager")));
                                            Directory.CreateDirectory(carpetaTrainingManagerNueva);
                                            // DirectoryCopy overwrites files with the same name.
                                            // Installed TrainingManager content therefore replaces
                                            // packaged content at matching paths, and packaged
                                            // files with no installed counterpart remain.
                                            DirectoryCopy(carpetaTrainingManagerAntigua, carpetaTrainingManagerNueva, true);

                                            versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "100%"));
                                            this.versionProgreso.Invoke(new Action(() => versionProgreso.Value = 100));
                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copia de archivos completada")));
                                            simulatorInstallingVersion = false;
                                        }
                                        catch (Exception e)
                                        {
                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los archivos de TM: " + e.Message)));
                                            continueApplication = false;
                                        }

                                        if (continueApplication)
                                        {
                                            try
                                            {
                                                // The swap moves the old folder aside, moves the new
                                                // folder in, then deletes the old one. A leftover
                                                // _OldVersion folder from an earlier run is removed
                                                // first, because Directory.Move fails when its
                                                // target exists.
                                                if (Directory.Exists(nuevaUbicacion))
                                                {
                                                    Directory.Delete(nuevaUbicacion, true);
                                                }

                                                if (Directory.Exists(carpetaAMover))
                                                {
                                                    // Renaming the installed folder to its _OldVersion
                                                    // name keeps it intact until the new version is in
                                                    // place.
                                                    Directory.Move(carpetaAMover, nuevaUbicacion);
                                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta se ha renombrado correctamente")));
                                                }
                                                else
                                                {
                                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta no existe")));
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al mover la carpeta de la versión actual: " + e.Message)));
                                                continueApplication = false;
                                            }

                                            if (continueApplication)
                                            {
                                                try
                                                {
                                                    if (Directory.Exists(carpetaNuevaVersion))
                                                    {
                                                        if (Directory.Exists(carpetaNuevaVersionAAntigua))
                                                        {
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta de destino ya existe.Se reemplazará con la nueva carpeta")));
                                                            Directory.Delete(carpetaNuevaVersionAAntigua, true);
                                                        }

                                                        // The extracted top folder becomes simulatorPath. An
                                                        // existing folder at that path is deleted first,
                                                        // because Directory.Move does not overwrite.
                                                        Directory.Move(carpetaNuevaVersion, carpetaNuevaVersionAAntigua);
                                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta se ha movido correctamente")));
                                                    }
                                                    else
                                                    {
                                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta de origen no existe")));
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al mover la versión nueva: " + e.Message)));
                                                    continueApplication = false;
                                                }

                                                if (continueApplication)
                                                {
                                                    try
                                                    {
                                                        string carpetaVersionAntigua = appSettings["simulatorPath"] + "_OldVersion";

                                                        // The old copy is removed only after the new one has
                                                        // been moved in, so a failed move leaves the old
                                                        // version on disk.
                                                        if (Directory.Exists(carpetaVersionAntigua))
                                                        {
                                                            Directory.Delete(carpetaVersionAntigua, true);
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta y su contenido se han eliminado correctamente")));
                                                        }
                                                        else
                                                        {
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta a eliminar no existe")));
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al borrar la versión anterior: " + e.Message)));
                                                        continueApplication = false;
                                                    }

                                                    if (continueApplication)
                                                    {
                                                        try
                                                        {

                                                            string carpetaVersionNueva = appSettings["launcherPath"] + "\\Simescar_NewVersion";

                                                            if (Directory.Exists(carpetaVersionNueva))
                                                            {
                                                                Directory.Delete(carpetaVersionNueva, true);
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta y su contenido se han eliminado correctamente")));
                                                            }
                                                            else
                                                            {
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta a eliminar no existe")));
                                                            }

                                                            // Cleanup removes the extraction folder, the archive
                                                            // and the marker file under launcherPath. Items that
                                                            // are already missing are only logged.
                                                            string archivoAEliminar = appSettings["launcherPath"] + "\\" + zipFilePath;

                                                            if (File.Exists(archivoAEliminar))
                                                            {
                                                                File.Delete(archivoAEliminar);
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo comprimido de la instalación se ha borrado correctamente")));
                                                            }
                                                            else
                                                            {
                                                                Console.WriteLine("El archivo comprimido de la instalación no .");
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo comprimido de la instalación no existe")));
                                                            }

                                                            string archivoAEliminarReady = appSettings["launcherPath"] + "\\newVersionReady.simulador";
                                                            if (File.Exists(archivoAEliminarReady))
                                                            {
                                                                File.Delete(archivoAEliminarReady);
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo newVersionReady.simulador se ha borrado correctamente.")));
                                                            }
                                                            else
                                                            {
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo newVersionReady.simulador no existe")));
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al eliminar los recursos de la nueva versión: " + e.Message)));
                                                            continueApplication = false;
                                                        }

                                                        if (continueApplication)
                                                        {
                                                            lblSimuladorNewVersion.Invoke(new Action(() => this.lblSimuladorNewVersion.Text = ""));
                                                            lblSimuladorVersion.Invoke(new Action(() => this.lblSimuladorVersion.Text = "Versión instalada: " + simulator_new_version));
                                                            this.labelSimuladorEstado.Invoke(new Action(() => this.labelSimuladorEstado.Text = "Completado"));
                                                            btnUpdateSimulador.Invoke(new Action(() => this.btnUpdateSimulador.Text = "Versión actualizada"));
                                                            btnUpdateSimulador.Invoke(new Action(() => this.btnUpdateSimulador.Enabled = false));

                                                            // The simulator is started from the install task's
                                                            // thread-pool thread once every stage has succeeded.
                                                            startSimulator();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Una instalación que no termina se avisa, y el botón permite volver a intentarlo
                    if (!continueApplication)
                    {
                        // The marker file is deleted only during cleanup, so a failure in any
                        // earlier stage leaves it in place to name the archive for the next
                        // attempt.
                        this.titleText.Invoke(new Action(() =>
                        {
                            this.titleText.Text = "Error";
                            this.descriptionText.Text = "Se ha producido un error al instalar la nueva versión del simulador";
                            this.labelSimuladorEstado.Text = "Error";
                            this.btnUpdateSimulador.Enabled = true;
                            this.btnUpdateSimulador.Text = "Instalar nueva versión";
                        }));
                    }
                    // The flag is cleared even after a failure, so the close button works again.
                    simulatorInstallingVersion = false;
                });
            }
            catch (Exception ex)
            {
                this.versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al instalar la versión: " + ex.Message)));
            }
        }

        /// <summary>
        /// Extracts the archive named in newVersionReady.launcher into TempUpdate and deletes the
        /// archive. It then starts UpdateUpdater.exe from the current directory with the runas verb
        /// and exits. On error it shows a message box and leaves the launcher running.
        /// </summary>
        public void installLauncherNewVersion()
        {
            this.titleText.Text = "Instalando actualización...";
            this.descriptionText.Text = "Estamos instalando la actualización del Launcher, espere por favor";
            try
            {
                string nombreArchivo = "newVersionReady.launcher";
                string carpetaDescompresion = "TempUpdate";
                string archivoZip = System.IO.File.ReadAllText(nombreArchivo);
                // GetDirectoryName of a bare file name is empty, so the path is just the archive
                // name, relative to the current directory.
                string rutaArchivoZip = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(nombreArchivo), archivoZip);

                // ExtractToDirectory writes into TempUpdate relative to the current directory, the
                // same directory from which UpdateUpdater.exe is started.
                System.IO.Compression.ZipFile.ExtractToDirectory(rutaArchivoZip, carpetaDescompresion);
                System.IO.File.Delete(rutaArchivoZip);

                Console.WriteLine("La descompresión se ha completado correctamente y el archivo ZIP ha sido eliminado.");

                string updaterPath = Path.Combine(Directory.GetCurrentDirectory(), "UpdateUpdater.exe");
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = updaterPath,
                    Verb = "runas"
                };
                Process.Start(psi);
                // Application.Exit follows Process.Start at once, without waiting for the updater.
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al ejecutar UpdateUpdater.exe: " + ex.Message, "Error de actualización", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies a folder tree depth first, creating each destination folder and overwriting files
        /// with the same name. The subfolders of a level are copied before that level's own files.
        /// A missing source folder throws.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            FileInfo[] files = dir.GetFiles();

            // CreateDirectory does nothing when the folder already exists, so copying into an
            // existing tree merges with it.
            Directory.CreateDirectory(destDirName);

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string tempPath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, tempPath, copySubDirs);
                }
            }

            foreach (FileInfo file in files)
            {
                string tempPath = Path.Combine(destDirName, file.Name);
                // CopyTo with true overwrites an existing file of the same name.
                file.CopyTo(tempPath, true);
            }
        }

        /// <summary>
        /// Probes three fixed addresses in order every ten minutes and colours the matching status
        /// label. An exception in one round is swallowed and the loop goes on, so the loop never
        /// ends on its own.
        /// </summary>
        static async Task checkConnection(Form form)
        {
            while (true)
            {
                try
                {
                    string[] urls = { "http://www.google.com", "http://sfm.example", "http://telematics.example" };

                    foreach (var url in urls)
                    {
                        bool isConnected = await VerificarConexion(url);
                        ActualizarLabelChecked(url, isConnected, form);
                    }
                }
                catch (Exception e)
                {
                    // continue
                }

                // The ten-minute wait sits outside the try, so a failing round still waits before
                // the next one.
                await Task.Delay(TimeSpan.FromMinutes(10));
            }
        }
        /// <summary>
        /// Creates a new client for each probe, with a 3-second timeout. Only a final status of 200
        /// counts as connected, and any exception, including a timeout, counts as not connected.
        /// </summary>
        public static async Task<bool> VerificarConexion(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(3);
                    HttpResponseMessage response = await client.GetAsync(url);
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke and blocks the caller until it finishes. The URL
        /// must match one of three literals exactly to select a label, which is found by Name
        /// anywhere in the control tree. Any other URL changes nothing.
        /// </summary>
        public static void ActualizarLabelChecked(string url, bool isConnected, Form form)
        {
            form.Invoke((MethodInvoker)(() =>
            {
                if (url == "http://www.google.com")
                {
                    if (form.Controls.Find("lblInternetChecked", true).FirstOrDefault() is Label label)
                    {
                        label.Text = isConnected ? "OK" : "ERROR";
                        label.ForeColor = isConnected ? Color.Green : Color.Red;
                    }
                }
                else if (url == "http://sfm.example")
                {
                    if (form.Controls.Find("lblSFMChecked", true).FirstOrDefault() is Label label)
                    {
                        label.Text = isConnected ? "OK" : "ERROR";
                        label.ForeColor = isConnected ? Color.Green : Color.Red;
                    }
                }
                else if (url == "http://telematics.example")
                {
                    if (form.Controls.Find("lblTelematicsChecked", true).FirstOrDefault() is Label label)
                    {
                        label.Text = isConnected ? "OK" : "ERROR";
                        label.ForeColor = isConnected ? Color.Green : Color.Red;
                    }
                }
            }));
        }

        /// <summary>
        /// Runs on a thread-pool thread every second. Speed is the growth of the shared counter
        /// divided by the time since the previous tick: 3145728 bytes now and 1048576 before, over
        /// 1.0 s, gives 2048 KB/s. The first tick measures from the default DateTime, so it shows
        /// close to 0.
        /// </summary>
        private void simuladorTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (responseSimulator != null)
            {
                long totalBytesToReceive = responseSimulator.Content.Headers.ContentLength ?? -1;
                TimeSpan timeSinceLastReceived = e.SignalTime - previousTimeSimulator;
                double secondsSinceLastReceived = timeSinceLastReceived.TotalSeconds;

                long bytesReceived = bytesReceivedSimulator;
                double speed = (bytesReceived - previousBytesReceivedSimulator) / 1024.0 / secondsSinceLastReceived;

                simuladorUpdateSpeed(speed, bytesReceived, totalBytesToReceive);

                previousBytesReceivedSimulator = bytesReceived;
                previousTimeSimulator = e.SignalTime;
            }
        }

        /// <summary>
        /// Performs the same computation for the launcher download, using the launcher's own
        /// counters.
        /// </summary>
        private void launcherTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (responseLauncher != null)
            {
                long totalBytesToReceive = responseLauncher.Content.Headers.ContentLength ?? -1;
                TimeSpan timeSinceLastReceived = e.SignalTime - previousTimeLauncher;
                double secondsSinceLastReceived = timeSinceLastReceived.TotalSeconds;

                long bytesReceived = bytesReceivedLauncher;
                double speed = (bytesReceived - previousBytesReceivedLauncher) / 1024.0 / secondsSinceLastReceived;

                launcherUpdateSpeed(speed, bytesReceived, totalBytesToReceive);

                previousBytesReceivedLauncher = bytesReceived;
                previousTimeLauncher = e.SignalTime;
            }
        }

        /// <summary>
        /// Called from the download loop for each chunk. It publishes the byte count for the timer,
        /// formats the count with 1024-based units and sets the percentage text and the bar. For
        /// example, 1572864 bytes gives 1.50 MB.
        /// </summary>
        private void simuladorUpdateProgress(long bytesReceived, long totalBytesToReceive)
        {
            bytesReceivedSimulator = bytesReceived;
            string progressText;

            if (bytesReceived < 1024)
            {
                progressText = $"{bytesReceived} bytes";
            }
            else if (bytesReceived < 1024 * 1024)
            {
                double progressKB = bytesReceived / 1024.0;
                progressText = $"{progressKB:F2} KB";
            }
            else if (bytesReceived < 1024 * 1024 * 1024)
            {
                double progressMB = bytesReceived / (1024.0 * 1024.0);
                progressText = $"{progressMB:F2} MB";
            }
            else
            {
                double progressGB = bytesReceived / (1024.0 * 1024.0 * 1024.0);
                progressText = $"{progressGB:F2} GB";
            }

            if (versionDLProgress.InvokeRequired)
            {
                versionDLProgress.Invoke((MethodInvoker)(() => versionDLProgress.Text = progressText));
            }
            else
            {
                versionDLProgress.Text = progressText;
            }

            // The percentage is 0 when the size is unknown or zero. For example, 50 MB of 200 MB
            // gives 25.00%, and the bar takes the truncated value 25.
            double percentage = totalBytesToReceive > 0 ? (double)bytesReceived / totalBytesToReceive * 100 : 0;

            if (versionDLPorcentaje.InvokeRequired)
            {
                versionDLPorcentaje.Invoke((MethodInvoker)(() => versionDLPorcentaje.Text = $"{percentage:F2}%"));
                versionProgreso.Value = (int)percentage;
            }
            else
            {
                versionDLPorcentaje.Text = $"{percentage:F2}%";
                versionProgreso.Value = (int)percentage;
            }
        }

        /// <summary>
        /// The launcher counterpart of simuladorUpdateProgress, which feeds bytesReceivedLauncher
        /// and the launcher row.
        /// </summary>
        private void launcherUpdateProgress(long bytesReceived, long totalBytesToReceive)
        {
            bytesReceivedLauncher = bytesReceived;
            string progressText;

            if (bytesReceived < 1024)
            {
                progressText = $"{bytesReceived} bytes";
            }
            else if (bytesReceived < 1024 * 1024)
            {
                double progressKB = bytesReceived / 1024.0;
                progressText = $"{progressKB:F2} KB";
            }
            else if (bytesReceived < 1024 * 1024 * 1024)
            {
                double progressMB = bytesReceived / (1024.0 * 1024.0);
                progressText = $"{progressMB:F2} MB";
            }
            else
            {
                double progressGB = bytesReceived / (1024.0 * 1024.0 * 1024.0);
                progressText = $"{progressGB:F2} GB";
            }

            if (launcherDLProgress.InvokeRequired)
            {
                launcherDLProgress.Invoke((MethodInvoker)(() => launcherDLProgress.Text = progressText));
            }
            else
            {
                launcherDLProgress.Text = progressText;
            }

            double percentage = totalBytesToReceive > 0 ? (double)bytesReceived / totalBytesToReceive * 100 : 0;

            if (launcherDLPorcentaje.InvokeRequired)
            {
                launcherDLPorcentaje.Invoke((MethodInvoker)(() => launcherDLPorcentaje.Text = $"{percentage:F2}%"));
                launcherProgreso.Value = (int)percentage;
            }
            else
            {
                launcherDLPorcentaje.Text = $"{percentage:F2}%";
                launcherProgreso.Value = (int)percentage;
            }

        }

        /// <summary>
        /// Formats the speed in KB per second and switches to MB at 1024, so 2048 KB/s becomes 2.00
        /// MB/s while 512 stays 512.00 KB/s. The timer calls this off the UI thread, which is why
        /// Invoke is needed.
        /// </summary>
        private void simuladorUpdateSpeed(double speed, long bytesReceived, long totalBytesToReceive)
        {
            string formattedSpeed;

            if (speed >= 1024)
            {
                formattedSpeed = $"{(speed / 1024):F2} MB/s";
            }
            else
            {
                formattedSpeed = $"{speed:F2} KB/s";
            }


            if (versionDLSpeed.InvokeRequired)
            {
                versionDLSpeed.Invoke((MethodInvoker)(() => versionDLSpeed.Text = formattedSpeed));
            }
            else
            {
                versionDLSpeed.Text = formattedSpeed;
            }
        }

        /// <summary>
        /// The launcher counterpart of simuladorUpdateSpeed, which writes to launcherDLSpeed.
        /// </summary>
        private void launcherUpdateSpeed(double speed, long bytesReceived, long totalBytesToReceive)
        {
            string formattedSpeed;

            if (speed >= 1024)
            {
                formattedSpeed = $"{(speed / 1024):F2} MB/s";
            }
            else
            {
                formattedSpeed = $"{speed:F2} KB/s";
            }

            if (launcherDLSpeed.InvokeRequired)
            {
                launcherDLSpeed.Invoke((MethodInvoker)(() => launcherDLSpeed.Text = formattedSpeed));
            }
            else
            {
                launcherDLSpeed.Text = formattedSpeed;
            }
        }

        /// <summary>
        /// Reads the app entries from config.xml only, without consulting config.local.xml, and
        /// builds a hidden icon and caption for each entry. It spaces them evenly across the form
        /// at y=540 and wires each click to start its program. enableLaunchAppButtons shows them
        /// afterwards.
        /// </summary>
        private void LoadIcons()
        {
            string xmlFilePath = "config.xml";

            if (!File.Exists(xmlFilePath))
            {
                MessageBox.Show("El archivo de configuración no existe.");
                return;
            }

            var configDoc = new XmlDocument();
            configDoc.Load(xmlFilePath);
            var nodes = configDoc.SelectNodes("/configuration/startOptions/option/add");

            if (nodes != null && nodes.Count > 0)
            {
                icons = new List<IconInfo>();
                foreach (XmlNode node in nodes)
                {
                    // Every add node needs the name, image_path, working_dir and exec attributes.
                    string name = node.Attributes["name"].Value;
                    string imagePath = node.Attributes["image_path"].Value;
                    string working_dir = node.Attributes["working_dir"].Value;
                    string execPath = node.Attributes["exec"].Value;

                    icons.Add(new IconInfo
                    {
                        Name = name,
                        ImagePath = imagePath,
                        working_dir = working_dir,
                        ExecPath = execPath
                    });
                }

                // The icon size comes from simulatorIcon_width and simulatorIcon_height, and both
                // must parse as integers.
                int iconWidth = int.Parse(appSettings["simulatorIcon_width"]);
                int iconHeight = int.Parse(appSettings["simulatorIcon_height"]);

                // Spacing splits the free width into one more gap than there are icons. With a
                // form 1450 wide and three icons 200 wide, the gap is 212, so the icons start at
                // 212, 624 and 1036.
                int spacing = (Width - icons.Count * iconWidth) / (icons.Count + 1);
                int x = spacing;

                for (int i = 0; i < icons.Count; i++)
                {
                    IconInfo iconInfo = icons[i];

                    // Icons are named with the appButton prefix, which is how the enable and
                    // disable loops find them.
                    PictureBox pictureBox = new PictureBox
                    {
                        Name = "appButton" + iconInfo.id,
                        Image = Image.FromFile(iconInfo.ImagePath),
                        Size = new Size(iconWidth, iconHeight),
                        Location = new Point(x + i * (iconWidth + spacing), 540),
                        SizeMode = PictureBoxSizeMode.StretchImage,
                        BackColor = Color.Transparent,
                        Cursor = Cursors.Hand,
                        Visible = false
                    };

                    originalImages[pictureBox] = pictureBox.Image;

                    Label label = new Label
                    {
                        Name = "applabel" + iconInfo.id,
                        Text = iconInfo.Name,
                        AutoSize = true,
                        TextAlign = ContentAlignment.MiddleCenter,
                        BackColor = Color.Transparent,
                        Visible = false
                    };

                    labelDictionary[pictureBox] = label;

                    label.Font = new Font(label.Font.FontFamily, 12, FontStyle.Bold);
                    label.ForeColor = Color.White;
                    label.Margin = new Padding(0, 40, 40, 0);

                    Size labelSize = TextRenderer.MeasureText(label.Text, label.Font);
                    // The caption is centered over its icon using the measured text width and
                    // placed 30 pixels above the icon.
                    label.Location = new Point((pictureBox.Left + pictureBox.Width / 2) - labelSize.Width / 2, pictureBox.Top - 30);

                    // Each click starts the configured program in its working folder and sends its
                    // output line by line into the log box. It then hides all the icons and
                    // captions.
                    pictureBox.Click += (sender, e) =>
                    {
                        string executablePath = iconInfo.working_dir;
                        string executableName = iconInfo.ExecPath;

                        ProcessStartInfo psi = new ProcessStartInfo();

                        psi.WorkingDirectory = executablePath;
                        psi.FileName = executableName;
                        psi.UseShellExecute = false;
                        psi.RedirectStandardOutput = true;

                        Process process = new Process();
                        process.StartInfo = psi;

                        process.OutputDataReceived += (s, args) =>
                        {
                            if (!string.IsNullOrEmpty(args.Data))
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    textBoxProgreso.AppendText(args.Data + System.Environment.NewLine);
                                }));
                            }
                        };

                        process.Start();
                        process.BeginOutputReadLine();
                        disableLaunchAppButtons();
                        lblStartSim.Text = "Iniciando simulador, por favor espere...";
                    };

                    Controls.Add(pictureBox);
                    Controls.Add(label);
                }
            }
        }

        /// <summary>
        /// Walks only the form's top-level controls, so icons must stay direct children of the
        /// form. Each appButton icon is disabled, reset from its stored original image and hidden,
        /// and its caption is hidden too.
        /// </summary>
        private void disableLaunchAppButtons()
        {
            foreach (Control control in Controls)
            {
                if (control is PictureBox && control.Name.StartsWith("appButton"))
                {
                    PictureBox pictureBox = (PictureBox)control;
                    pictureBox.Enabled = false;

                    if (originalImages.ContainsKey(pictureBox))
                    {
                        pictureBox.Image = originalImages[pictureBox];
                        // A factor of 1.0 keeps every alpha value, so this yields an unchanged
                        // copy of the original image.
                        pictureBox.Image = AdjustTransparency(pictureBox.Image, 1.0f);
                        pictureBox.Visible = false;
                    }

                    if (labelDictionary.ContainsKey(pictureBox))
                    {
                        Label label = labelDictionary[pictureBox];                       
                        label.Visible = false;
                    }

                }
            }
        }

        /// <summary>
        /// Shows the start prompt, then reverses disableLaunchAppButtons for every appButton icon
        /// and its caption.
        /// </summary>
        private void enableLaunchAppButtons()
        {
            this.lblStartSim.Visible = true;

            foreach (Control control in Controls)
            {
                if (control is PictureBox && control.Name.StartsWith("appButton"))
                {
                    PictureBox pictureBox = (PictureBox)control;
                    pictureBox.Enabled = true;

                    if (originalImages.ContainsKey(pictureBox))
                    {
                        pictureBox.Image = originalImages[pictureBox];
                        pictureBox.Image = AdjustTransparency(pictureBox.Image, 1.0f);
                        pictureBox.Visible = true;
                    }

                    if (labelDictionary.ContainsKey(pictureBox))
                    {
                        Label label = labelDictionary[pictureBox];
                        label.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a grey copy built from weighted channel sums, keeping alpha. For example, R 200,
        /// G 100 and B 50 give 124. Calling GetPixel and SetPixel for each pixel makes this slow on
        /// large images.
        /// </summary>
        private Image ApplyGrayscaleEffect(Image image)
        {
            Bitmap grayscaleImage = new Bitmap(image);

            for (int i = 0; i < grayscaleImage.Width; i++)
            {
                for (int j = 0; j < grayscaleImage.Height; j++)
                {
                    Color pixelColor = grayscaleImage.GetPixel(i, j);
                    int grayValue = (int)(pixelColor.R * 0.299 + pixelColor.G * 0.587 + pixelColor.B * 0.114);
                    Color grayColor = Color.FromArgb(pixelColor.A, grayValue, grayValue, grayValue);
                    grayscaleImage.SetPixel(i, j, grayColor);
                }
            }

            return grayscaleImage;
        }

        /// <summary>
        /// Returns a copy in which each alpha value is multiplied by the factor, so alpha 200 with
        /// 0.5 becomes 100. The source image is left unchanged.
        /// </summary>
        private Image AdjustTransparency(Image image, float transparency)
        {
            Bitmap adjustedImage = new Bitmap(image);

            for (int i = 0; i < adjustedImage.Width; i++)
            {
                for (int j = 0; j < adjustedImage.Height; j++)
                {
                    Color pixelColor = adjustedImage.GetPixel(i, j);
                    Color adjustedColor = Color.FromArgb((int)(pixelColor.A * transparency), pixelColor.R, pixelColor.G, pixelColor.B);
                    adjustedImage.SetPixel(i, j, adjustedColor);
                }
            }

            return adjustedImage;
        }


        /// <summary>
        /// Ctrl+Alt+D toggles the log box at any time. Returning true marks the key as handled, so
        /// no control receives it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 256 || msg.Msg == 260) // Manejar el mensaje WM_KEYDOWN (0x100) o WM_SYSKEYDOWN (0x104)
            {
                if (keyData == (Keys.Control | Keys.Alt | Keys.D))
                {
                    textBoxProgreso.Visible = !textBoxProgreso.Visible;
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A left-button press anywhere on the form background moves the window, because the press
        /// is passed to Windows as a press on the caption.
        /// </summary>
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// Closing is refused during a simulator install. During a download it asks for
        /// confirmation, and choosing OK exits, which ends the download along with the process.
        /// </summary>
        private void closeImg_Click(object sender, EventArgs e)
        {

            if (simulatorInstallingVersion)
            {
                MessageBox.Show("Se esta instalando una versión nueva del simulador, en este momento no se puede cerrar la aplicación");
            }
            else
            {

                if (updaterDownloadingVersion || simulatorDownloadingVersion)
                {
                    DialogResult result = MessageBox.Show("Hay una descarga en progreso, ¿estás seguro que quieres cerrar la aplicación?", "¡Descarga en progreso!", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                Application.Exit();
            }

        }

        /// <summary>
        /// Asks for confirmation before calling installLauncherNewVersion, which exits the
        /// application on success.
        /// </summary>
        private void btnUpdateUpdater_Click(object sender, EventArgs e) {
            DialogResult dialogResult = MessageBox.Show("¿Desea realizar la actualización?", "Confirmación de actualización", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult == DialogResult.Yes) {
                installLauncherNewVersion();
            } else if (dialogResult == DialogResult.No) {
                return;
            }
        }
        private void planFormativoProgreso_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts the simulator install without a confirmation prompt. The button is enabled only
        /// after a download finishes or when a marker file is found at startup.
        /// </summary>
        private void btnUpdateSimulador_Click(object sender, EventArgs e)
        {
            installSimulatorNewVersion();
        }

        /// <summary>
        /// Disposes the designer components container, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control in code. Images come from the resources stored for the Form1 type.
        /// The three group boxes hold the launcher, simulator and training plan rows, and the Name
        /// values set here are the strings that the status code and the icon code match at run
        /// time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.closeImg = new PictureBox();
            this.logoFenbeto = new PictureBox();
            this.titleText = new Label();
            this.descriptionText = new Label();
            this.logoProducto = new PictureBox();
            this.textBoxProgreso = new TextBox();
            this.btnUpdateLauncher = new Button();
            this.versionDLProgress = new Label();
            this.versionDLSpeed = new Label();
            this.versionDLPorcentaje = new Label();
            this.labelSimulador = new Label();
            this.labelPlanFormativo = new Label();
            this.labelSimuladorEstado = new Label();
            this.versionProgreso = new ProgressBar();
            this.labelLauncher = new Label();
            this.planFormativoProgreso = new ProgressBar();
            this.labelPlanFormativoEstado = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.launcherProgreso = new ProgressBar();
            this.labelLauncherEstado = new Label();
            this.launcherDLPorcentaje = new Label();
            this.launcherDLSpeed = new Label();
            this.launcherDLProgress = new Label();
            this.appTitle = new Label();
            this.labelAppVersion = new Label();
            this.btnUpdateSimulador = new Button();
            this.btUpdatePlanFormativo = new Button();
            this.lblInternetConnected = new Label();
            this.lblSFMConnected = new Label();
            this.lblTelematicsConnected = new Label();
            this.lblInternetChecked = new Label();
            this.lblSFMChecked = new Label();
            this.lblTelematicsChecked = new Label();
            this.lblStatus = new Label();
            this.lblHWID = new Label();
            this.lblSerialNumber = new Label();
            this.lblLauncherVersion = new Label();
            this.lblNewLauncherVersion = new Label();
            this.lblSimuladorNewVersion = new Label();
            this.lblSimuladorVersion = new Label();
            this.lblStartSim = new Label();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.groupBox3 = new GroupBox();
            this.lblAnydesk = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.closeImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoFenbeto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoProducto)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();

            this.closeImg.Image = ((Image)(resources.GetObject("closeImg.Image")));
            this.closeImg.ImageLocation = "";
            this.closeImg.InitialImage = ((Image)(resources.GetObject("closeImg.InitialImage")));
            this.closeImg.Location = new Point(1422, 12);
            this.closeImg.Name = "closeImg";
            this.closeImg.Size = new Size(16, 16);
            this.closeImg.TabIndex = 0;
            this.closeImg.TabStop = false;
            this.closeImg.Click += new EventHandler(this.closeImg_Click);

            this.logoFenbeto.BackColor = Color.Transparent;
            this.logoFenbeto.Image = ((Image)(resources.GetObject("logoFenbeto.Image")));
            this.logoFenbeto.Location = new Point(18, 17);
            this.logoFenbeto.Name = "logoFenbeto";
            this.logoFenbeto.Size = new Size(202, 83);
            this.logoFenbeto.SizeMode = PictureBoxSizeMode.Zoom;
            this.logoFenbeto.TabIndex = 1;
            this.logoFenbeto.TabStop = false;

            this.titleText.BackColor = Color.Transparent;
            this.titleText.Font = new Font("Segoe UI", 18F, FontStyle.Bold, GraphicsUnit.Point);
            this.titleText.ForeColor = Color.White;
            this.titleText.Location = new Point(229, 675);
            this.titleText.Name = "titleText";
            this.titleText.Size = new Size(1024, 32);
            this.titleText.TabIndex = 2;
            this.titleText.Text = "Iniciando...";
            this.titleText.TextAlign = ContentAlignment.TopCenter;

            this.descriptionText.BackColor = Color.Transparent;
            this.descriptionText.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.descriptionText.ForeColor = Color.White;
            this.descriptionText.Location = new Point(229, 708);
            this.descriptionText.Name = "descriptionText";
            this.descriptionText.Size = new Size(1024, 22);
            this.descriptionText.TabIndex = 3;
            this.descriptionText.Text = "Estamos iniciando la aplicación, esta operación dudará unos segundos";
            this.descriptionText.TextAlign = ContentAlignment.TopCenter;

            this.logoProducto.BackColor = Color.Transparent;
            this.logoProducto.Image = ((Image)(resources.GetObject("logoProducto.Image")));
            this.logoProducto.Location = new Point(1194, 17);
            this.logoProducto.Name = "logoProducto";
            this.logoProducto.Size = new Size(202, 83);
            this.logoProducto.SizeMode = PictureBoxSizeMode.Zoom;
            this.logoProducto.TabIndex = 4;
            this.logoProducto.TabStop = false;
            this.logoProducto.Visible = false;

            this.textBoxProgreso.BackColor = Color.Black;
            this.textBoxProgreso.BorderStyle = BorderStyle.None;
            this.textBoxProgreso.ForeColor = Color.Silver;
            this.textBoxProgreso.Location = new Point(11, 730);
            this.textBoxProgreso.Margin = new Padding(2);
            this.textBoxProgreso.Multiline = true;
            this.textBoxProgreso.Name = "textBoxProgreso";
            this.textBoxProgreso.ReadOnly = true;
            this.textBoxProgreso.ScrollBars = ScrollBars.Vertical;
            this.textBoxProgreso.Size = new Size(1427, 84);
            this.textBoxProgreso.TabIndex = 6;

            this.btnUpdateLauncher.Enabled = false;
            this.btnUpdateLauncher.Location = new Point(1182, 38);
            this.btnUpdateLauncher.Name = "btnUpdateLauncher";
            this.btnUpdateLauncher.Size = new Size(141, 23);
            this.btnUpdateLauncher.TabIndex = 10;
            this.btnUpdateLauncher.Text = "Versión actualizada";
            this.btnUpdateLauncher.UseVisualStyleBackColor = true;
            this.btnUpdateLauncher.Click += new EventHandler(this.btnUpdateUpdater_Click);

            this.versionDLProgress.AutoSize = true;
            this.versionDLProgress.BackColor = Color.Transparent;
            this.versionDLProgress.ForeColor = Color.White;
            this.versionDLProgress.Location = new Point(518, 58);
            this.versionDLProgress.Name = "versionDLProgress";
            this.versionDLProgress.Size = new Size(19, 15);
            this.versionDLProgress.TabIndex = 11;
            this.versionDLProgress.Text = "    ";

            this.versionDLSpeed.AutoSize = true;
            this.versionDLSpeed.BackColor = Color.Transparent;
            this.versionDLSpeed.ForeColor = Color.White;
            this.versionDLSpeed.Location = new Point(859, 58);
            this.versionDLSpeed.Name = "versionDLSpeed";
            this.versionDLSpeed.Size = new Size(19, 15);
            this.versionDLSpeed.TabIndex = 12;
            this.versionDLSpeed.Text = "    ";
            this.versionDLSpeed.TextAlign = ContentAlignment.TopRight;

            this.versionDLPorcentaje.AutoSize = true;
            this.versionDLPorcentaje.BackColor = Color.Transparent;
            this.versionDLPorcentaje.ForeColor = Color.White;
            this.versionDLPorcentaje.Location = new Point(700, 58);
            this.versionDLPorcentaje.Name = "versionDLPorcentaje";
            this.versionDLPorcentaje.Size = new Size(19, 15);
            this.versionDLPorcentaje.TabIndex = 13;
            this.versionDLPorcentaje.Text = "    ";
            this.versionDLPorcentaje.TextAlign = ContentAlignment.TopCenter;

            this.labelSimulador.BackColor = Color.Transparent;
            this.labelSimulador.Font = new Font("Segoe UI", 20.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.labelSimulador.ForeColor = Color.White;
            this.labelSimulador.Location = new Point(85, 19);
            this.labelSimulador.Name = "labelSimulador";
            this.labelSimulador.Size = new Size(326, 47);
            this.labelSimulador.TabIndex = 14;
            this.labelSimulador.Text = "Simulador";
            this.labelSimulador.TextAlign = ContentAlignment.MiddleLeft;

            this.labelPlanFormativo.BackColor = Color.Transparent;
            this.labelPlanFormativo.Font = new Font("Segoe UI", 20.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.labelPlanFormativo.ForeColor = Color.White;
            this.labelPlanFormativo.Location = new Point(89, 19);
            this.labelPlanFormativo.Name = "labelPlanFormativo";
            this.labelPlanFormativo.Size = new Size(326, 47);
            this.labelPlanFormativo.TabIndex = 15;
            this.labelPlanFormativo.Text = "Plan Formativo";
            this.labelPlanFormativo.TextAlign = ContentAlignment.MiddleLeft;

            this.labelSimuladorEstado.BackColor = Color.Transparent;
            this.labelSimuladorEstado.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelSimuladorEstado.ForeColor = Color.White;
            this.labelSimuladorEstado.Location = new Point(518, 19);
            this.labelSimuladorEstado.Name = "labelSimuladorEstado";
            this.labelSimuladorEstado.Size = new Size(405, 23);
            this.labelSimuladorEstado.TabIndex = 16;
            this.labelSimuladorEstado.Text = "En espera...";
            this.labelSimuladorEstado.TextAlign = ContentAlignment.TopCenter;

            this.versionProgreso.Location = new Point(518, 45);
            this.versionProgreso.Name = "versionProgreso";
            this.versionProgreso.Size = new Size(405, 10);
            this.versionProgreso.Style = ProgressBarStyle.Continuous;
            this.versionProgreso.TabIndex = 17;

            this.labelLauncher.BackColor = Color.Transparent;
            this.labelLauncher.Font = new Font("Segoe UI", 20.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.labelLauncher.ForeColor = Color.White;
            this.labelLauncher.Location = new Point(84, 19);
            this.labelLauncher.Name = "labelLauncher";
            this.labelLauncher.Size = new Size(326, 47);
            this.labelLauncher.TabIndex = 18;
            this.labelLauncher.Text = "Launcher";
            this.labelLauncher.TextAlign = ContentAlignment.MiddleLeft;

            this.planFormativoProgreso.Location = new Point(522, 45);
            this.planFormativoProgreso.Name = "planFormativoProgreso";
            this.planFormativoProgreso.Size = new Size(405, 10);
            this.planFormativoProgreso.Style = ProgressBarStyle.Continuous;
            this.planFormativoProgreso.TabIndex = 23;
            this.planFormativoProgreso.Click += new EventHandler(this.planFormativoProgreso_Click);

            this.labelPlanFormativoEstado.BackColor = Color.Transparent;
            this.labelPlanFormativoEstado.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelPlanFormativoEstado.ForeColor = Color.White;
            this.labelPlanFormativoEstado.Location = new Point(522, 19);
            this.labelPlanFormativoEstado.Name = "labelPlanFormativoEstado";
            this.labelPlanFormativoEstado.Size = new Size(405, 23);
            this.labelPlanFormativoEstado.TabIndex = 22;
            this.labelPlanFormativoEstado.Text = "En espera...";
            this.labelPlanFormativoEstado.TextAlign = ContentAlignment.TopCenter;

            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(704, 58);
            this.label2.Name = "label2";
            this.label2.Size = new Size(19, 15);
            this.label2.TabIndex = 21;
            this.label2.Text = "    ";
            this.label2.TextAlign = ContentAlignment.TopCenter;

            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(863, 58);
            this.label3.Name = "label3";
            this.label3.Size = new Size(19, 15);
            this.label3.TabIndex = 20;
            this.label3.Text = "    ";
            this.label3.TextAlign = ContentAlignment.TopRight;

            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(522, 58);
            this.label4.Name = "label4";
            this.label4.Size = new Size(19, 15);
            this.label4.TabIndex = 19;
            this.label4.Text = "    ";

            this.launcherProgreso.Location = new Point(517, 45);
            this.launcherProgreso.Name = "launcherProgreso";
            this.launcherProgreso.Size = new Size(405, 10);
            this.launcherProgreso.Style = ProgressBarStyle.Continuous;
            this.launcherProgreso.TabIndex = 28;

            this.labelLauncherEstado.BackColor = Color.Transparent;
            this.labelLauncherEstado.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.labelLauncherEstado.ForeColor = Color.White;
            this.labelLauncherEstado.Location = new Point(517, 19);
            this.labelLauncherEstado.Name = "labelLauncherEstado";
            this.labelLauncherEstado.Size = new Size(405, 23);
            this.labelLauncherEstado.TabIndex = 27;
            this.labelLauncherEstado.Text = "En espera...";
            this.labelLauncherEstado.TextAlign = ContentAlignment.TopCenter;

            this.launcherDLPorcentaje.AutoSize = true;
            this.launcherDLPorcentaje.BackColor = Color.Transparent;
            this.launcherDLPorcentaje.ForeColor = Color.White;
            this.launcherDLPorcentaje.Location = new Point(699, 58);
            this.launcherDLPorcentaje.Name = "launcherDLPorcentaje";
            this.launcherDLPorcentaje.Size = new Size(19, 15);
            this.launcherDLPorcentaje.TabIndex = 26;
            this.launcherDLPorcentaje.Text = "    ";
            this.launcherDLPorcentaje.TextAlign = ContentAlignment.TopCenter;

            this.launcherDLSpeed.AutoSize = true;
            this.launcherDLSpeed.BackColor = Color.Transparent;
            this.launcherDLSpeed.ForeColor = Color.White;
            this.launcherDLSpeed.Location = new Point(858, 58);
            this.launcherDLSpeed.Name = "launcherDLSpeed";
            this.launcherDLSpeed.Size = new Size(19, 15);
            this.launcherDLSpeed.TabIndex = 25;
            this.launcherDLSpeed.Text = "    ";
            this.launcherDLSpeed.TextAlign = ContentAlignment.TopRight;

            this.launcherDLProgress.AutoSize = true;
            this.launcherDLProgress.BackColor = Color.Transparent;
            this.launcherDLProgress.ForeColor = Color.White;
            this.launcherDLProgress.Location = new Point(517, 58);
            this.launcherDLProgress.Name = "launcherDLProgress";
            this.launcherDLProgress.Size = new Size(19, 15);
            this.launcherDLProgress.TabIndex = 24;
            this.launcherDLProgress.Text = "    ";

            this.appTitle.BackColor = Color.Transparent;
            this.appTitle.Font = new Font("Segoe UI", 27.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.appTitle.ForeColor = Color.White;
            this.appTitle.Location = new Point(507, 17);
            this.appTitle.Name = "appTitle";
            this.appTitle.Size = new Size(414, 52);
            this.appTitle.TabIndex = 29;
            this.appTitle.Text = "Fenbeto Launcher";
            this.appTitle.TextAlign = ContentAlignment.TopCenter;

            this.labelAppVersion.BackColor = Color.Transparent;
            this.labelAppVersion.ForeColor = Color.White;
            this.labelAppVersion.Location = new Point(507, 69);
            this.labelAppVersion.Name = "labelAppVersion";
            this.labelAppVersion.Size = new Size(414, 23);
            this.labelAppVersion.TabIndex = 30;
            this.labelAppVersion.TextAlign = ContentAlignment.TopCenter;

            this.btnUpdateSimulador.Enabled = false;
            this.btnUpdateSimulador.Location = new Point(1183, 32);
            this.btnUpdateSimulador.Name = "btnUpdateSimulador";
            this.btnUpdateSimulador.Size = new Size(141, 23);
            this.btnUpdateSimulador.TabIndex = 31;
            this.btnUpdateSimulador.Text = "Versión actualizada";
            this.btnUpdateSimulador.UseVisualStyleBackColor = true;
            this.btnUpdateSimulador.Click += new EventHandler(this.btnUpdateSimulador_Click);

            this.btUpdatePlanFormativo.Enabled = false;
            this.btUpdatePlanFormativo.Location = new Point(1187, 32);
            this.btUpdatePlanFormativo.Name = "btUpdatePlanFormativo";
            this.btUpdatePlanFormativo.Size = new Size(141, 23);
            this.btUpdatePlanFormativo.TabIndex = 32;
            this.btUpdatePlanFormativo.Text = "Versión actualizada";
            this.btUpdatePlanFormativo.UseVisualStyleBackColor = true;

            this.lblInternetConnected.BackColor = Color.Transparent;
            this.lblInternetConnected.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblInternetConnected.ForeColor = Color.White;
            this.lblInternetConnected.Location = new Point(68, 816);
            this.lblInternetConnected.Name = "lblInternetConnected";
            this.lblInternetConnected.Size = new Size(67, 18);
            this.lblInternetConnected.TabIndex = 33;
            this.lblInternetConnected.Text = "Internet";
            this.lblInternetConnected.TextAlign = ContentAlignment.TopCenter;

            this.lblSFMConnected.BackColor = Color.Transparent;
            this.lblSFMConnected.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblSFMConnected.ForeColor = Color.White;
            this.lblSFMConnected.Location = new Point(169, 816);
            this.lblSFMConnected.Name = "lblSFMConnected";
            this.lblSFMConnected.Size = new Size(50, 18);
            this.lblSFMConnected.TabIndex = 34;
            this.lblSFMConnected.Text = "SFM";
            this.lblSFMConnected.TextAlign = ContentAlignment.TopCenter;

            this.lblTelematicsConnected.BackColor = Color.Transparent;
            this.lblTelematicsConnected.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblTelematicsConnected.ForeColor = Color.White;
            this.lblTelematicsConnected.Location = new Point(246, 816);
            this.lblTelematicsConnected.Name = "lblTelematicsConnected";
            this.lblTelematicsConnected.Size = new Size(111, 18);
            this.lblTelematicsConnected.TabIndex = 35;
            this.lblTelematicsConnected.Text = "Telematics";
            this.lblTelematicsConnected.TextAlign = ContentAlignment.TopCenter;

            this.lblInternetChecked.BackColor = Color.Transparent;
            this.lblInternetChecked.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblInternetChecked.ForeColor = Color.White;
            this.lblInternetChecked.Location = new Point(131, 816);
            this.lblInternetChecked.Name = "lblInternetChecked";
            this.lblInternetChecked.Size = new Size(42, 18);
            this.lblInternetChecked.TabIndex = 36;
            this.lblInternetChecked.Text = "   ";
            this.lblInternetChecked.TextAlign = ContentAlignment.TopCenter;

            this.lblSFMChecked.BackColor = Color.Transparent;
            this.lblSFMChecked.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblSFMChecked.ForeColor = Color.White;
            this.lblSFMChecked.Location = new Point(205, 816);
            this.lblSFMChecked.Name = "lblSFMChecked";
            this.lblSFMChecked.Size = new Size(58, 18);
            this.lblSFMChecked.TabIndex = 37;
            this.lblSFMChecked.Text = "   ";
            this.lblSFMChecked.TextAlign = ContentAlignment.TopCenter;

            this.lblTelematicsChecked.BackColor = Color.Transparent;
            this.lblTelematicsChecked.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblTelematicsChecked.ForeColor = Color.White;
            this.lblTelematicsChecked.Location = new Point(327, 816);
            this.lblTelematicsChecked.Name = "lblTelematicsChecked";
            this.lblTelematicsChecked.Size = new Size(58, 18);
            this.lblTelematicsChecked.TabIndex = 38;
            this.lblTelematicsChecked.Text = "   ";
            this.lblTelematicsChecked.TextAlign = ContentAlignment.TopCenter;

            this.lblStatus.BackColor = Color.Transparent;
            this.lblStatus.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblStatus.ForeColor = Color.White;
            this.lblStatus.Location = new Point(12, 816);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(64, 18);
            this.lblStatus.TabIndex = 39;
            this.lblStatus.Text = "Estado:";
            this.lblStatus.TextAlign = ContentAlignment.TopCenter;

            this.lblHWID.BackColor = Color.Transparent;
            this.lblHWID.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblHWID.ForeColor = Color.White;
            this.lblHWID.Location = new Point(18, 675);
            this.lblHWID.Name = "lblHWID";
            this.lblHWID.Size = new Size(299, 18);
            this.lblHWID.TabIndex = 40;
            this.lblHWID.Text = "   ";
            this.lblHWID.TextAlign = ContentAlignment.MiddleLeft;

            this.lblSerialNumber.BackColor = Color.Transparent;
            this.lblSerialNumber.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblSerialNumber.ForeColor = Color.White;
            this.lblSerialNumber.Location = new Point(18, 693);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new Size(299, 18);
            this.lblSerialNumber.TabIndex = 41;
            this.lblSerialNumber.Text = "   ";
            this.lblSerialNumber.TextAlign = ContentAlignment.MiddleLeft;

            this.lblLauncherVersion.BackColor = Color.Transparent;
            this.lblLauncherVersion.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblLauncherVersion.ForeColor = Color.White;
            this.lblLauncherVersion.Location = new Point(89, 66);
            this.lblLauncherVersion.Name = "lblLauncherVersion";
            this.lblLauncherVersion.Size = new Size(299, 18);
            this.lblLauncherVersion.TabIndex = 42;
            this.lblLauncherVersion.Text = "   ";
            this.lblLauncherVersion.TextAlign = ContentAlignment.MiddleLeft;

            this.lblNewLauncherVersion.BackColor = Color.Transparent;
            this.lblNewLauncherVersion.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblNewLauncherVersion.ForeColor = Color.FromArgb(0, 192, 0);
            this.lblNewLauncherVersion.Location = new Point(89, 84);
            this.lblNewLauncherVersion.Name = "lblNewLauncherVersion";
            this.lblNewLauncherVersion.Size = new Size(299, 18);
            this.lblNewLauncherVersion.TabIndex = 43;
            this.lblNewLauncherVersion.Text = "   ";
            this.lblNewLauncherVersion.TextAlign = ContentAlignment.MiddleLeft;

            this.lblSimuladorNewVersion.BackColor = Color.Transparent;
            this.lblSimuladorNewVersion.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblSimuladorNewVersion.ForeColor = Color.FromArgb(0, 192, 0);
            this.lblSimuladorNewVersion.Location = new Point(90, 85);
            this.lblSimuladorNewVersion.Name = "lblSimuladorNewVersion";
            this.lblSimuladorNewVersion.Size = new Size(299, 18);
            this.lblSimuladorNewVersion.TabIndex = 45;
            this.lblSimuladorNewVersion.Text = "   ";
            this.lblSimuladorNewVersion.TextAlign = ContentAlignment.MiddleLeft;

            this.lblSimuladorVersion.BackColor = Color.Transparent;
            this.lblSimuladorVersion.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblSimuladorVersion.ForeColor = Color.White;
            this.lblSimuladorVersion.Location = new Point(90, 66);
            this.lblSimuladorVersion.Name = "lblSimuladorVersion";
            this.lblSimuladorVersion.Size = new Size(299, 18);
            this.lblSimuladorVersion.TabIndex = 44;
            this.lblSimuladorVersion.Text = "   ";
            this.lblSimuladorVersion.TextAlign = ContentAlignment.MiddleLeft;

            this.lblStartSim.BackColor = Color.Transparent;
            this.lblStartSim.Font = new Font("Segoe UI", 15.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblStartSim.ForeColor = Color.White;
            this.lblStartSim.Location = new Point(117, 474);
            this.lblStartSim.Name = "lblStartSim";
            this.lblStartSim.Size = new Size(1234, 30);
            this.lblStartSim.TabIndex = 46;
            this.lblStartSim.Text = "Selecciona el simulador a iniciar...";
            this.lblStartSim.TextAlign = ContentAlignment.TopCenter;
            this.lblStartSim.Visible = false;

            this.groupBox1.BackColor = Color.Transparent;
            this.groupBox1.Controls.Add(this.labelLauncher);
            this.groupBox1.Controls.Add(this.btnUpdateLauncher);
            this.groupBox1.Controls.Add(this.launcherDLProgress);
            this.groupBox1.Controls.Add(this.launcherDLSpeed);
            this.groupBox1.Controls.Add(this.launcherDLPorcentaje);
            this.groupBox1.Controls.Add(this.lblNewLauncherVersion);
            this.groupBox1.Controls.Add(this.labelLauncherEstado);
            this.groupBox1.Controls.Add(this.lblLauncherVersion);
            this.groupBox1.Controls.Add(this.launcherProgreso);
            this.groupBox1.Location = new Point(12, 105);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(1426, 120);
            this.groupBox1.TabIndex = 47;
            this.groupBox1.TabStop = false;

            this.groupBox2.BackColor = Color.Transparent;
            this.groupBox2.Controls.Add(this.labelSimulador);
            this.groupBox2.Controls.Add(this.versionDLProgress);
            this.groupBox2.Controls.Add(this.versionDLSpeed);
            this.groupBox2.Controls.Add(this.lblSimuladorNewVersion);
            this.groupBox2.Controls.Add(this.versionDLPorcentaje);
            this.groupBox2.Controls.Add(this.lblSimuladorVersion);
            this.groupBox2.Controls.Add(this.labelSimuladorEstado);
            this.groupBox2.Controls.Add(this.versionProgreso);
            this.groupBox2.Controls.Add(this.btnUpdateSimulador);
            this.groupBox2.Location = new Point(11, 225);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(1426, 120);
            this.groupBox2.TabIndex = 48;
            this.groupBox2.TabStop = false;

            this.groupBox3.BackColor = Color.Transparent;
            this.groupBox3.Controls.Add(this.labelPlanFormativo);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.labelPlanFormativoEstado);
            this.groupBox3.Controls.Add(this.planFormativoProgreso);
            this.groupBox3.Controls.Add(this.btUpdatePlanFormativo);
            this.groupBox3.Location = new Point(12, 345);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(1426, 120);
            this.groupBox3.TabIndex = 49;
            this.groupBox3.TabStop = false;

            this.lblAnydesk.BackColor = Color.Transparent;
            this.lblAnydesk.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lblAnydesk.ForeColor = Color.White;
            this.lblAnydesk.Location = new Point(1235, 816);
            this.lblAnydesk.Name = "lblAnydesk";
            this.lblAnydesk.Size = new Size(203, 18);
            this.lblAnydesk.TabIndex = 50;
            this.lblAnydesk.TextAlign = ContentAlignment.TopRight;

            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(1450, 840);
            this.ControlBox = false;
            this.Controls.Add(this.lblAnydesk);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblStartSim);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblHWID);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblTelematicsChecked);
            this.Controls.Add(this.lblSFMChecked);
            this.Controls.Add(this.lblInternetChecked);
            this.Controls.Add(this.lblTelematicsConnected);
            this.Controls.Add(this.lblSFMConnected);
            this.Controls.Add(this.lblInternetConnected);
            this.Controls.Add(this.labelAppVersion);
            this.Controls.Add(this.appTitle);
            this.Controls.Add(this.textBoxProgreso);
            this.Controls.Add(this.logoProducto);
            this.Controls.Add(this.descriptionText);
            this.Controls.Add(this.titleText);
            this.Controls.Add(this.logoFenbeto);
            this.Controls.Add(this.closeImg);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Form1";
            this.Text = "IxroRex";
            this.Load += new EventHandler(this.Form1_Load);
            this.MouseDown += new MouseEventHandler(this.Form1_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.closeImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoFenbeto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoProducto)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
