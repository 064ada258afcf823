using System.Threading.Tasks;
using System.Windows.Forms;
using IxroRex.Properties;
using System.Drawing;
using MultiPlatformHWInfo;
using Microsoft.Data.Sqlite;

namespace IxroRex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Form1_Load is hooked to Load, so it runs before the form first appears.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            closeImg = new System.Windows.Forms.PictureBox();
            logoFenbeto = new System.Windows.Forms.PictureBox();
            titleText = new System.Windows.Forms.Label();
            descriptionText = new System.Windows.Forms.Label();
            logoProducto = new System.Windows.Forms.PictureBox();
            textBoxProgreso = new System.Windows.Forms.TextBox();
            btnUpdateLauncher = new System.Windows.Forms.Button();
            versionDLProgress = new System.Windows.Forms.Label();
            versionDLSpeed = new System.Windows.Forms.Label();
            versionDLPorcentaje = new System.Windows.Forms.Label();
            labelSimulador = new System.Windows.Forms.Label();
            labelPlanFormativo = new System.Windows.Forms.Label();
            labelSimuladorEstado = new System.Windows.Forms.Label();
            versionProgreso = new System.Windows.Forms.ProgressBar();
            labelLauncher = new System.Windows.Forms.Label();
            planFormativoProgreso = new System.Windows.Forms.ProgressBar();
            labelPlanFormativoEstado = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            launcherProgreso = new System.Windows.Forms.ProgressBar();
            labelLauncherEstado = new System.Windows.Forms.Label();
            launcherDLPorcentaje = new System.Windows.Forms.Label();
            launcherDLSpeed = new System.Windows.Forms.Label();
            launcherDLProgress = new System.Windows.Forms.Label();
            appTitle = new System.Windows.Forms.Label();
            labelAppVersion = new System.Windows.Forms.Label();
            btnUpdateSimulador = new System.Windows.Forms.Button();
            btUpdatePlanFormativo = new System.Windows.Forms.Button();
            lblInternetConnected = new System.Windows.Forms.Label();
            lblSFMConnected = new System.Windows.Forms.Label();
            lblTelematicsConnected = new System.Windows.Forms.Label();
            lblInternetChecked = new System.Windows.Forms.Label();
            lblSFMChecked = new System.Windows.Forms.Label();
            lblTelematicsChecked = new System.Windows.Forms.Label();
            lblStatus = new System.Windows.Forms.Label();
            lblHWID = new System.Windows.Forms.Label();
            lblSerialNumber = new System.Windows.Forms.Label();
            lblLauncherVersion = new System.Windows.Forms.Label();
            lblNewLauncherVersion = new System.Windows.Forms.Label();
            lblSimuladorNewVersion = new System.Windows.Forms.Label();
            lblSimuladorVersion = new System.Windows.Forms.Label();
            lblStartSim = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            btnViewPlanFormativo = new System.Windows.Forms.Button();
            lblAnydesk = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)closeImg).BeginInit();
            ((System.ComponentModel.ISupportInitialize)logoFenbeto).BeginInit();
            ((System.ComponentModel.ISupportInitialize)logoProducto).BeginInit();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();

            // 
            // closeImg
            // 
            resources.ApplyResources(closeImg, "closeImg");
            closeImg.Name = "closeImg";
            closeImg.TabStop = false;
            closeImg.Click += closeImg_Click;
            // 
            // logoFenbeto
            // 
            logoFenbeto.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(logoFenbeto, "logoFenbeto");
            logoFenbeto.Name = "logoFenbeto";
            logoFenbeto.TabStop = false;
            // 
            // titleText
            // 
            titleText.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(titleText, "titleText");
            titleText.ForeColor = System.Drawing.Color.White;
            titleText.Name = "titleText";
            // 
            // descriptionText
            // 
            descriptionText.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(descriptionText, "descriptionText");
            descriptionText.ForeColor = System.Drawing.Color.White;
            descriptionText.Name = "descriptionText";
            // 
            // logoProducto
            // 
            logoProducto.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(logoProducto, "logoProducto");
            logoProducto.Name = "logoProducto";
            logoProducto.TabStop = false;
            // 
            // textBoxProgreso
            // 
            textBoxProgreso.BackColor = System.Drawing.Color.Black;
            textBoxProgreso.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxProgreso.ForeColor = System.Drawing.Color.Silver;
            resources.ApplyResources(textBoxProgreso, "textBoxProgreso");
            textBoxProgreso.Name = "textBoxProgreso";
            textBoxProgreso.ReadOnly = true;
            // 
            // btnUpdateLauncher
            // 
            btnUpdateLauncher.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(btnUpdateLauncher, "btnUpdateLauncher");
            btnUpdateLauncher.Name = "btnUpdateLauncher";
            btnUpdateLauncher.Text = Resources.textVersionActualizada;
            btnUpdateLauncher.UseVisualStyleBackColor = false;
            btnUpdateLauncher.Click += btnUpdateUpdater_Click;
            // 
            // versionDLProgress
            // 
            resources.ApplyResources(versionDLProgress, "versionDLProgress");
            versionDLProgress.BackColor = System.Drawing.Color.Transparent;
            versionDLProgress.ForeColor = System.Drawing.Color.White;
            versionDLProgress.Name = "versionDLProgress";
            // 
            // versionDLSpeed
            // 
            resources.ApplyResources(versionDLSpeed, "versionDLSpeed");
            versionDLSpeed.BackColor = System.Drawing.Color.Transparent;
            versionDLSpeed.ForeColor = System.Drawing.Color.White;
            versionDLSpeed.Name = "versionDLSpeed";
            // 
            // versionDLPorcentaje
            // 
            resources.ApplyResources(versionDLPorcentaje, "versionDLPorcentaje");
            versionDLPorcentaje.BackColor = System.Drawing.Color.Transparent;
            versionDLPorcentaje.ForeColor = System.Drawing.Color.White;
            versionDLPorcentaje.Name = "versionDLPorcentaje";
            // 
            // labelSimulador
            // 
            labelSimulador.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelSimulador, "labelSimulador");
            labelSimulador.ForeColor = System.Drawing.Color.White;
            labelSimulador.Name = "labelSimulador";
            // 
            // labelPlanFormativo
            // 
            labelPlanFormativo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelPlanFormativo, "labelPlanFormativo");
            labelPlanFormativo.ForeColor = System.Drawing.Color.White;
            labelPlanFormativo.Name = "labelPlanFormativo";
            // 
            // labelSimuladorEstado
            // 
            labelSimuladorEstado.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelSimuladorEstado, "labelSimuladorEstado");
            labelSimuladorEstado.ForeColor = System.Drawing.Color.White;
            labelSimuladorEstado.Name = "labelSimuladorEstado";
            // 
            // versionProgreso
            // 
            resources.ApplyResources(versionProgreso, "versionProgreso");
            versionProgreso.Name = "versionProgreso";
            versionProgreso.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // labelLauncher
            // 
            labelLauncher.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelLauncher, "labelLauncher");
            labelLauncher.ForeColor = System.Drawing.Color.White;
            labelLauncher.Name = "labelLauncher";
            // 
            // planFormativoProgreso
            // 
            resources.ApplyResources(planFormativoProgreso, "planFormativoProgreso");
            planFormativoProgreso.Name = "planFormativoProgreso";
            planFormativoProgreso.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            planFormativoProgreso.Click += planFormativoProgreso_Click;
            // 
            // labelPlanFormativoEstado
            // 
            labelPlanFormativoEstado.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelPlanFormativoEstado, "labelPlanFormativoEstado");
            labelPlanFormativoEstado.ForeColor = System.Drawing.Color.White;
            labelPlanFormativoEstado.Name = "labelPlanFormativoEstado";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.ForeColor = System.Drawing.Color.White;
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.ForeColor = System.Drawing.Color.White;
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.ForeColor = System.Drawing.Color.White;
            label4.Name = "label4";
            // 
            // launcherProgreso
            // 
            resources.ApplyResources(launcherProgreso, "launcherProgreso");
            launcherProgreso.Name = "launcherProgreso";
            launcherProgreso.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // labelLauncherEstado
            // 
            labelLauncherEstado.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelLauncherEstado, "labelLauncherEstado");
            labelLauncherEstado.ForeColor = System.Drawing.Color.White;
            labelLauncherEstado.Name = "labelLauncherEstado";
            // 
            // launcherDLPorcentaje
            // 
            resources.ApplyResources(launcherDLPorcentaje, "launcherDLPorcentaje");
            launcherDLPorcentaje.BackColor = System.Drawing.Color.Transparent;
            launcherDLPorcentaje.ForeColor = System.Drawing.Color.White;
            launcherDLPorcentaje.Name = "launcherDLPorcentaje";
            // 
            // launcherDLSpeed
            // 
            resources.ApplyResources(launcherDLSpeed, "launcherDLSpeed");
            launcherDLSpeed.BackColor = System.Drawing.Color.Transparent;
            launcherDLSpeed.ForeColor = System.Drawing.Color.White;
            launcherDLSpeed.Name = "launcherDLSpeed";
            // 
            // launcherDLProgress
            // 
            resources.ApplyResources(launcherDLProgress, "launcherDLProgress");
            launcherDLProgress.BackColor = System.Drawing.Color.Transparent;
            launcherDLProgress.ForeColor = System.Drawing.Color.White;
            launcherDLProgress.Name = "launcherDLProgress";
            // 
            // appTitle
            // 
            appTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appTitle, "appTitle");
            appTitle.ForeColor = System.Drawing.Color.White;
            appTitle.Name = "appTitle";
            // 
            // labelAppVersion
            // 
            labelAppVersion.BackColor = System.Drawing.Color.Transparent;
            labelAppVersion.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(labelAppVersion, "labelAppVersion");
            labelAppVersion.Name = "labelAppVersion";
            // 
            // btnUpdateSimulador
            // 
            btnUpdateSimulador.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(btnUpdateSimulador, "btnUpdateSimulador");
            btnUpdateSimulador.Name = "btnUpdateSimulador";
            btnUpdateSimulador.Text = Resources.textVersionActualizada;
            btnUpdateSimulador.UseVisualStyleBackColor = false;
            btnUpdateSimulador.Click += btnUpdateSimulador_Click;
            // 
            // btUpdatePlanFormativo
            // 
            btUpdatePlanFormativo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(btUpdatePlanFormativo, "btUpdatePlanFormativo");
            btUpdatePlanFormativo.Name = "btUpdatePlanFormativo";
            btUpdatePlanFormativo.Text = Resources.textVersionActualizada;
            btUpdatePlanFormativo.UseVisualStyleBackColor = false;
            btUpdatePlanFormativo.Click += btUpdatePlanFormativo_Click;
            // 
            // lblInternetConnected
            // 
            lblInternetConnected.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblInternetConnected, "lblInternetConnected");
            lblInternetConnected.ForeColor = System.Drawing.Color.White;
            lblInternetConnected.Name = "lblInternetConnected";
            // 
            // lblSFMConnected
            // 
            lblSFMConnected.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblSFMConnected, "lblSFMConnected");
            lblSFMConnected.ForeColor = System.Drawing.Color.White;
            lblSFMConnected.Name = "lblSFMConnected";
            // 
            // lblTelematicsConnected
            // 
            lblTelematicsConnected.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblTelematicsConnected, "lblTelematicsConnected");
            lblTelematicsConnected.ForeColor = System.Drawing.Color.White;
            lblTelematicsConnected.Name = "lblTelematicsConnected";
            // 
            // lblInternetChecked
            // 
            lblInternetChecked.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblInternetChecked, "lblInternetChecked");
            lblInternetChecked.ForeColor = System.Drawing.Color.White;
            lblInternetChecked.Name = "lblInternetChecked";
            // 
            // lblSFMChecked
            // 
            lblSFMChecked.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblSFMChecked, "lblSFMChecked");
            lblSFMChecked.ForeColor = System.Drawing.Color.White;
            lblSFMChecked.Name = "lblSFMChecked";
            // 
            // lblTelematicsChecked
            // 
            lblTelematicsChecked.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblTelematicsChecked, "lblTelematicsChecked");
            lblTelematicsChecked.ForeColor = System.Drawing.Color.White;
            lblTelematicsChecked.Name = "lblTelematicsChecked";
            // 
            // lblStatus
            // 
            lblStatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.ForeColor = System.Drawing.Color.White;
            lblStatus.Name = "lblStatus";
            // 
            // lblHWID
            // 
            lblHWID.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblHWID, "lblHWID");
            lblHWID.ForeColor = System.Drawing.Color.White;
            lblHWID.Name = "lblHWID";
            // 
            // lblSerialNumber
            // 
            lblSerialNumber.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblSerialNumber, "lblSerialNumber");
            lblSerialNumber.ForeColor = System.Drawing.Color.White;
            lblSerialNumber.Name = "lblSerialNumber";
            // 
            // lblLauncherVersion
            // 
            lblLauncherVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblLauncherVersion, "lblLauncherVersion");
            lblLauncherVersion.ForeColor = System.Drawing.Color.White;
            lblLauncherVersion.Name = "lblLauncherVersion";
            // 
            // lblNewLauncherVersion
            // 
            lblNewLauncherVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblNewLauncherVersion, "lblNewLauncherVersion");
            lblNewLauncherVersion.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            lblNewLauncherVersion.Name = "lblNewLauncherVersion";
            // 
            // lblSimuladorNewVersion
            // 
            lblSimuladorNewVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblSimuladorNewVersion, "lblSimuladorNewVersion");
            lblSimuladorNewVersion.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            lblSimuladorNewVersion.Name = "lblSimuladorNewVersion";
            // 
            // lblSimuladorVersion
            // 
            lblSimuladorVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblSimuladorVersion, "lblSimuladorVersion");
            lblSimuladorVersion.ForeColor = System.Drawing.Color.White;
            lblSimuladorVersion.Name = "lblSimuladorVersion";
            // 
            // lblStartSim
            // 
            lblStartSim.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblStartSim, "lblStartSim");
            lblStartSim.ForeColor = System.Drawing.Color.White;
            lblStartSim.Name = "lblStartSim";
            // 
            // groupBox1
            // 
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Controls.Add(labelLauncher);
            groupBox1.Controls.Add(btnUpdateLauncher);
            groupBox1.Controls.Add(launcherDLProgress);
            groupBox1.Controls.Add(launcherDLSpeed);
            groupBox1.Controls.Add(launcherDLPorcentaje);
            groupBox1.Controls.Add(lblNewLauncherVersion);
            groupBox1.Controls.Add(labelLauncherEstado);
            groupBox1.Controls.Add(lblLauncherVersion);
            groupBox1.Controls.Add(launcherProgreso);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            groupBox2.BackColor = System.Drawing.Color.Transparent;
            groupBox2.Controls.Add(labelSimulador);
            groupBox2.Controls.Add(versionDLProgress);
            groupBox2.Controls.Add(versionDLSpeed);
            groupBox2.Controls.Add(lblSimuladorNewVersion);
            groupBox2.Controls.Add(versionDLPorcentaje);
            groupBox2.Controls.Add(lblSimuladorVersion);
            groupBox2.Controls.Add(labelSimuladorEstado);
            groupBox2.Controls.Add(versionProgreso);
            groupBox2.Controls.Add(btnUpdateSimulador);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            groupBox3.BackColor = System.Drawing.Color.Transparent;
            groupBox3.Controls.Add(btnViewPlanFormativo);
            groupBox3.Controls.Add(labelPlanFormativo);
            groupBox3.Controls.Add(label4);
            groupBox3.Controls.Add(label3);
            groupBox3.Controls.Add(label2);
            groupBox3.Controls.Add(labelPlanFormativoEstado);
            groupBox3.Controls.Add(planFormativoProgreso);
            groupBox3.Controls.Add(btUpdatePlanFormativo);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // btnViewPlanFormativo
            // 
            btnViewPlanFormativo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(btnViewPlanFormativo, "btnViewPlanFormativo");
            btnViewPlanFormativo.Name = "btnViewPlanFormativo";
            btnViewPlanFormativo.Text = Resources.textVewFormativePlan;
            btnViewPlanFormativo.UseVisualStyleBackColor = false;
            btnViewPlanFormativo.Click += btnViewPlanFormativo_Click;
            // 
            // lblAnydesk
            // 
            lblAnydesk.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(lblAnydesk, "lblAnydesk");
            lblAnydesk.ForeColor = System.Drawing.Color.White;
            lblAnydesk.Name = "lblAnydesk";
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Black;
            ControlBox = false;
            Controls.Add(lblAnydesk);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(lblStartSim);
            Controls.Add(lblSerialNumber);
            Controls.Add(lblHWID);
            Controls.Add(lblStatus);
            Controls.Add(lblTelematicsChecked);
            Controls.Add(lblSFMChecked);
            Controls.Add(lblInternetChecked);
            Controls.Add(lblTelematicsConnected);
            Controls.Add(lblSFMConnected);
            Controls.Add(lblInternetConnected);
            Controls.Add(labelAppVersion);
            Controls.Add(appTitle);
            Controls.Add(textBoxProgreso);
            Controls.Add(logoProducto);
            Controls.Add(descriptionText);
            Controls.Add(titleText);
            Controls.Add(logoFenbeto);
            Controls.Add(closeImg);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "Form1";
            Load += Form1_Load;
            MouseDown += Form1_MouseDown;
            ((System.ComponentModel.ISupportInitialize)closeImg).EndInit();
            ((System.ComponentModel.ISupportInitialize)logoFenbeto).EndInit();
            ((System.ComponentModel.ISupportInitialize)logoProducto).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #region Plan formativo
        private Task RunConnectionCheck() => checkConnection(this);
        public class Curso
        {

            public int id_curso { get; set; }
        }
        #endregion

        private Label labelAppVersion;
        private PictureBox logoProducto;
        private Label titleText;
        private Label descriptionText;
        private Label labelLauncher;
        private Label lblLauncherVersion;
        private ProgressBar launcherProgreso;
        private Label labelSimulador;
        private Label lblSimuladorVersion;
        private ProgressBar versionProgreso;
        private Label lblSimuladorNewVersion;
        private Label lblAnydesk;
        private Label lblHWID;
        private Label lblNewLauncherVersion;
        private Button btnUpdateLauncher;
        private Button btnUpdateSimulador;
        private Label labelLauncherEstado;
        private Label labelSimuladorEstado;
        private Button btUpdatePlanFormativo;
        private Label labelPlanFormativoEstado;
        private Label labelPlanFormativo;
        private ProgressBar planFormativoProgreso;
        private Label lblSerialNumber;
        private Button btnViewPlanFormativo;
        private PictureBox closeImg;
        private PictureBox logoFenbeto;
        private TextBox textBoxProgreso;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label appTitle;
        private Label lblInternetConnected;
        private Label lblSFMConnected;
        private Label lblTelematicsConnected;
        private Label lblStatus;
        private Label lblStartSim;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
    }
}
