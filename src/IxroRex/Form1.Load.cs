/*
 * Form1_Load runs the form's startup sequence. After a short delay it reads marker files left by
 * earlier downloads, then collects hardware data, the installed simulator version and the language
 * of the first final batch. Each later stage runs only while continueApplication is true, and a
 * stage that throws clears it, so every stage after it is skipped. It then builds a JSON request
 * from the hardware data, the final batches and the courses and exercises in the simulator's
 * SQLite database, sends it to sfm_url, and fills the launcher, simulator and plan formativo
 * panels from the answer. Finally it installs a pending download, or starts or offers the
 * simulator and queues downloadNewVersions on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using MultiPlatformHWInfo;
using System.Xml;
using System.Security;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO.Compression;
using Microsoft.Data.Sqlite;
using System.Xml.Serialization;
using System.Net.Mime;
using SQLitePCL;

namespace IxroRex
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Because this is an async void handler, each await hands control back to the message
        /// loop, so the form can paint between stages. Every continuation resumes on the UI thread,
        /// so the stages run one after another there.
        /// </summary>
        private async void Form1_Load(object sender, EventArgs e)
        {

            // The 1.5-second await lets the form appear and paint before any control is changed.
            await Task.Delay(1500);
            labelAppVersion.Text = appVersion;
            lblLauncherVersion.Text = Resources.installedVersion + ": " + appVersion;
            // These are relative paths, so they resolve against the process's current directory.
            // When a marker file is present, its text is kept in launcherContent or
            // simuladorContent.
            string launcherNewVersionFile = "newVersionReady.launcher";
            string simuladorNewVersionFile = "newVersionReady.simulador";
            // Only the exact string "true" shows the debug text box. Any other value, including
            // "True", hides it.
            if (this.appSettings["debug"] == "true")
            {
                this.textBoxProgreso.Visible = true;
            }
            else
            {
                this.textBoxProgreso.Visible = false;
            }
            // The flag set here makes the final stage call installLauncherNewVersion, provided no
            // later stage clears continueApplication first.
            if (File.Exists(launcherNewVersionFile))
            {
                this.launcherContent = File.ReadAllText(launcherNewVersionFile);
                Console.WriteLine("Hay una versión lista para instalar del Launcher: " + this.launcherContent);
                this.labelLauncherEstado.Text = Resources.LauncherNewVersionDownloaded;
                this.updaterReadyToInstall = true;
                this.btnUpdateLauncher.Enabled = true;
                this.btnUpdateLauncher.Text = Resources.InstallNewVersion;
            }
            // This flag is never reset in this method. Even if the server's answer later leads to
            // this marker file being deleted, simulatorRaeadyToInstall still steers the final
            // stage on this run.
            if (File.Exists(simuladorNewVersionFile))
            {
                this.simuladorContent = File.ReadAllText(simuladorNewVersionFile);
                Console.WriteLine("Hay una versión lista para instalar del simulador: " + this.simuladorContent);
                this.labelSimuladorEstado.Text = Resources.SimulatorNewVersionDownloaded;
                this.simulatorRaeadyToInstall = true;
                this.btnUpdateSimulador.Enabled = true;
                this.btnUpdateSimulador.Text = Resources.InstallNewVersion;
            }
            // The connection check is not awaited, and nothing below depends on its result. It runs
            // on the UI thread, where its console output and labels belong.
            Task testConnection = RunConnectionCheck();
            // lastCursoObject and lastEjercicioObject stay empty JSON objects when the database
            // file is missing or reading it fails, and the request is sent with them as they are.
            string HWID = "";
            List<FinalBatch> finalBatches = new List<FinalBatch>();
            JObject lastCursoObject = new JObject();
            JObject lastEjercicioObject = new JObject();
            JArray coursesObsoleteArray = new JArray();
            JArray exercisesObsoleteArray = new JArray();
            JArray exer_update = new JArray();


            /* HARDWARE */
            try
            {
                this.titleText.Text = Resources.TitleGetInformationHW;
                this.descriptionText.Text = Resources.DescriptionGetInformationHW;
                // loadComputerInfo is called before getHWID and before the request reads the
                // jaltalorHW fields (computerModel, cpuModel, gfxModel, memory, free space and the
                // rest).
                jaltalorHW.loadComputerInfo();
                HWID = jaltalorHW.getHWID();
                this.lblHWID.Text = Resources.textHWID + ": " + HWID;
                this.lblAnydesk.Text = "ID AnyDesk: " + jaltalorHW.anydeskID;
                Console.WriteLine("HWID del equipo: " + HWID);
            }
            catch (Exception ex)
            {
                // On any failure an error box is shown, and it blocks until it is dismissed.
                // continueApplication is then cleared, so the software stage, the language stage,
                // the server request and the install or start stage are all skipped. The form
                // stays open with the red error title.
                Console.WriteLine("Se ha producido un error al consultar la información del equipo: " + ex.Message);
                this.titleText.Text = Resources.ErrorGetInformationHW;
                this.titleText.ForeColor = Color.Red;
                this.descriptionText.Text = "Error: " + ex.Message;
                MessageBox.Show(Resources.ErrorGetInformationHW, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.continueApplication = false;
            }


            /* SOFTWARE */
            if (this.continueApplication == true)
            {
                try
                {
                    this.titleText.Text = Resources.TitleGetInformationVersion;
                    this.descriptionText.Text = Resources.DescriptionGetInformationVersion;
                    // This string is compared with the server's simulator_required_version later,
                    // using plain string inequality.
                    this.simulatorVersionInstalled = jaltalorSW.getSimVersionInstalled(this.appSettings["simulatorPath"]);
                    this.lblSimuladorVersion.Text = Resources.installedVersion + ": " + this.simulatorVersionInstalled;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Se ha producido un error al consultar la versión instalada: " + ex.Message);
                    this.titleText.Text = Resources.ErrorGetInformationVersion;
                    this.titleText.ForeColor = Color.Red;
                    this.descriptionText.Text = "Error: " + ex.Message;
                    MessageBox.Show(Resources.ErrorGetInformationVersion, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.continueApplication = false;
                }
            }

            /* Configuración de la versión */
            if (this.continueApplication == true)
            {

                try
                {

                    this.descriptionText.Text = Resources.DescriptionGetConfigurationVersion;
                    // An empty list skips language detection and leaves the saved language
                    // unchanged. The request is then built with an empty finalBatches array.
                    finalBatches = jaltalorSW.getFinalBatchConfiguration(this.appSettings["simulatorPath"]);
                    if ((finalBatches != null) && (finalBatches.Count > 0))
                    {

                        // Only the first batch's language decides the application language. Other
                        // batches are only reported in the request.
                        string lvFinalBatchOriginal = finalBatches[0].ParameterValues["-Configuration_Language"];

                        // The match is exact and case-sensitive. For example, "PT-BR" gives "pt"
                        // and "EN-US" gives "en", but "es-MX" and "FR-FR" both fall through to the
                        // default "es".
                        string language = lvFinalBatchOriginal switch
                        {
                            "ES-ES" => "es",
                            "ES-MX" => "es",
                            "ES-CL" => "es",
                            "PT-BR" => "pt",
                            "PT-PT" => "pt",
                            "EN-US" => "en",
                            "EN-GB" => "en",
                            _ => "es",
                        };

                        /* guardamos el idioma para próximos usos */
                        if (this.appSettings["language"] != language)
                        {
                            // Example: the saved language is "es" and the batch says "EN-GB",
                            // which maps to "en". The new value is saved to config.xml before
                            // RestartApplication is called, so on a run where the saved and
                            // detected languages already match, this branch is skipped.
                            this.titleText.Text = this.descriptionText.Text = Resources.DescriptionGetConfigurationVersion;
                            this.appSettings["language"] = language;
                            this.SaveConfigFile("config.xml", this.appSettings);
                            this.RestartApplication();
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Same failure handling as the earlier stages: the error is shown,
                    // continueApplication is cleared, and the server request is never built.
                    Console.WriteLine("Se ha producido un error al consultar la configuración de la versión: " + ex.Message);
                    this.titleText.Text = Resources.ErrorGetConfigurationVersion;
                    this.titleText.ForeColor = Color.Red;
                    this.descriptionText.Text = Resources.textError + ": " + ex.Message;
                    MessageBox.Show(Resources.ErrorGetConfigurationVersion, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.continueApplication = false;
                }

            }


            /* Inicio de request */
            if (this.continueApplication == true)
            {

                /* declaramos las variables con la respuesta del servidor */
                bool successRequest = false;
                // These hold the server's answer. They keep these defaults when the response is
                // empty, or when parsing fails before they are assigned.
                bool aceptedRequest = false;
                string return_status = "";
                string return_message = "";
                string serialNumber = "";
                string launcher_required_version = "";
                string launcher_version_url = "";
                string simulator_required_version = "";
                string simulator_version_url = "";
                string simulator_access = "";
                string authentication_type = "";
                string requiresUserAuthorization = "";
                string restartWhenReady = "";
                bool launcherDownload = false;
                bool launcherUpdate = false;
                bool simulatorDownload = false;
                bool simulatorUpdate = false;
                string batchInterval = "";
                string sendTelemetryType = "";
                string software_type_principal = "";
                int planFormativeExercises = 0;

                /* Preparación del objeto de tipo JSON que se enviará como request al servidor */
                try
                {
                    Console.WriteLine("Construyendo request para SFM");
                    this.titleText.Text = Resources.textEspere;
                    this.descriptionText.Text = Resources.DescriptionDoRequestSFM;
                    // Each final batch becomes one object with its file name and the ProductModel,
                    // Country and Language configuration values.
                    JArray finalBatchesArray = new JArray();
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
                    // finalBatchesObject is a field, so the wrapped batch list stays on the form
                    // after this method returns.
                    this.finalBatchesObject = new JObject(new JProperty("finalBatches", finalBatchesArray));
                    // The courses and exercises come from CloudServices.sqlite under
                    // simulatorPath/Application/Data/CloudServices. SQLitePCL.Batteries.Init sets
                    // up the native SQLite provider before the first connection is opened.
                    string UserDataPath = Path.Combine(this.appSettings["simulatorPath"], "Application", "Data", "CloudServices", "CloudServices.sqlite");
                    SQLitePCL.Batteries.Init();
                    string cadenaConexion = "Data Source=" + UserDataPath + ";";
                    if (File.Exists(UserDataPath))
                    {
                        JArray cursosArray = new JArray();
                        JArray ejerciciosArray = new JArray();
                        // Errors while reading the database are swallowed. If the course query
                        // fails, both objects stay empty. If only the exercise query fails, the
                        // courses already read are kept and ejercicios stays empty.
                        try
                        {
                            using (var connection = new SqliteConnection(cadenaConexion))
                            {
                                connection.Open();
                                /* consultamos todos los cursos */
                                string query = "SELECT id,nombre FROM cursos";
                                using (var command = new SqliteCommand(query, connection))
                                {
                                    using (var reader = command.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            JObject cursoObject = new JObject(
                                                new JProperty("id", reader["id"]),
                                                new JProperty("nombre", reader["nombre"])
                                            );
                                            cursosArray.Add(cursoObject);
                                        }
                                        // The wrapper is assigned only after every row has been
                                        // read, so a read that throws partway through leaves the
                                        // empty object in place rather than a partial list.
                                        lastCursoObject = new JObject(new JProperty("cursos", cursosArray));
                                    }
                                }
                                /* consultamos todos los ejercicios */
                                string query2 = "SELECT id,timestamp,pf_type FROM ejercicios";
                                using (var command = new SqliteCommand(query2, connection))
                                {
                                    using (var reader = command.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            JObject ejercicioObject = new JObject(
                                                new JProperty("id", reader["id"]),
                                                new JProperty("timestamp", reader["timestamp"]),
                                                new JProperty("pf_type", reader["pf_type"])
                                            );
                                            ejerciciosArray.Add(ejercicioObject);
                                        }
                                        lastEjercicioObject = new JObject(new JProperty("ejercicios", ejerciciosArray));
                                    }
                                }
                                connection.Close();
                            }

                        }
                        catch (Exception)
                        {
                        }

                    }

                    /* creamos el objeto del request que se envía */
                    JObject requestSFMObject = new JObject(
                        new JProperty("hwid", HWID),
                        new JProperty("computerModel", jaltalorHW.computerModel ),
                        new JProperty("computerName", jaltalorHW.computerName),
                        new JProperty("cpu", jaltalorHW.cpuModel),
                        new JProperty("gfx", jaltalorHW.gfxModel),
                        new JProperty("ram", jaltalorHW.memoryIntalled),
                        new JProperty("ramVirtual", jaltalorHW.virtualMemory),
                        new JProperty("freeSpace", jaltalorHW.spaceFree),
                        new JProperty("anydeskID", jaltalorHW.anydeskID),
                        new JProperty("imageVersion", jaltalorHW.imageVersion),
                        new JProperty("swVersion", jaltalorSW.simVersionInstalled),
                        new JProperty("updaterVersion", this.appVersion),
                        new JProperty("updaterPendingVersion", this.updaterPendingVersion),
                        new JProperty("finalBatches", this.finalBatchesObject),
                        new JProperty("cursos", lastCursoObject),
                        new JProperty("ejercicios", lastEjercicioObject)
                    );
                    // The same indented text is written to the console and passed to
                    // SendRequestUpdaterCheck.
                    string requestSFM = requestSFMObject.ToString(Newtonsoft.Json.Formatting.Indented);

                    Console.WriteLine("Preparado request para SFM" + requestSFM);
                    this.titleText.Text = Resources.TitleGetRespuestaServidor;
                    this.descriptionText.Text = Resources.DescriptionGetRespuestaServidor;

                    // The await resumes on the UI thread, so the control updates below happen
                    // there. If this call throws, control goes to the outer catch, which only
                    // shows logo_default.png when that file exists and leaves continueApplication
                    // set.
                    string responseSFM = await jaltalorNet.SendRequestUpdaterCheck(this.appSettings["sfm_url"], this.appSettings["sfm_method"], requestSFM);

                    try
                    {

                        // Any non-empty string is treated as an answer and parsed. An empty string
                        // only marks the request as failed, and every answer field keeps its
                        // default, including the empty download URLs.
                        if (responseSFM != "")
                        {

                            /* marcamos como que la petición se ha realizado con éxito */
                            successRequest = true;
                            
                            /* parseamos la respuesta recibida */
                            dynamic jsonResponseSFM = JsonConvert.DeserializeObject<dynamic>(responseSFM); 

                            /* obtenemos la respuesta del servidor */
                            return_status = jsonResponseSFM.return_code;
                            // Each dynamic assignment converts the JSON token to the variable's
                            // type at run time. A token that cannot be converted throws into the
                            // inner catch, and the fields after it keep their defaults.
                            return_message = jsonResponseSFM.return_message;
                            serialNumber = jsonResponseSFM.serialNumber;
                            launcher_required_version = jsonResponseSFM.launcher_required_version;
                            launcher_version_url = jsonResponseSFM.launcher_version_url;
                            simulator_required_version = jsonResponseSFM.simulator_required_version;
                            this.simulator_new_version = simulator_required_version;
                            simulator_version_url = jsonResponseSFM.simulator_version_url;
                            simulator_access = jsonResponseSFM.granted_days;
                            authentication_type = jsonResponseSFM.authentication_type;
                            requiresUserAuthorization = jsonResponseSFM.requires_user_authorization;
                            restartWhenReady = jsonResponseSFM.restart_when_ready;
                            launcherDownload = jsonResponseSFM.launcher_download;
                            launcherUpdate = jsonResponseSFM.launcher_update;
                            simulatorDownload = jsonResponseSFM.simulator_download;
                            simulatorUpdate = jsonResponseSFM.simulator_update;
                            batchInterval = jsonResponseSFM.batch_interval;
                            sendTelemetryType = jsonResponseSFM.sendTelemetryType;
                            software_type_principal = jsonResponseSFM.sw_typePrincipal;
                            // These replace the empty JArrays created at the top of the method.
                            // The two obsolete lists are checked for null before they are used
                            // below.
                            coursesObsoleteArray = jsonResponseSFM.cursos_obsoletos;
                            exercisesObsoleteArray = jsonResponseSFM.ejercicios_obsoletos;
                            exer_update = jsonResponseSFM.plan_formativo;

                            /* comprobamos que el equipo disponga de software que le de acceso al a la app*/
                            if (return_status != "0")
                            {
                                // Any return_code other than "0" counts as a refusal. Clearing
                                // continueApplication skips the final install and start stage,
                                // including downloadNewVersions, and every update label and button
                                // is hidden.
                                successRequest = true;
                                aceptedRequest = false;
                                this.continueApplication = false;
                                /* le indicamos al techoperator que no cuenta con sw valido */
                                this.titleText.Text = Resources.TitleErrorSoftwareType;
                                this.descriptionText.Text = Resources.DescriptionErrorSoftwareType;
                                this.labelLauncherEstado.Visible = false;
                                this.labelSimuladorEstado.Visible = false;
                                this.labelPlanFormativoEstado.Visible = false;
                                this.btnUpdateLauncher.Visible = false;
                                this.btnUpdateSimulador.Visible = false;
                                this.btUpdatePlanFormativo.Visible = false;
                            }
                            else
                            {

                                /* BANNER */
                                string bannerPath = "img/logo_" + software_type_principal + ".png";
                                // The banner is chosen by sw_typePrincipal; for example, "3" gives
                                // img/logo_3.png. When that file is missing, logo_default.png in
                                // the current directory is used. If neither file exists,
                                // Image.FromFile throws into the inner catch.
                                string nombreBannerDefault = "logo_default.png";
                                // Without the product's banner the fallback logo is shown, and the
                                // answer is still read.
                                if (!File.Exists(bannerPath))
                                {
                                    bannerPath = nombreBannerDefault;
                                }
                                this.logoProducto.Image = Image.FromFile(bannerPath);
                                this.logoProducto.Visible = true;
                                // When a product banner was found and a default file already
                                // exists, the product banner is copied over the default. Later
                                // runs that fall back, or that fail to reach the server, then show
                                // the last product banner.
                                if (File.Exists(nombreBannerDefault) && bannerPath != nombreBannerDefault)
                                {
                                    File.Copy(bannerPath, nombreBannerDefault, true);
                                }


                                /* marcamos valores */
                                this.lblSerialNumber.Text = Resources.textSerialNumber + ": " + serialNumber;
                                this.simuladorSerialNumber = serialNumber;
                                // int.Parse throws on a non-numeric sw_typePrincipal. By then the
                                // banner and serial number are already shown, and the remaining
                                // steps are skipped through the inner catch.
                                this.simulatorSwTypePrincipal = int.Parse(software_type_principal);

                                /* Actualización del Launcher */
                                if ((launcherDownload == true) && (launcherUpdate == true))
                                {
                                    // Versions are compared only for inequality, so any difference
                                    // counts as a new version, whether it is older or newer. For
                                    // example, "1.2.0" against "1.2" differs.
                                    if (this.appVersion != launcher_required_version)
                                    {
                                        this.lblNewLauncherVersion.Text = Resources.textNewVersion + ": " + launcher_required_version;
                                        this.updaterDownloadNewVersion = true;
                                    }
                                }
                                // This branch does not set the flag. It reads whatever value the
                                // field already holds, and when that value is false the launcher
                                // panel shows completed at 100.
                                if (this.updaterDownloadNewVersion == false)
                                {
                                    this.labelLauncherEstado.Text = Resources.textCompleted;
                                    this.launcherProgreso.Value = 100;
                                }


                                /* Actualización del simulador */
                                if ((simulatorDownload == true) && (simulatorUpdate == true))
                                {
                                    if (this.simulatorVersionInstalled != simulator_required_version)
                                    {
                                        this.simulatorDownloadNewVersion = true;
                                        this.lblSimuladorNewVersion.Text = Resources.textNewVersion + ": " + simulator_required_version;
                                    }
                                }
                                // With no simulator download pending, a leftover
                                // newVersionReady.simulador marker is deleted. The ready flag read
                                // from it at the start stays set for this run.
                                if (this.simulatorDownloadNewVersion == false)
                                {
                                    this.labelSimuladorEstado.Text = Resources.textCompleted;
                                    this.versionProgreso.Value = 100;
                                    string newVersionReadyFilePath = "newVersionReady.simulador";
                                    if (File.Exists(newVersionReadyFilePath))
                                    {
                                        File.Delete(newVersionReadyFilePath);
                                    }
                                }



                                /* Plan Formativo */
                                foreach (JToken curso in exer_update)
                                {
                                    // Each course needs id, description, type and ejercicios, and
                                    // each exercise needs id, description, pf_type and flag. A
                                    // missing key gives null, and calling ToString on it throws
                                    // into the inner catch.
                                    string cursoId = curso["id"].ToString();
                                    string cursoDescription = curso["description"].ToString();
                                    string cursoType = curso["type"].ToString();
                                    JArray ejercicios = (JArray)curso["ejercicios"];
                                    foreach (JToken ejercicio in ejercicios)
                                    {
                                        string ejercicioId = ejercicio["id"].ToString();
                                        string ejercicioDescription = ejercicio["description"].ToString();
                                        string ejercicioPFType = ejercicio["pf_type"].ToString();
                                        string ejercicioFlag = ejercicio["flag"].ToString();

                                        // Only exercises whose flag is not "none" are counted.
                                        // Example: two courses with flags [none, new] and [update,
                                        // update] give 3.
                                        if (ejercicioFlag != "none")
                                        {
                                            planFormativeExercises++; //ejercicios por actualizar
                                        }
                                    }
                                }
                                if (planFormativeExercises > 0)
                                {
                                    this.planFormativeDownloadNewVersion = true;
                                    this.labelPlanFormativoEstado.Text = String.Format(Resources.PFExercisesToUpdate, planFormativeExercises);
                                    this.btUpdatePlanFormativo.Enabled = true;
                                    this.btUpdatePlanFormativo.Text = Resources.textInstalar;
                                    this.btnViewPlanFormativo.Visible = true;
                                    this.btnViewPlanFormativo.Enabled = true;
                                    // The whole plan, including exercises flagged "none", is
                                    // written out. The obsolete lists are written when they are
                                    // non-empty, and their old files are deleted otherwise, so
                                    // lists from an earlier answer are not kept.
                                    File.WriteAllText("updateFormativePlan.json", exer_update.ToString());
                                    if ((coursesObsoleteArray != null) && (coursesObsoleteArray.Count > 0))
                                    {
                                        File.WriteAllText("cursosObsoletos.json", coursesObsoleteArray.ToString());
                                    }
                                    else
                                    {
                                        if (File.Exists("cursosObsoletos.json"))
                                        {
                                            File.Delete("cursosObsoletos.json");
                                        }
                                    }
                                    if ((exercisesObsoleteArray != null) && (exercisesObsoleteArray.Count > 0))
                                    {
                                        File.WriteAllText("ejerciciosObsoletos.json", exercisesObsoleteArray.ToString());
                                    }
                                    else
                                    {
                                        if (File.Exists("ejerciciosObsoletos.json"))
                                        {
                                            File.Delete("ejerciciosObsoletos.json");
                                        }
                                    }
                                }
                                else
                                {
                                    // With no exercises to update, updateFormativePlan.json and
                                    // the obsolete-list files are left untouched.
                                    this.labelPlanFormativoEstado.Text = Resources.textCompleted;
                                    this.planFormativoProgreso.Value = 100;
                                }
                                

                            }
                        }
                        else
                        {
                            /* no se ha podido realizar la petición */
                            successRequest = false;
                            aceptedRequest = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Se ha producido un error al recibir respuesta de SFM: " + ex.Message);
                        string nombreBannerDefault = "logo_default.png";
                        if (File.Exists(nombreBannerDefault))
                        {
                            this.logoProducto.Image = Image.FromFile(nombreBannerDefault);
                            this.logoProducto.Visible = true;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine("Se ha producido un error en la conexión con SFM: " + ex.Message);
                    string nombreBannerDefault = "logo_default.png";
                    if (File.Exists(nombreBannerDefault))
                    {
                        this.logoProducto.Image = Image.FromFile(nombreBannerDefault);
                        this.logoProducto.Visible = true;
                    }
                }

                /* ¿Hay nueva versión lista para instalar? */
                if (this.continueApplication == true)
                {
                    // Pending installs come before starting the simulator and before new
                    // downloads. The launcher install wins over the simulator one. When only
                    // formativePlanReadyToInstall is set, this branch is entered and neither
                    // action runs, and downloadNewVersions is not queued.
                    if ((this.updaterReadyToInstall == true) || (this.simulatorRaeadyToInstall == true) || (this.formativePlanReadyToInstall == true))
                    {
                        if (this.updaterReadyToInstall == true)
                        {
                            this.installLauncherNewVersion();
                        }
                        else if (this.simulatorRaeadyToInstall == true)
                        {
                            // The install texts replace the status titles before
                            // loadSimStartButton is called, the same call the auto-start path
                            // uses.
                            this.titleText.Text = Resources.TitleSimulatorNewVersionToInstall;
                            this.descriptionText.Text = Resources.DescriptionSimulatorNewVersionToInstall;
                            this.loadSimStartButton();
                        }
                    }
                    else
                    {

                        /* Si en el appSetting está activado el autoarranque, intentamos arrancar */
                        if (this.appSettings["simulatorStartMode"] == "auto")
                        {
                            // Only the exact value "auto" selects automatic start. Any other value
                            // loads the icons and enables the launch buttons instead.
                            this.titleText.Text = Resources.TitleWaitToStatSimulator;
                            this.descriptionText.Text = Resources.DescriptionWaitToStartSimulator;
                            this.loadSimStartButton();
                        }
                        else
                        {
                            this.LoadIcons();
                            this.enableLaunchAppButtons();
                        }

                        /* si el simulador no va a ser actualizado, intentamos arrancarlo */
                        if (this.simulatorDownloadNewVersion == false)
                        {
                            // The simulator is started directly only when simulatorStartMode is
                            // "auto" and neither a simulator download nor a plan update is
                            // pending.
                            if (this.appSettings["simulatorStartMode"] == "auto")
                            {
                                if (this.planFormativeDownloadNewVersion == false)
                                {
                                    this.startSimulator();
                                }
                            }
                        }


                        // downloadNewVersions runs on a thread-pool thread and is not awaited, so
                        // Form1_Load finishes while it runs. After an empty server response it
                        // still runs, with both URLs as empty strings.
                        Task.Run(() => this.downloadNewVersions(launcher_version_url, simulator_version_url));
                        

                    }
                }
            }

        }

    }
}
