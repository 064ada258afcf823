using System.Drawing;
using System.Windows.Forms;
using MultiPlatformHWInfo;
using Microsoft.Data.Sqlite;

namespace IxroRex
{
    partial class Form1
    {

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
