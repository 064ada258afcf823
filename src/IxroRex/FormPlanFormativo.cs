/*
 * Shows a read-only, black-backed window that lists plans and their exercises from a JSON file.
 * The constructor builds the form, adds a docked rich text box and then loads the file at once, so
 * a load error appears as a message box during construction. Each plan's description is followed
 * by its indented exercises. Exercises flagged "new" or "update" get a resource label and a green
 * tone.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxroRex
{
    public class FormPlanFormativo : Form
    {
        private RichTextBox richTextBoxPlanFormativo;
        /// <summary>
        /// Nothing in this class assigns it, so Dispose only runs the base call unless designer
        /// code adds components.
        /// </summary>
        private IContainer components = null;

        public FormPlanFormativo()
        {
            InitializeComponent();
            richTextBoxPlanFormativo = new RichTextBox
            {
                Multiline = true,
                Dock = DockStyle.Fill,
                ReadOnly = true,
                ScrollBars = RichTextBoxScrollBars.Vertical,
                BackColor = Color.Black, // Cambiar color de fondo a negro
                ForeColor = Color.White  // Cambiar color del texto a blanco
            };
            Controls.Add(richTextBoxPlanFormativo);
            // The relative name is resolved against the process's current directory, not the
            // executable's folder.
            CargarInformacionDesdeArchivo("updateFormativePlan.json");
        }

        private void CargarInformacionDesdeArchivo(string filePath)
        {
            try
            {
                string json = File.ReadAllText(filePath);
                var planFormativos = JsonConvert.DeserializeObject<List<PlanFormativo>>(json);

                foreach (var planFormativo in planFormativos)
                {
                    // Agregar la descripción en un color estándar
                    richTextBoxPlanFormativo.AppendText($"{planFormativo.Description}{Environment.NewLine}");

                    // If a plan has no exercise list, this loop throws and the catch below reports
                    // it, leaving the text already appended.
                    foreach (var ejercicio in planFormativo.Ejercicios)
                    {
                        // Agregar la descripción del ejercicio
                        string descripcion = $"  - {ejercicio.Description}";

                        // The flag match is exact and case-sensitive. For example, "New" or null
                        // falls to the plain branch. A "new" exercise "Loops" renders as "  -
                        // Loops - >> " plus the new-label resource.
                        if (ejercicio.Flag == "new")
                        {
                            descripcion += $" - >> {Resources.textNuevoPF}";
                            // The color must be set before AppendText so only the appended line
                            // takes it.
                            richTextBoxPlanFormativo.SelectionColor = Color.Green;
                            richTextBoxPlanFormativo.AppendText($"{descripcion}{Environment.NewLine}");
                        }
                        else if (ejercicio.Flag == "update")
                        {
                            descripcion += $" - >> {Resources.textActualizadoPF}";
                            richTextBoxPlanFormativo.SelectionColor = Color.LightGreen;
                            richTextBoxPlanFormativo.AppendText($"{descripcion}{Environment.NewLine}");
                        }
                        else
                        {
                            richTextBoxPlanFormativo.AppendText($"{descripcion}{Environment.NewLine}");
                        }

                        // This resets to the box's white ForeColor, otherwise the next plan
                        // description would inherit the green.
                        richTextBoxPlanFormativo.SelectionColor = richTextBoxPlanFormativo.ForeColor;
                    }

                    // Añadir una línea en blanco después de cada plan formativo
                    richTextBoxPlanFormativo.AppendText(Environment.NewLine + Environment.NewLine);
                }

                // Mover el cursor al principio del texto y hacer scroll hasta el principio
                richTextBoxPlanFormativo.SelectionStart = 0;
                // Appending leaves the caret at the end, so the caret is moved back and the box
                // scrolled to the first line.
                richTextBoxPlanFormativo.ScrollToCaret();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error al cargar el archivo JSON: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // FormPlanFormativo
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlText;
            ClientSize = new Size(566, 442);
            ForeColor = SystemColors.Window;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormPlanFormativo";
            ShowIcon = false;
            ResumeLayout(false);
        }
    }
}
