using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace IxroRex
{
    public partial class Form1 : Form
    {
        private void LoadIcons()
        {

            string xmlFile = $"config.xml";


            // config.xml is resolved against the current working directory, not the executable's
            // folder.
            if (!File.Exists(xmlFile))
            {
                MessageBox.Show(Resources.textConfigFileMissing);
                return;
            }

            // Carga el archivo XML
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlFile);

            // Obtiene los nodos 'option' del archivo XML
            XmlNodeList options = doc.SelectNodes("/configuration/startOptions/option/add");

            // Si hay nodos 'option'
            if (options != null && options.Count > 0)
            {
                // Crea una lista para guardar la información de los iconos
                icons = new List<IconInfo>();

                // Para cada nodo 'option' en el archivo XML
                foreach (XmlNode option in options)
                {
                    // Obtiene los atributos 'name', 'image_path', 'working_dir' y 'exec'
                    string name = option.Attributes["name"].Value;
                    // Every option needs all four attributes; a missing one throws before any icon
                    // is created.
                    string imagePath = option.Attributes["image_path"].Value;
                    string workingDir = option.Attributes["working_dir"].Value;
                    string execPath = option.Attributes["exec"].Value;

                    // Agrega la información del icono a la lista
                    icons.Add(new IconInfo { Name = name, ImagePath = imagePath, working_dir = workingDir, ExecPath = execPath });
                }

                // Calculate icons Height and width

                int iconWidth = int.Parse(appSettings["simulatorIcon_width"]);
                // Both size keys must exist in appSettings and hold integers, or this throws.
                int iconHeight = int.Parse(appSettings["simulatorIcon_height"]);




                //Center the buttons in the X axis
                int spacing = (Width - (icons.Count * iconWidth)) / (icons.Count + 1);
                // Each gap, including the two outer ones, is the same width. Example: Width 1000
                // and three icons 200 wide give (1000 - 600) / 4 = 100, so icons start at x 100,
                // 400 and 700. If the icons are wider than the form, spacing becomes negative.
                int x = spacing;


                // Crea un PictureBox para cada icono en la lista
                for (int i = 0; i < icons.Count; i++)
                {
                    // iconInfo is declared inside the loop, so each Click handler captures its own
                    // entry rather than the last one in the list.
                    IconInfo iconInfo = icons[i];

                    // Crea un PictureBox
                    PictureBox pictureBox = new PictureBox
                    {
                        Name = "appButton" + iconInfo.id,
                        Image = Image.FromFile(iconInfo.ImagePath),
                        Size = new Size(iconWidth, iconHeight),
                        Location = new Point(x + (i * (iconWidth + spacing)), 540),
                        SizeMode = PictureBoxSizeMode.StretchImage,
                        BackColor = Color.Transparent,
                        Cursor = Cursors.Hand,
                        Visible = false
                    };

                    // Almacena la imagen original
                    originalImages[pictureBox] = pictureBox.Image;
                    // Crea un Label
                    Label label = new Label
                    {
                        Name = "applabel" + iconInfo.id,
                        Text = iconInfo.Name, // Texto a mostrar
                        AutoSize = true, // Ajustar automáticamente el tamaño del texto
                        TextAlign = ContentAlignment.MiddleCenter,
                        BackColor = Color.Transparent,
                        Visible = false,
                    };


                    // Añadir al diccionario 
                    labelDictionary[pictureBox] = label;

                    label.Font = new Font(label.Font.FontFamily, 12, FontStyle.Bold);
                    label.ForeColor = Color.White;
                    label.Margin = new Padding(0, 40, 40, 0);

                    // Ajustar la posición horizontal y también la vertical para centrarlo verticalmente 30 px por encima de la imagen 

                    Size textSize = TextRenderer.MeasureText(label.Text, label.Font);
                    // Centres the label over its icon, 30 px above it. Example: icon left 100,
                    // width 200, text width 80 gives x = 100 + 100 - 40 = 160.
                    label.Location = new Point(pictureBox.Left + pictureBox.Width / 2 - textSize.Width / 2, pictureBox.Top - 30);

                    // Define el evento 'Click' para cada PictureBox
                    pictureBox.Click += (sender, e) =>
                    {
                        var workingDir = iconInfo.working_dir;
                        var execPath = iconInfo.ExecPath;

                        // Ejecucción de la aplicación
                        var processStartInfo = new ProcessStartInfo
                        {
                            WorkingDirectory = workingDir,
                            FileName = execPath,
                            UseShellExecute = false,
                            RedirectStandardOutput = true
                        };
                        var process = new Process { StartInfo = processStartInfo };
                        process.OutputDataReceived += (s, args) =>
                        {
                            if (!string.IsNullOrEmpty(args.Data))
                            {
                                // OutputDataReceived fires on a worker thread, so the append is
                                // marshalled to the UI thread with Invoke. Null or empty lines are
                                // skipped, and a null line marks the end of the stream.
                                Invoke(new MethodInvoker(() => { textBoxProgreso.AppendText(args.Data + Environment.NewLine); }));
                            }
                        };
                        // If Start throws, for example because exec points to a missing file, the
                        // buttons below are never disabled and stay clickable.
                        process.Start();
                        // Asynchronous reading can only begin after Start; calling it earlier
                        // throws. Redirecting output needs UseShellExecute set to false.
                        process.BeginOutputReadLine();

                        disableLaunchAppButtons();

                        lblStartSim.Text = Resources.textStartingSimulator;
                    };

                    // Añade el PictureBox y el Label al formulario
                    Controls.Add(pictureBox);
                    Controls.Add(label);

                }
            }
        }


        private void loadSimStartButton()
        {
            lblStartSim.Text = Resources.textStartSimulatorButton;
            lblStartSim.Visible = true;


            // Crea un nuevo botón

            Button iniciarButton = new Button();

            iniciarButton.Text = Resources.textIniciar;
            iniciarButton.Name = "btnIniciar";
            iniciarButton.Width = 250;
            iniciarButton.Height = 75;
            iniciarButton.BackColor = Color.White;
            iniciarButton.ForeColor = Color.Black;
            iniciarButton.Font = new Font(iniciarButton.Font.FontFamily, 24, FontStyle.Bold);
            iniciarButton.Top = 540;
            // Example: a form 1000 wide places the 250-wide button at x 375. It shares the row at
            // y 540 with the icons.
            iniciarButton.Left = (this.Width - iniciarButton.Width) / 2; // Centra el botón horizontalmente



            iniciarButton.Click += (sender, e) =>
            {
                // Hiding the button on click keeps a second click from starting the simulator
                // twice.
                iniciarButton.Visible = false;

                lblStartSim.Text = Resources.textStartingSimulator;



                // Inicia la aplicación aquí
                startSimulator();

            };


            // Agrega el botón al formulario
            Controls.Add(iniciarButton);

            // Kept in a field so other code can reach the button after this method returns.
            IniciarButton = iniciarButton;



        }

        private void disableLaunchAppButtons()
        {
            foreach (Control control in Controls)
            {
                // The "appButton" name prefix is how simulator icons are told apart from other
                // picture boxes on the form.
                if (control is PictureBox pictureBox && pictureBox.Name.StartsWith("appButton"))
                {

                    pictureBox.Enabled = false;

                    if (originalImages.ContainsKey(pictureBox))
                    {

                        // The stored original is reapplied before adjusting, so repeated enable
                        // and disable cycles always start from the loaded image and never stack
                        // the alpha change.
                        pictureBox.Image = originalImages[pictureBox];

                        // Aplicar la transparencia al 100% a la imagen original
                        pictureBox.Image = AdjustTransparency(pictureBox.Image, 1F);

                        // Ocultar el PictureBox
                        pictureBox.Visible = false;
                    }


                    // Ocultar los labels relacionados con los pictureBox
                    if (labelDictionary.ContainsKey(pictureBox))
                    {
                        Label label = labelDictionary[pictureBox];
                        label.Visible = false;
                    }


                }
            }
        }

        private void enableLaunchAppButtons()
        {
            // Icons are created hidden in LoadIcons and only appear once this runs.
            lblStartSim.Visible = true;
            foreach (Control control in Controls)

            {
                if (control is PictureBox pictureBox && pictureBox.Name.StartsWith("appButton"))
                {
                    // Habilitar el PictureBox
                    pictureBox.Enabled = true;

                    if (originalImages.ContainsKey(pictureBox))
                    {
                        // Restaura la imagen original
                        pictureBox.Image = originalImages[pictureBox];
                        pictureBox.Image = AdjustTransparency(pictureBox.Image, 1F);

                        // Hacer visible el PictureBox
                        pictureBox.Visible = true;
                    }


                    // Hacer visibles los labels relacionados con los pictureBox
                    if (labelDictionary.ContainsKey(pictureBox))
                    {
                        Label label = labelDictionary[pictureBox];
                        label.Visible = true;
                    }

                }
            }
        }

        private Image ApplyGrayscaleEffect(Image image)
        {
            // Works on a copy, so the caller's image is not altered.
            Bitmap bitmap = new Bitmap(image);
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color pixelColor = bitmap.GetPixel(x, y);
                    // The weights sum to 1, so the result stays within 0–255. Example: pure red
                    // (255, 0, 0) gives 76. Alpha is kept.
                    int grayScale = (int)((pixelColor.R * 0.299) + (pixelColor.G * 0.587) + (pixelColor.B * 0.114));
                    Color newPixelColor = Color.FromArgb(pixelColor.A, grayScale, grayScale, grayScale);
                    bitmap.SetPixel(x, y, newPixelColor);
                }
            }
            return bitmap;
        }

        private Image AdjustTransparency(Image image, float transparency)
        {
            Bitmap bitmap = new Bitmap(image);
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color pixelColor = bitmap.GetPixel(x, y);
                    // Alpha is scaled by the factor. Example: 0.5 turns alpha 200 into 100. A
                    // factor above 1 can push alpha past 255, and FromArgb then throws.
                    Color newPixelColor = Color.FromArgb((int)(pixelColor.A * transparency), pixelColor.R, pixelColor.G, pixelColor.B);
                    bitmap.SetPixel(x, y, newPixelColor);
                }
            }
            return bitmap;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            // Only key-down messages are handled. A combination that includes Alt arrives as a
            // system key-down, so both codes are checked.
            if (msg.Msg == 0x0100 || msg.Msg == 0x0104)
            {
                if (keyData == (Keys.Control | Keys.Alt | Keys.D))
                {
                    textBoxProgreso.Visible = !textBoxProgreso.Visible;
                    // Returning true marks the key as handled, so no child control also receives
                    // Ctrl+Alt+D.
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        // Evento que se lanza cuando se hace clic en el formulario
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            // Asegura que la acción es con el botón izquierdo del ratón
            if (e.Button == MouseButtons.Left)
            {
                // Libera la captura del ratón
                ReleaseCapture();
                // Envia un mensaje al sistema operativo para mover la ventana
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }




        private void closeImg_Click(object sender, EventArgs e)
        {

            // While an install is running, closing is refused outright. Downloads only ask for
            // confirmation.
            if (simulatorInstallingVersion)
            {
                MessageBox.Show(Resources.textNotCloseAppWhileInstalling);
            }
            else
            {
                if (updaterDownloadingVersion || simulatorDownloadingVersion)
                {
                    DialogResult result = MessageBox.Show(
                Resources.textDownloadingProgress,
                Resources.textDownloadProgress,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning);


                    if (result == DialogResult.Cancel)
                    {
                        return; // No cierra la aplicación, sale del método
                    }
                    else
                    {

                        Application.Exit();

                    }
                }
                else
                {

                    Application.Exit();

                }
            }




        }



        private void btnUpdateUpdater_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(
              Resources.textConfirmUpdateUpdater,
              Resources.textConfirmUpdate,
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                installLauncherNewVersion();

            }

        }



        private void planFormativoProgreso_Click(object sender, EventArgs e)
        {
        }

        private void btnUpdateSimulador_Click(object sender, EventArgs e)
        {

            installSimulatorNewVersion();
        }

        // La ventana del plan formativo abierta, o null cuando se ha cerrado
        private FormPlanFormativo formViewPlanFormativo;

        private void btnViewPlanFormativo_Click(object sender, EventArgs e)
        {


            // Verificar si la ventana no está abierta
            if (formViewPlanFormativo == null || !formViewPlanFormativo.Visible)
            {

                // Crear una nueva instancia del formulario FormPlanFormativo
                formViewPlanFormativo = new FormPlanFormativo();

                // Establecer la posición de inicio antes de mostrarlo
                formViewPlanFormativo.StartPosition = FormStartPosition.CenterScreen;

                // Suscribir al evento FormClosed para establecer la referencia a null cuando sea cerrado
                formViewPlanFormativo.FormClosed += (s, args) =>
                {
                    formViewPlanFormativo = null;

                };

                // Mostrar el formulario
                formViewPlanFormativo.Show();


            }
            else
            {
                // La ventana ya está abierta, llevarla al frente
                formViewPlanFormativo.BringToFront();
            }
        }

        private void btUpdatePlanFormativo_Click(object sender, EventArgs e)
        {
            installFormativePlanNewVersionAsync();
        }


        private void SaveConfigFile(string filePath, Dictionary<string, string> appSettings)
        {
            try
            {
                // Cargar el archivo XML
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(filePath);

                // Obtener el nodo raíz "appSettings"
                XmlNode appSettingsNode = xmlDoc.SelectSingleNode("/configuration/appSettings");

                // Agregar o modificar los valores en el diccionario aquí
                foreach (var setting in appSettings)
                {
                    // The key is placed inside a single-quoted XPath literal, so a key containing
                    // an apostrophe breaks the query.
                    XmlNode node = appSettingsNode.SelectSingleNode($"add[@key='{setting.Key}']");

                    if (node != null)
                    {
                        // An existing entry must already carry a value attribute. Missing entries
                        // are appended at the end of appSettings.
                        node.Attributes["value"].Value = setting.Value;
                    }
                    else
                    {
                        XmlElement newNode = xmlDoc.CreateElement("add");
                        newNode.SetAttribute("key", setting.Key);
                        newNode.SetAttribute("value", setting.Value);
                        appSettingsNode.AppendChild(newNode);
                    }
                }

                // Guardar el archivo
                xmlDoc.Save(filePath);
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the file on disk is left as it was
                // if loading fails.
                Console.WriteLine("Error al guardar el archivo de configuración: " + ex.Message);
            }
        }




        private void RestartApplication()
        {
            try
            {
                // Ruta del ejecutable actual
                string exePath = appSettings["launcherPath"] + "/IxroRex.exe";

                // Verificar si se proporcionó una ruta válida
                if (!string.IsNullOrEmpty(exePath))
                {
                    // Crear un objeto ProcessStartInfo para configurar el reinicio
                    var processStartInfo = new ProcessStartInfo
                    {
                        FileName = exePath,
                        UseShellExecute = true,
                        CreateNoWindow = false,
                    };

                    // Iniciar el proceso con la configuración de ProcessStartInfo
                    Process.Start(processStartInfo);
                    // Cerrar el proceso actual
                    Environment.Exit(0);
                }
                else
                {
                    // Any error, including a missing launcherPath key, is only written to the
                    // console and the launcher keeps running.
                    Console.WriteLine("La ruta del ejecutable IxroRex.exe no está configurada correctamente.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error al reiniciar la aplicación: " + ex.Message);
            }
        }

        // Salvaguarda de la limpieza de recursos
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }




    }
}
