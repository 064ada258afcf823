using System.Drawing;
using System.Windows.Forms;
using MultiPlatformHWInfo;
using Microsoft.Data.Sqlite;
using JALTALORUninstaller;

namespace IxroRex
{
    partial class Form1
    {
        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            labelbase = new Label();
            labelMenu = new Label();
            labelAppName = new Label();
            labelAppVersion = new Label();
            logoProducto = new PictureBox();
            checkConnectionBox = new PictureBox();
            internetStatus = new Label();
            outsideStatus = new Label();
            titleText = new Label();
            descriptionText = new Label();
            btCancel = new Button();
            serverStatus = new Label();
            panelBottom = new RoundedPanel();
            btnPromotionalLink1 = new Button();
            btnPromotionalLink2 = new Button();
            btUnistallSimulator = new Button();
            btnUpdateLauncher = new Button();
            groupBoxLauncher = new Panel();
            labelLauncherEstado = new Label();
            lblLauncherNewVersion = new Label();
            lblNewLauncherVersion = new Label();
            labelLauncher = new Label();
            lblLauncherVersion = new Label();
            launcherProgreso = new ProgressBar();
            groupBoxSimulador = new Panel();
            btnUpdateSimulador = new Button();
            labelSimuladorEstado = new Label();
            lblSimuladorNewVersion = new Label();
            btnLaunchSimulator = new Button();
            lblSimuladorNewVerisonDesc = new Label();
            lblSimuladorNewVersion2 = new Label();
            labelSimulador = new Label();
            lblSimuladorVersion = new Label();
            versionProgreso = new ProgressBar();
            groupBoxPlanFormativo = new Panel();
            btnViewPlanFormativo = new Button();
            btUpdatePlanFormativo = new Button();
            labelPlanFormativoEstado = new Label();
            labelPlanFormativo = new Label();
            planFormativoProgreso = new ProgressBar();
            lblSerialNumber = new Label();
            lblHWID = new Label();
            lblAnydesk = new Label();
            lblCiDescription = new Label();
            ((System.ComponentModel.ISupportInitialize)logoProducto).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkConnectionBox).BeginInit();
            panelBottom.SuspendLayout();
            groupBoxLauncher.SuspendLayout();
            groupBoxSimulador.SuspendLayout();
            groupBoxPlanFormativo.SuspendLayout();
            SuspendLayout();
            // 
            // labelbase
            // 
            resources.ApplyResources(labelbase, "labelbase");
            labelbase.Name = "labelbase";
            // 
            // labelMenu
            // 
            resources.ApplyResources(labelMenu, "labelMenu");
            labelMenu.Name = "labelMenu";
            // 
            // labelAppName
            // 
            resources.ApplyResources(labelAppName, "labelAppName");
            labelAppName.Name = "labelAppName";
            // 
            // labelAppVersion
            // 
            resources.ApplyResources(labelAppVersion, "labelAppVersion");
            labelAppVersion.Name = "labelAppVersion";
            // 
            // logoProducto
            // 
            resources.ApplyResources(logoProducto, "logoProducto");
            logoProducto.Name = "logoProducto";
            logoProducto.TabStop = false;
            // 
            // checkConnectionBox
            // 
            resources.ApplyResources(checkConnectionBox, "checkConnectionBox");
            checkConnectionBox.Name = "checkConnectionBox";
            checkConnectionBox.TabStop = false;
            // 
            // internetStatus
            // 
            resources.ApplyResources(internetStatus, "internetStatus");
            internetStatus.Name = "internetStatus";
            // 
            // outsideStatus
            // 
            resources.ApplyResources(outsideStatus, "outsideStatus");
            outsideStatus.Name = "outsideStatus";
            // 
            // titleText
            // 
            resources.ApplyResources(titleText, "titleText");
            titleText.Name = "titleText";
            // 
            // descriptionText
            // 
            resources.ApplyResources(descriptionText, "descriptionText");
            descriptionText.Name = "descriptionText";
            // 
            // btCancel
            // 
            btCancel.BackColor = Color.Gainsboro;
            btCancel.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btCancel.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(btCancel, "btCancel");
            btCancel.ForeColor = Color.Black;
            btCancel.Name = "btCancel";
            btCancel.UseVisualStyleBackColor = false;
            btCancel.MouseClick += btCancel_MouseClick;
            // 
            // serverStatus
            // 
            resources.ApplyResources(serverStatus, "serverStatus");
            serverStatus.Name = "serverStatus";
            // 
            // panelBottom
            // 
            panelBottom.BackColor = Color.White;
            panelBottom.Controls.Add(btnPromotionalLink1);
            panelBottom.Controls.Add(btnPromotionalLink2);
            panelBottom.Controls.Add(btUnistallSimulator);
            panelBottom.Controls.Add(btnUpdateLauncher);
            panelBottom.Controls.Add(groupBoxLauncher);
            panelBottom.Controls.Add(groupBoxSimulador);
            panelBottom.Controls.Add(groupBoxPlanFormativo);
            panelBottom.Controls.Add(lblSerialNumber);
            panelBottom.Controls.Add(lblHWID);
            panelBottom.Controls.Add(lblAnydesk);
            panelBottom.Controls.Add(btCancel);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            // 
            // btnPromotionalLink1
            // 
            resources.ApplyResources(btnPromotionalLink1, "btnPromotionalLink1");
            btnPromotionalLink1.BackColor = Color.Transparent;
            btnPromotionalLink1.BackgroundImage = Resources.external_link_01_0;
            btnPromotionalLink1.FlatAppearance.BorderSize = 0;
            btnPromotionalLink1.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            btnPromotionalLink1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnPromotionalLink1.FlatStyle = FlatStyle.Flat;
            btnPromotionalLink1.ForeColor = Color.Black;
            btnPromotionalLink1.Name = "btnPromotionalLink1";
            btnPromotionalLink1.UseVisualStyleBackColor = false;
            btnPromotionalLink1.MouseClick += btnPromotionalLink1_MouseClick;
            // 
            // btnPromotionalLink2
            // 
            resources.ApplyResources(btnPromotionalLink2, "btnPromotionalLink2");
            btnPromotionalLink2.BackColor = Color.Transparent;
            btnPromotionalLink2.BackgroundImage = Resources.external_link_02;
            btnPromotionalLink2.FlatAppearance.BorderSize = 0;
            btnPromotionalLink2.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            btnPromotionalLink2.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnPromotionalLink2.FlatStyle = FlatStyle.Flat;
            btnPromotionalLink2.ForeColor = Color.Black;
            btnPromotionalLink2.Name = "btnPromotionalLink2";
            btnPromotionalLink2.UseVisualStyleBackColor = false;
            btnPromotionalLink2.MouseClick += btnPromotionalLink2_MouseClick;
            // 
            // btUnistallSimulator
            // 
            btUnistallSimulator.BackColor = Color.Gainsboro;
            btUnistallSimulator.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btUnistallSimulator.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(btUnistallSimulator, "btUnistallSimulator");
            btUnistallSimulator.ForeColor = Color.Black;
            btUnistallSimulator.Name = "btUnistallSimulator";
            btUnistallSimulator.UseVisualStyleBackColor = false;
            btUnistallSimulator.MouseClick += btUnistallSimulator_MouseClick;
            // 
            // btnUpdateLauncher
            // 
            btnUpdateLauncher.BackColor = Color.Gainsboro;
            btnUpdateLauncher.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btnUpdateLauncher.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(btnUpdateLauncher, "btnUpdateLauncher");
            btnUpdateLauncher.ForeColor = Color.Black;
            btnUpdateLauncher.Name = "btnUpdateLauncher";
            btnUpdateLauncher.UseVisualStyleBackColor = false;
            btnUpdateLauncher.MouseClick += btnUpdateLauncher_MouseClick;
            // 
            // groupBoxLauncher
            // 
            groupBoxLauncher.BackColor = Color.FromArgb(241, 240, 239);
            groupBoxLauncher.Controls.Add(labelLauncherEstado);
            groupBoxLauncher.Controls.Add(lblLauncherNewVersion);
            groupBoxLauncher.Controls.Add(lblNewLauncherVersion);
            groupBoxLauncher.Controls.Add(labelLauncher);
            groupBoxLauncher.Controls.Add(lblLauncherVersion);
            groupBoxLauncher.Controls.Add(launcherProgreso);
            resources.ApplyResources(groupBoxLauncher, "groupBoxLauncher");
            groupBoxLauncher.Name = "groupBoxLauncher";
            // 
            // labelLauncherEstado
            // 
            resources.ApplyResources(labelLauncherEstado, "labelLauncherEstado");
            labelLauncherEstado.ForeColor = Color.Black;
            labelLauncherEstado.Name = "labelLauncherEstado";
            // 
            // lblLauncherNewVersion
            // 
            resources.ApplyResources(lblLauncherNewVersion, "lblLauncherNewVersion");
            lblLauncherNewVersion.ForeColor = Color.Black;
            lblLauncherNewVersion.Name = "lblLauncherNewVersion";
            // 
            // lblNewLauncherVersion
            // 
            resources.ApplyResources(lblNewLauncherVersion, "lblNewLauncherVersion");
            lblNewLauncherVersion.ForeColor = Color.Black;
            lblNewLauncherVersion.Name = "lblNewLauncherVersion";
            // 
            // labelLauncher
            // 
            resources.ApplyResources(labelLauncher, "labelLauncher");
            labelLauncher.Name = "labelLauncher";
            // 
            // lblLauncherVersion
            // 
            resources.ApplyResources(lblLauncherVersion, "lblLauncherVersion");
            lblLauncherVersion.ForeColor = Color.Black;
            lblLauncherVersion.Name = "lblLauncherVersion";
            // 
            // launcherProgreso
            // 
            resources.ApplyResources(launcherProgreso, "launcherProgreso");
            launcherProgreso.Name = "launcherProgreso";
            // 
            // groupBoxSimulador
            // 
            groupBoxSimulador.BackColor = Color.FromArgb(241, 240, 239);
            groupBoxSimulador.Controls.Add(btnUpdateSimulador);
            groupBoxSimulador.Controls.Add(labelSimuladorEstado);
            groupBoxSimulador.Controls.Add(lblSimuladorNewVersion);
            groupBoxSimulador.Controls.Add(btnLaunchSimulator);
            groupBoxSimulador.Controls.Add(lblSimuladorNewVerisonDesc);
            groupBoxSimulador.Controls.Add(lblSimuladorNewVersion2);
            groupBoxSimulador.Controls.Add(labelSimulador);
            groupBoxSimulador.Controls.Add(lblSimuladorVersion);
            groupBoxSimulador.Controls.Add(versionProgreso);
            resources.ApplyResources(groupBoxSimulador, "groupBoxSimulador");
            groupBoxSimulador.Name = "groupBoxSimulador";
            // 
            // btnUpdateSimulador
            // 
            btnUpdateSimulador.BackColor = Color.Gainsboro;
            btnUpdateSimulador.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btnUpdateSimulador.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(btnUpdateSimulador, "btnUpdateSimulador");
            btnUpdateSimulador.ForeColor = Color.Black;
            btnUpdateSimulador.Name = "btnUpdateSimulador";
            btnUpdateSimulador.UseVisualStyleBackColor = false;
            btnUpdateSimulador.MouseClick += btnUpdateSimulador_MouseClick;
            // 
            // labelSimuladorEstado
            // 
            resources.ApplyResources(labelSimuladorEstado, "labelSimuladorEstado");
            labelSimuladorEstado.ForeColor = Color.Black;
            labelSimuladorEstado.Name = "labelSimuladorEstado";
            // 
            // lblSimuladorNewVersion
            // 
            resources.ApplyResources(lblSimuladorNewVersion, "lblSimuladorNewVersion");
            lblSimuladorNewVersion.ForeColor = Color.Black;
            lblSimuladorNewVersion.Name = "lblSimuladorNewVersion";
            // 
            // btnLaunchSimulator
            // 
            btnLaunchSimulator.BackColor = Color.Gainsboro;
            btnLaunchSimulator.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btnLaunchSimulator.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(btnLaunchSimulator, "btnLaunchSimulator");
            btnLaunchSimulator.ForeColor = Color.Black;
            btnLaunchSimulator.Name = "btnLaunchSimulator";
            btnLaunchSimulator.UseVisualStyleBackColor = false;
            btnLaunchSimulator.MouseClick += btnLaunchSimulator_MouseClick;
            // 
            // lblSimuladorNewVerisonDesc
            // 
            resources.ApplyResources(lblSimuladorNewVerisonDesc, "lblSimuladorNewVerisonDesc");
            lblSimuladorNewVerisonDesc.ForeColor = Color.Black;
            lblSimuladorNewVerisonDesc.Name = "lblSimuladorNewVerisonDesc";
            // 
            // lblSimuladorNewVersion2
            // 
            resources.ApplyResources(lblSimuladorNewVersion2, "lblSimuladorNewVersion2");
            lblSimuladorNewVersion2.ForeColor = Color.Black;
            lblSimuladorNewVersion2.Name = "lblSimuladorNewVersion2";
            // 
            // labelSimulador
            // 
            resources.ApplyResources(labelSimulador, "labelSimulador");
            labelSimulador.Name = "labelSimulador";
            // 
            // lblSimuladorVersion
            // 
            resources.ApplyResources(lblSimuladorVersion, "lblSimuladorVersion");
            lblSimuladorVersion.ForeColor = Color.Black;
            lblSimuladorVersion.Name = "lblSimuladorVersion";
            // 
            // versionProgreso
            // 
            resources.ApplyResources(versionProgreso, "versionProgreso");
            versionProgreso.Name = "versionProgreso";
            // 
            // groupBoxPlanFormativo
            // 
            groupBoxPlanFormativo.BackColor = Color.FromArgb(241, 240, 239);
            groupBoxPlanFormativo.Controls.Add(btnViewPlanFormativo);
            groupBoxPlanFormativo.Controls.Add(btUpdatePlanFormativo);
            groupBoxPlanFormativo.Controls.Add(labelPlanFormativoEstado);
            groupBoxPlanFormativo.Controls.Add(labelPlanFormativo);
            groupBoxPlanFormativo.Controls.Add(planFormativoProgreso);
            resources.ApplyResources(groupBoxPlanFormativo, "groupBoxPlanFormativo");
            groupBoxPlanFormativo.Name = "groupBoxPlanFormativo";
            // 
            // btnViewPlanFormativo
            // 
            resources.ApplyResources(btnViewPlanFormativo, "btnViewPlanFormativo");
            btnViewPlanFormativo.BackColor = Color.Gainsboro;
            btnViewPlanFormativo.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btnViewPlanFormativo.FlatStyle = FlatStyle.Flat;
            btnViewPlanFormativo.ForeColor = Color.Black;
            btnViewPlanFormativo.Name = "btnViewPlanFormativo";
            btnViewPlanFormativo.UseVisualStyleBackColor = false;
            btnViewPlanFormativo.MouseClick += btnViewPlanFormativo_MouseClick;
            // 
            // btUpdatePlanFormativo
            // 
            btUpdatePlanFormativo.BackColor = Color.Gainsboro;
            btUpdatePlanFormativo.FlatAppearance.BorderColor = Color.FromArgb(91, 189, 114);
            btUpdatePlanFormativo.FlatStyle = FlatStyle.Flat;
            resources.ApplyResources(btUpdatePlanFormativo, "btUpdatePlanFormativo");
            btUpdatePlanFormativo.ForeColor = Color.Black;
            btUpdatePlanFormativo.Name = "btUpdatePlanFormativo";
            btUpdatePlanFormativo.UseVisualStyleBackColor = false;
            btUpdatePlanFormativo.MouseClick += btUpdatePlanFormativo_MouseClick;
            // 
            // labelPlanFormativoEstado
            // 
            resources.ApplyResources(labelPlanFormativoEstado, "labelPlanFormativoEstado");
            labelPlanFormativoEstado.ForeColor = Color.Black;
            labelPlanFormativoEstado.Name = "labelPlanFormativoEstado";
            // 
            // labelPlanFormativo
            // 
            resources.ApplyResources(labelPlanFormativo, "labelPlanFormativo");
            labelPlanFormativo.Name = "labelPlanFormativo";
            // 
            // planFormativoProgreso
            // 
            resources.ApplyResources(planFormativoProgreso, "planFormativoProgreso");
            planFormativoProgreso.Name = "planFormativoProgreso";
            // 
            // lblSerialNumber
            // 
            resources.ApplyResources(lblSerialNumber, "lblSerialNumber");
            lblSerialNumber.ForeColor = Color.Black;
            lblSerialNumber.Name = "lblSerialNumber";
            // 
            // lblHWID
            // 
            resources.ApplyResources(lblHWID, "lblHWID");
            lblHWID.ForeColor = Color.Black;
            lblHWID.Name = "lblHWID";
            // 
            // lblAnydesk
            // 
            resources.ApplyResources(lblAnydesk, "lblAnydesk");
            lblAnydesk.ForeColor = Color.Black;
            lblAnydesk.Name = "lblAnydesk";
            // 
            // lblCiDescription
            // 
            resources.ApplyResources(lblCiDescription, "lblCiDescription");
            lblCiDescription.CausesValidation = false;
            lblCiDescription.Name = "lblCiDescription";
            lblCiDescription.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            AcceptButton = btCancel;
            CancelButton = btCancel;
            Controls.Add(lblCiDescription);
            Controls.Add(panelBottom);
            Controls.Add(serverStatus);
            Controls.Add(logoProducto);
            Controls.Add(descriptionText);
            Controls.Add(titleText);
            Controls.Add(outsideStatus);
            Controls.Add(internetStatus);
            Controls.Add(checkConnectionBox);
            Controls.Add(labelAppVersion);
            Controls.Add(labelAppName);
            Controls.Add(labelMenu);
            Controls.Add(labelbase);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            Load += Form1_Load;
            ((System.ComponentModel.ISupportInitialize)logoProducto).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkConnectionBox).EndInit();
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            groupBoxLauncher.ResumeLayout(false);
            groupBoxLauncher.PerformLayout();
            groupBoxSimulador.ResumeLayout(false);
            groupBoxSimulador.PerformLayout();
            groupBoxPlanFormativo.ResumeLayout(false);
            groupBoxPlanFormativo.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        private Label labelbase;
        private Label labelMenu;
        private Label labelAppName;
        private Label labelAppVersion;
        private PictureBox logoProducto;
        private PictureBox checkConnectionBox;
        private Label internetStatus;
        private Label outsideStatus;
        private Label titleText;
        private Label descriptionText;
        private Button btCancel;
        private Label serverStatus;
        private Panel panelBottom;
        private Label lblCiDescription;
        private Panel groupBoxLauncher;
        private Label labelLauncher;
        private Label lblLauncherVersion;
        private ProgressBar launcherProgreso;
        private Panel groupBoxSimulador;
        private Label labelSimulador;
        private Label lblSimuladorVersion;
        private ProgressBar versionProgreso;
        private Label lblSimuladorNewVersion2;
        private Label lblSimuladorNewVerisonDesc;
        private Label lblSimuladorNewVersion;
        private Label lblAnydesk;
        private Label lblHWID;
        private Label lblNewLauncherVersion;
        private Label lblLauncherNewVersion;
        private Button btnUpdateLauncher;
        private Button btnUpdateSimulador;
        private Label labelLauncherEstado;
        private Label labelSimuladorEstado;
        private Button btnLaunchSimulator;
        private Button btUnistallSimulator;
        private Panel groupBoxPlanFormativo;
        private Button btUpdatePlanFormativo;
        private Label labelPlanFormativoEstado;
        private Label labelPlanFormativo;
        private ProgressBar planFormativoProgreso;
        private Button btnPromotionalLink1;
        private Button btnPromotionalLink2;
        private Label lblSerialNumber;
        private Button btnViewPlanFormativo;
    }
}
