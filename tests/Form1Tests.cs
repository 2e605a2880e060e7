/*
 * Each test drives the setup window Form1 from the test thread while Form1 runs its message loop
 * on a separate STA thread, and reaches it through Invoke. MakeWindowsFolders points the Windows
 * folder variables at a fresh temporary tree. A Python web server stub, or a port with nothing
 * listening, stands in as the HTTP proxy. Tests must run one at a time because they share
 * environment variables, the default web proxy and the UI thread started in the static
 * constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bildschirmübertragung.Tests
{
    public class Form1Tests
    {
        /// <summary>
        /// The root is the nearest ancestor of the test binaries' folder that has a "stubs"
        /// subfolder.
        /// </summary>
        static readonly string Stubs = Path.Combine(FindRoot(AppContext.BaseDirectory), "stubs");

        static string FindRoot(string folder)
        {
            // If no ancestor has one, GetDirectoryName returns null above the root and
            // Path.Combine throws.
            return Directory.Exists(Path.Combine(folder, "stubs")) ? folder : FindRoot(Path.GetDirectoryName(folder));
        }

        static Form1Tests()
        {
            // Mono's WindowsFormsSynchronizationContext posts to the first thread that used it,
            // as the program's only UI thread would be: that thread keeps running for all tests.
            ManualResetEvent ready = new ManualResetEvent(false);
            RunOnUiThread(() => { new WindowsFormsSynchronizationContext(); ready.Set(); Application.Run(); });
            // Blocks until the synchronization context exists, so no test touches Windows Forms
            // before it does.
            ready.WaitOne();
        }

        static Thread RunOnUiThread(ThreadStart run)
        {
            // Marked as background so that a message loop still running cannot keep the test
            // process alive.
            Thread ui = new Thread(run) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            return ui;
        }

        static T WaitForForm<T>(string text) where T : Form
        {
            // Polls every 100 ms up to 600 times, which gives a window about 60 seconds to appear
            // before a TimeoutException.
            for (int i = 0; i < 600; i++)
            {
                // The handle check makes sure the returned form can already accept Invoke calls.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Text == text && f.IsHandleCreated);
                if (form != null)
                    return form;
                Thread.Sleep(100);
            }
            throw new TimeoutException("Kein Fenster \"" + text + "\"");
        }

        static Form1 ShowForm1()
        {
            Form1 form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            // The form is created and run on its own new UI thread; the Shown event guarantees it
            // is on screen before the test touches it.
            RunOnUiThread(() => { form = new Form1(); form.Shown += delegate { shown.Set(); }; Application.Run(form); });
            shown.WaitOne();
            return form;
        }

        static Control Find(Form form, string name)
        {
            // Single throws unless exactly one control with that name exists anywhere in the
            // form's control tree.
            return form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void Start_as_administrator_opens_the_setup_window()
        {
            // The expected path joins this value with backslashes, so Form1 builds its install
            // path with backslashes whatever the platform.
            Environment.SetEnvironmentVariable("PROGRAMFILES", "/Programme");
            // Runs the program's real entry point, which must open the setup window with its
            // defaults.
            Thread program = RunOnUiThread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null));

            Form1 form = WaitForForm<Form1>("Bildschirmübertragung einrichten");
            Assert.Equal(@"/Programme\Kornblum Software\Bildschirmübertragung", Find(form, "textBox1").Text);
            Assert.Equal("personalisiert", form.listBox1.SelectedItem);

            form.Invoke((Action)form.Close);
            // Closing the form must end its message loop, so the entry point returns within 10
            // seconds.
            Assert.True(program.Join(10000));
        }

        [Fact]
        public void Startmenu_option_switches_the_website_link_option()
        {
            // The form is never shown: the link between the two checkboxes must work without a
            // window handle.
            using (Form1 form = new Form1())
            {
                form.checkBox1.Checked = false;
                Assert.False(form.checkBox2.Checked);
                Assert.False(form.checkBox2.Enabled);

                form.checkBox1.Checked = true;
                Assert.True(form.checkBox2.Checked);
                Assert.True(form.checkBox2.Enabled);
            }
        }

        [Fact]
        public void Decision_help_button_opens_Form2()
        {
            Form1 form = ShowForm1();
            form.Invoke((Action)((Button)Find(form, "button3")).PerformClick);

            Form2 help = WaitForForm<Form2>("Entscheidungshilfe");
            Assert.True(help.Visible);
            // Ends the message loop of Form1's thread and closes the windows on that thread.
            form.Invoke((Action)Application.ExitThread);
        }

        static string MakeWindowsFolders()
        {
            // A unique folder per test keeps files from earlier runs out of the shortcut searches.
            string root = Path.Combine(Path.GetTempPath(), "windows-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Benutzer", "Desktop"));
            Directory.CreateDirectory(Path.Combine(root, "Alle Benutzer", "Desktop"));
            Environment.SetEnvironmentVariable("PROGRAMFILES", Path.Combine(root, "Programme"));
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(root, "Temp"));
            Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(root, "Benutzer"));
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", Path.Combine(root, "Alle Benutzer"));
            return root;
        }

        static Form1 StartInstallation(int version, bool desktop)
        {
            Form1 form = ShowForm1();
            // All changes and the click happen on the UI thread in one call, so the click sees the
            // chosen index and option.
            form.Invoke((Action)(() =>
            {
                form.listBox1.SelectedIndex = version;
                form.checkBox3.Checked = desktop;
                ((Button)Find(form, "button2")).PerformClick();
            }));
            return form;
        }

        static void CloseMessageAndWaitForExit(Form message, Form1 form)
        {
            message.Invoke((Action)message.Close);
            // Closing the message must end the program: up to 100 polls of 100 ms, so 10 seconds,
            // for Form1 to be disposed.
            for (int i = 0; i < 100 && !form.IsDisposed; i++)
                Thread.Sleep(100);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Install_downloads_the_chosen_version_and_creates_the_chosen_shortcuts()
        {
            string root = MakeWindowsFolders();

            // The stub server writes its port as its first output line, which becomes the proxy
            // port.
            using (Process server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Stubs, "webserver.py") + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    // Mono reads http_proxy once a process: each test sets its proxy here.
                    WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", int.Parse(server.StandardOutput.ReadLine()));
                    Form1 form = StartInstallation(1, false);

                    Form success = WaitForForm<Form>("Einrichtung erfolgreich");
                    Assert.Contains("Die Einrichtung der Bildschirmübertragung war erfolgreich.", ((ListBox)Find(form, "listBox2")).Items.Cast<string>());
                    // Built the same way Form1 does, with backslashes after the platform path.
                    string install = Path.Combine(root, "Programme") + @"\Kornblum Software\Bildschirmübertragung";
                    string web = Path.Combine(Stubs, "web");
                    // The stub's web folder mirrors host and path, so each downloaded file is
                    // compared byte for byte with its source.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(web, "www.teamviewer.com", "download", "TeamViewerQS_de.exe")), File.ReadAllBytes(install + @"\Bildschirmübertragung.exe"));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(web, "www.kornblum-web.example", "computer", "bildschirmuebertragung-Dateien", "favicon.ico")), File.ReadAllBytes(install + @"\icon.ico"));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(web, "www.kornblum-web.example", "favicon.ico")), File.ReadAllBytes(install + @"\kornblum-web.ico"));

                    string startmenu = Path.Combine(root, "Alle Benutzer", "Microsoft", "Windows", "Start Menu", "Programs", "Bildschirmübertragung");
                    // Exactly two shortcuts in the whole tree, both in the all-users start menu,
                    // and none on either desktop.
                    Assert.Equal(new[] { Path.Combine(startmenu, "Bildschirmübertragung.lnk"), Path.Combine(startmenu, "kornblum-web.example.lnk") },
                        Directory.GetFiles(root, "*.lnk", SearchOption.AllDirectories).OrderBy(f => f));
                    // The stub WshShortcut writes one line per set property as Name=value.
                    Assert.Equal(new[] {
                        @"TargetPath=" + install + @"\Bildschirmübertragung.exe",
                        "Description=Bildschirmübertragung starten",
                        @"IconLocation=" + install + @"\icon.ico",
                        "WorkingDirectory=" + install },
                        File.ReadAllLines(Path.Combine(startmenu, "Bildschirmübertragung.lnk")));

                    CloseMessageAndWaitForExit(success, form);
                }
                finally
                {
                    // Killed in the finally block so the server stops even when an assertion
                    // fails.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void Install_without_connection_reports_failure_and_creates_no_shortcuts()
        {
            string root = MakeWindowsFolders();
            // Binding to port 0 gets a free port from the system; stopping the listener leaves
            // nothing there, so every proxied request is refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)closed.LocalEndpoint).Port);
            closed.Stop();
            Form1 form = StartInstallation(0, true);

            Form failure = WaitForForm<Form>("Einrichtung fehlgeschlagen");
            // Even with the desktop option on, a failed download must leave no shortcut anywhere.
            Assert.Empty(Directory.GetFiles(root, "*.lnk", SearchOption.AllDirectories));
            CloseMessageAndWaitForExit(failure, form);
        }
    }
}
