using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace IxroRex
{
    static class Program
    {
        /// <summary>
        ///  Punto de entrada principal para la aplicación.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string localConfigFile = "config.local.xml";
            XmlDocument localDoc = new XmlDocument();
            // Optional; when absent, localDoc stays empty and its lookup returns null.
            if (File.Exists(localConfigFile))
            {
                // Cargar el archivo local
                localDoc.Load(localConfigFile);
            }

            // Cargar el archivo de configuración predeterminado
            XmlDocument defaultDoc = new XmlDocument();
            // Required; Load throws if the file is missing, and nothing here catches it.
            defaultDoc.Load("config.xml");

            // Obtener el tipo de ventana desde localDoc
            string windowType = GetWindowType(localDoc);
            // An empty local value also falls back to the default file.
            if (String.IsNullOrEmpty(windowType))   
            {
                // Obtener el tipo de ventana desde defaultDoc
                windowType = GetWindowType(defaultDoc);
            }

            // Ejecutar la instancia de ventana correspondiente
            Form mainForm = null;
            // Case-sensitive match; any other value, or null when neither file sets the key, ends
            // startup.
            if (windowType == "default")
            {
                mainForm = new Form1();
            }
            else if (windowType == "slim")
            {
                mainForm = new Form1Slim();
            }
            else
            {
                // Manejar el caso de un valor inesperado
                MessageBox.Show("Valor inesperado en la configuración.");
                return;
            }

            // Ejecutar la instancia de ventana correspondiente
            Application.Run(mainForm);

        }
        private static string GetWindowType(XmlDocument config)
        {
            XmlNode windowTypeNode = config.SelectSingleNode("//add[@key='window_type']");
            return windowTypeNode != null ? windowTypeNode.Attributes["value"].Value : null;
        }
    }
}
