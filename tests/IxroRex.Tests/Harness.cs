/*
 * Gives each test a throwaway install in a temp folder. It holds the program's config and images,
 * a simulator tree built by a Python script, a copy of the catalog, and a config.local.xml that
 * points the program at all of them. The constructor changes the process working directory and
 * synchronization context, and Dispose restores both, disposes forms and kills the server, so
 * tests must not overlap; the assembly attribute above turns parallel runs off. UI drives the
 * WinForms message loop from the test thread: it polls conditions, finds controls and private
 * members by name, and answers message boxes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxroRex.Tests
{
    /// <summary>
    /// A scratch install folder (the program's config.xml and art, a config.local.xml), a
    /// stand-in simulator tree and, when asked, the stand-in server of stubs/ with its own
    /// catalog. The working directory is the install folder, as when the program is started.
    /// </summary>
    public sealed class Install : IDisposable
    {
        /// <summary>
        /// Found once per run by walking up from the output folder until stubs/server.py exists. If
        /// none does, the path reaches null and Path.Combine throws.
        /// </summary>
        public static readonly string Repo = FindRepo();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ixrorex-test-" + Guid.NewGuid().ToString("N"));
        public string InstallDir => Path.Combine(Dir, "install");
        public string SimulatorDir => Path.Combine(Dir, "Simescar");
        public string Application => Path.Combine(SimulatorDir, "Application");
        public string Database => Path.Combine(Application, "Data", "CloudServices", "CloudServices.sqlite");
        public string CatalogPath => Path.Combine(Dir, "catalog.json");
        public int Port;
        private Process server;
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly SynchronizationContext previousContext = SynchronizationContext.Current;
        /// <summary>
        /// Static, so it is captured when the class first loads, before any form has redirected the
        /// console.
        /// </summary>
        private static readonly TextWriter standardOutput = Console.Out;
        private readonly System.Globalization.CultureInfo previousCulture = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Steps run in this order: copy config and art from the test output, run simulator.py and
        /// wait for it, write the catalog through the optional transform, pick a port, start the
        /// server if asked, then write config.local.xml. The URLs use the picked port even without
        /// a server, so requests there find nothing listening.
        /// </summary>
        public Install(string simulatorArgs = "", bool withServer = true, Func<string, string> catalog = null, string settings = "", string launcherBuild = null, string serverArgs = "")
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(InstallDir, "img"));
            foreach (string file in new[] { "config.xml", "logo_default.png", Path.Combine("img", "logo_1.png") })
            {
                File.Copy(Path.Combine(bin, file), Path.Combine(InstallDir, file));
            }
            Python("simulator.py", "\"" + SimulatorDir + "\" " + simulatorArgs).WaitForExit();
            File.WriteAllText(CatalogPath, (catalog ?? (c => c))(File.ReadAllText(Path.Combine(Repo, "stubs", "catalog.json"))));
            Port = FreePort();
            if (withServer)
            {
                server = Python("server.py", "--port " + Port + " --catalog \"" + CatalogPath + "\" --files \"" + Path.Combine(Dir, "files") + "\""
                    + (launcherBuild == null ? "" : " --launcher-build \"" + launcherBuild + "\"") + " " + serverArgs);
                // Reading the first output line blocks until the server prints it, so no test
                // request is sent before the server is up.
                Assert.StartsWith("stand-in", server.StandardOutput.ReadLine());
            }
            File.WriteAllText(Path.Combine(InstallDir, "config.local.xml"),
                "<configuration><appSettings>"
                + "<add key=\"simulatorPath\" value=\"" + SimulatorDir + "\" />"
                + "<add key=\"launcherPath\" value=\"" + InstallDir + "\" />"
                + "<add key=\"sfm_url\" value=\"http://127.0.0.1:" + Port + "/sfm\" />"
                + "<add key=\"telematics_url\" value=\"http://127.0.0.1:" + Port + "/telematics\" />"
                + settings + "</appSettings></configuration>");
            // From here on, relative paths such as "config.xml" in the tests mean the install
            // folder's copies.
            Environment.CurrentDirectory = InstallDir;
            // The forms' awaits come back through this thread's message loop, which the tests pump.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public string Url(string path) => "http://127.0.0.1:" + Port + path;

        public static Process Python(string script, string args)
        {
            // Output is redirected so the constructor can read the server's first line. The script
            // path is quoted so spaces in the temp path survive.
            var info = new ProcessStartInfo("python3", "\"" + Path.Combine(Repo, "stubs", script) + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port. The listener is stopped at once so the
            // server can bind that number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.py")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public void Dispose()
        {
            // The forms send the console to their log box; it must not outlive them.
            Console.SetOut(standardOutput);
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
            if (server != null && !server.HasExited)
            {
                server.Kill();
            }
            // The working directory is restored before the folder is deleted, because Windows
            // cannot remove a directory that is in use as the current one. A delete that still
            // fails with IOException is ignored, and the folder stays.
            Environment.CurrentDirectory = previousDirectory;
            SynchronizationContext.SetSynchronizationContext(previousContext);
            Thread.CurrentThread.CurrentUICulture = previousCulture;
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    public static class UI
    {
        /// <summary>Runs the message loop until the condition holds, or fails after the timeout.</summary>
        public static void Until(Func<bool> condition, int milliseconds = 30000)
        {
            // Polls every 20 ms and runs DoEvents each time, so timers and posted continuations
            // get to run. On timeout the final assert fails, with the textBoxProgreso text of
            // every open form in its message.
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition(), "condition not met in time; log: " + string.Join("\n", System.Windows.Forms.Application.OpenForms.Cast<Form>()
                .SelectMany(f => f.Controls.Find("textBoxProgreso", true)).Select(c => c.Text)));
        }

        /// <summary>
        /// Searches all nested controls. First throws if no control has that name, and the cast
        /// throws if the control is of another type.
        /// </summary>
        public static T Find<T>(this Form form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        public static string Text(this Form form, string name) => form.Find<Control>(name).Text;

        public static string Log(this Form form) => form.Text("textBoxProgreso");

        /// <summary>
        /// Reads a private instance field. GetField looks at the runtime type only, so private
        /// fields of base classes are not found.
        /// </summary>
        public static object Field(this object target, string name) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        public static object Call(this object target, string name, params object[] args) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

        /// <summary>
        /// Runs the action while answering the message boxes it shows with the given result;
        /// returns the first box's text.
        /// </summary>
        public static string AnswerMessageBox(Action action, DialogResult answer)
        {
            // The timer keeps ticking inside a modal box's own loop, so every box the action opens
            // gets answered, but only the first box's text is kept. If the action shows no box,
            // Until fails after its timeout.
            string text = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    text = text ?? (string)box.Field("msgbox_text");
                    box.DialogResult = answer;
                    box.Close();
                }
            };
            timer.Start();
            action();
            Until(() => text != null);
            timer.Dispose();
            return text;
        }

        /// <summary>Shows a new form and runs its message loop until its start-up has got as far as asked.</summary>
        public static T Start<T>(Func<T, bool> done) where T : Form, new()
        {
            var form = new T();
            form.Show();
            Until(() => done(form));
            return form;
        }
    }
}
