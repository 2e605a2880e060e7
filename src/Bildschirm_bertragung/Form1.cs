/*
 * Installs a downloaded program on Windows. After an administrator check, the form collects an
 * install folder, a version choice and shortcut options, then downloads an executable and two
 * icons into that folder and writes .lnk shortcuts. The install button calls start_Installation,
 * which calls Installation, which starts the first WebClient download together with a
 * BackgroundWorker. Each finished download raises downloadcounter, and the worker, comparing it
 * with downloadcounteraim, calls step2, step3 and step4 in turn. The fields install, startmenu,
 * desktop, website and p1value carry the choices and the progress base across threads, and the
 * worker touches controls only through Invoke.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Security.Permissions;
using IWshRuntimeLibrary;
 
namespace Bildschirmübertragung
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            //Überprüfen, ob Progrmamm als Admin ausgeführt wird
            //Rückgabewert: 0: Programm wird nicht als Admin ausgeführt, 1: Programm wird als Admin ausgeführt         
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The role check is done once at startup; a user who is not an administrator gets an
            // error box and the form is never created.
            WindowsIdentity id       = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(id);

            int admin = 0;
 
            if (principal.IsInRole(WindowsBuiltInRole.Administrator) == true)
            {
                admin = 1;
            }
 
            if (principal.IsInRole(WindowsBuiltInRole.Administrator) == false)
            {
                admin = 0;
            }
 
            if (admin == 0)
            {
                System.Windows.Forms.MessageBox.Show("Diese Anwendung wird nicht als Administrator ausgeführt. Bitte führen Sie diese Anwendung als Administrator aus, um Bildschirmübertragung einzurichten.", "Bildschirmübertragung einrichten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // No message loop is running yet, so Main just returns after this and the process
                // ends.
                Application.Exit();
            }
 
            if (admin == 1)
            {
                Application.Run(new Form1());
            }
        }
    }
}
namespace Bildschirmübertragung {
public class Form1 : System.Windows.Forms.Form {

/// <summary>
/// Erforderliche Designervariable.
/// </summary>
private System.ComponentModel.IContainer components;
private GroupBox groupBox2;
private GroupBox groupBox3;
private GroupBox groupBox4;
private Button button2;
public CheckBox checkBox1;
public ListBox listBox1;
public CheckBox checkBox2;
public CheckBox checkBox3;
public System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
private GroupBox groupBox5;
private ListBox listBox2;
private ProgressBar progressBar1;
/// <summary>
/// Progress bar value at the start of the current download phase; DownloadProgress_Changed adds the
/// phase's percentage to it.
/// </summary>
private int p1value;
/// <summary>
/// Flag of 1 or 0 copied from checkBox1 in start_Installation and read later by step4 on the worker
/// thread.
/// </summary>
private int startmenu;
/// <summary>
/// Read from ALLUSERSPROFILE in Installation; it is the base of the start menu paths and, on major
/// version 5 or lower, of the desktop path in step4.
/// </summary>
private string allusersprofile;
private int website;
private int desktop;
/// <summary>
/// Count of finished downloads, raised by DownloadProgress_Completed and polled by the worker
/// thread; volatile so the worker's loop sees each increment. Its values 0 to 2 also choose how
/// DownloadProgress_Changed scales the percentage.
/// </summary>
private volatile int downloadcounter;
private TextBox textBox1;
private Button button1;
private GroupBox groupBox1;
private Button button3;
/// <summary>
/// Runs backgroundWaiter1_DoWork; cancellation support lets DownloadProgress_Completed stop its
/// loop after a failed download.
/// </summary>
private BackgroundWorker backgroundWaiter1;
 
/// <summary>
/// Die verwendeten Ressourcen bereinigen.
/// </summary>
/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
protected override void Dispose(bool disposing)
{
// Designer components are released only on an explicit Dispose, not when called from the
// finalizer.
if (disposing && (components != null)) {
components.Dispose();
}
base.Dispose(disposing);
}
 
#region Vom Windows Form-Designer generierter Code
 
/// <summary>
/// Erforderliche Methode für die Designerunterstützung.
/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
/// </summary>
private void InitializeComponent()
{
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
this.checkBox1 = new System.Windows.Forms.CheckBox();
this.groupBox2 = new System.Windows.Forms.GroupBox();
this.checkBox3 = new System.Windows.Forms.CheckBox();
this.checkBox2 = new System.Windows.Forms.CheckBox();
this.groupBox3 = new System.Windows.Forms.GroupBox();
this.button3 = new System.Windows.Forms.Button();
this.listBox1 = new System.Windows.Forms.ListBox();
this.listBox2 = new System.Windows.Forms.ListBox();
this.groupBox4 = new System.Windows.Forms.GroupBox();
this.button2 = new System.Windows.Forms.Button();
this.groupBox5 = new System.Windows.Forms.GroupBox();
this.progressBar1 = new System.Windows.Forms.ProgressBar();
this.textBox1 = new System.Windows.Forms.TextBox();
this.button1 = new System.Windows.Forms.Button();
this.groupBox1 = new System.Windows.Forms.GroupBox();
this.backgroundWaiter1 = new System.ComponentModel.BackgroundWorker();
this.groupBox2.SuspendLayout();
this.groupBox3.SuspendLayout();
this.groupBox4.SuspendLayout();
this.groupBox5.SuspendLayout();
this.groupBox1.SuspendLayout();
this.SuspendLayout();
// 
// folderBrowserDialog1
// 
this.folderBrowserDialog1.Description = "Bitte wählen Sie den Ordner aus, in dem Sie Bildschirmübertragung speichern wolle" +
"n.";
this.folderBrowserDialog1.HelpRequest += new System.EventHandler(this.folderBrowserDialog1_HelpRequest);
// 
// checkBox1
// 
this.checkBox1.AutoSize = true;
this.checkBox1.Checked = true;
this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
this.checkBox1.Location = new System.Drawing.Point(6, 19);
this.checkBox1.Name = "checkBox1";
this.checkBox1.Size = new System.Drawing.Size(154, 17);
this.checkBox1.TabIndex = 1;
this.checkBox1.Text = "Startmenüeinträge erstellen";
this.checkBox1.UseVisualStyleBackColor = true;
this.checkBox1.CheckStateChanged += new System.EventHandler(this.startmenu_changed);
this.checkBox1.CheckedChanged += new System.EventHandler(this.startmenu_changed);
// 
// groupBox2
// 
this.groupBox2.Controls.Add(this.checkBox3);
this.groupBox2.Controls.Add(this.checkBox2);
this.groupBox2.Controls.Add(this.checkBox1);
this.groupBox2.Location = new System.Drawing.Point(11, 67);
this.groupBox2.Name = "groupBox2";
this.groupBox2.Size = new System.Drawing.Size(560, 44);
this.groupBox2.TabIndex = 3;
this.groupBox2.TabStop = false;
this.groupBox2.Text = "Verknüpfungen";
// 
// checkBox3
// 
this.checkBox3.AutoSize = true;
this.checkBox3.Checked = true;
this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
this.checkBox3.Location = new System.Drawing.Point(166, 19);
this.checkBox3.Name = "checkBox3";
this.checkBox3.Size = new System.Drawing.Size(168, 17);
this.checkBox3.TabIndex = 3;
this.checkBox3.Text = "Desktopverknüpfung erstellen";
this.checkBox3.UseVisualStyleBackColor = true;
// 
// checkBox2
// 
this.checkBox2.AutoSize = true;
this.checkBox2.Checked = true;
this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
this.checkBox2.Location = new System.Drawing.Point(340, 19);
this.checkBox2.Name = "checkBox2";
this.checkBox2.Size = new System.Drawing.Size(204, 17);
this.checkBox2.TabIndex = 2;
this.checkBox2.Text = "Verknüpfung mit kornblum-web.example erstellen";
this.checkBox2.UseVisualStyleBackColor = true;
// 
// groupBox3
// 
this.groupBox3.Controls.Add(this.button3);
this.groupBox3.Controls.Add(this.listBox1);
this.groupBox3.Location = new System.Drawing.Point(11, 117);
this.groupBox3.Name = "groupBox3";
this.groupBox3.Size = new System.Drawing.Size(169, 84);
this.groupBox3.TabIndex = 4;
this.groupBox3.TabStop = false;
this.groupBox3.Text = "Version";
// 
// button3
// 
this.button3.Location = new System.Drawing.Point(6, 19);
this.button3.Name = "button3";
this.button3.Size = new System.Drawing.Size(156, 26);
this.button3.TabIndex = 1;
this.button3.Text = "Entscheidungshilfe aufrufen";
this.button3.UseVisualStyleBackColor = true;
this.button3.Click += new System.EventHandler(this.versions_hilfe);
// 
// listBox1
// 
this.listBox1.FormattingEnabled = true;
this.listBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
this.listBox1.Items.AddRange(new object[] {
"personalisiert",
"nicht personalisiert"});
this.listBox1.Location = new System.Drawing.Point(6, 45);
this.listBox1.Name = "listBox1";
this.listBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
this.listBox1.Size = new System.Drawing.Size(157, 30);
this.listBox1.TabIndex = 0;
// 
// listBox2
// 
this.listBox2.FormattingEnabled = true;
this.listBox2.Items.AddRange(new object[] {
"Starte Installation..."});
this.listBox2.Location = new System.Drawing.Point(6, 53);
this.listBox2.Name = "listBox2";
this.listBox2.Size = new System.Drawing.Size(547, 121);
this.listBox2.TabIndex = 1;
// 
// groupBox4
// 
this.groupBox4.Controls.Add(this.button2);
this.groupBox4.Location = new System.Drawing.Point(187, 117);
this.groupBox4.Name = "groupBox4";
this.groupBox4.Size = new System.Drawing.Size(384, 84);
this.groupBox4.TabIndex = 5;
this.groupBox4.TabStop = false;
this.groupBox4.Text = "Einrichtung starten";
// 
// button2
// 
this.button2.Location = new System.Drawing.Point(6, 19);
this.button2.Name = "button2";
this.button2.Size = new System.Drawing.Size(373, 56);
this.button2.TabIndex = 0;
this.button2.Text = "Bildschirmübertragung einrichten\r\n(erfordert eine aktive Internetverbindung)";
this.button2.UseVisualStyleBackColor = true;
this.button2.Click += new System.EventHandler(this.start_Installation);
// 
// groupBox5
// 
this.groupBox5.Controls.Add(this.listBox2);
this.groupBox5.Controls.Add(this.progressBar1);
this.groupBox5.Location = new System.Drawing.Point(12, 12);
this.groupBox5.Name = "groupBox5";
this.groupBox5.Size = new System.Drawing.Size(560, 181);
this.groupBox5.TabIndex = 3;
this.groupBox5.TabStop = false;
this.groupBox5.Text = "Installationsfortschritt";
// 
// progressBar1
// 
this.progressBar1.Location = new System.Drawing.Point(6, 19);
this.progressBar1.Maximum = 400;
this.progressBar1.Name = "progressBar1";
this.progressBar1.RightToLeft = System.Windows.Forms.RightToLeft.No;
this.progressBar1.Size = new System.Drawing.Size(548, 25);
this.progressBar1.Step = 100;
this.progressBar1.TabIndex = 0;
// 
// textBox1
// 
this.textBox1.Enabled = false;
this.textBox1.Location = new System.Drawing.Point(6, 19);
this.textBox1.Name = "textBox1";
this.textBox1.Size = new System.Drawing.Size(467, 20);
this.textBox1.TabIndex = 0;
this.textBox1.Text = "Programme\\Kornblum Software\\Bildschirmübertragung";
// 
// button1
// 
this.button1.Location = new System.Drawing.Point(477, 15);
this.button1.Name = "button1";
this.button1.Size = new System.Drawing.Size(77, 26);
this.button1.TabIndex = 1;
this.button1.Text = "ändern";
this.button1.UseVisualStyleBackColor = true;
this.button1.Click += new System.EventHandler(this.folderBrowserDialog1_Show);
// 
// groupBox1
// 
this.groupBox1.Controls.Add(this.button1);
this.groupBox1.Controls.Add(this.textBox1);
this.groupBox1.Location = new System.Drawing.Point(11, 10);
this.groupBox1.Name = "groupBox1";
this.groupBox1.Size = new System.Drawing.Size(560, 51);
this.groupBox1.TabIndex = 2;
this.groupBox1.TabStop = false;
this.groupBox1.Text = "Speicherpfad";
// 
// backgroundWaiter1
// 
this.backgroundWaiter1.WorkerSupportsCancellation = true;
this.backgroundWaiter1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWaiter1_DoWork);
// 
// Form1
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.BackColor = System.Drawing.Color.White;
this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
this.ClientSize = new System.Drawing.Size(584, 264);
this.Controls.Add(this.groupBox4);
this.Controls.Add(this.groupBox3);
this.Controls.Add(this.groupBox2);
this.Controls.Add(this.groupBox1);
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "Form1";
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "Bildschirmübertragung einrichten";
this.groupBox2.ResumeLayout(false);
this.groupBox2.PerformLayout();
this.groupBox3.ResumeLayout(false);
this.groupBox4.ResumeLayout(false);
this.groupBox5.ResumeLayout(false);
this.groupBox1.ResumeLayout(false);
this.groupBox1.PerformLayout();
this.ResumeLayout(false);
}

#endregion
            /// <summary>
            /// Status text without the percentage suffix; it is combined with the percentage to
            /// rebuild the current list row.
            /// </summary>
            string listboxtext = "";
            /// <summary>
            /// Exact text of the row being updated, used to find that row again with IndexOf before
            /// it is replaced.
            /// </summary>
            string oldlistboxtext = "";
            /// <summary>
            /// Install folder read back from the BUE environment variable; the downloaded files and
            /// the shortcut targets all live under it.
            /// </summary>
            string install = "";
            string userprofile = "";
            /// <summary>
            /// Next value of downloadcounter the worker waits for; it starts at 1 so step2 runs
            /// once the first download has completed.
            /// </summary>
            int downloadcounteraim = 1;
            /// <summary>
            /// One WebClient serves all three downloads in sequence; the handlers attached in
            /// Installation also serve the later downloads.
            /// </summary>
            WebClient client = new WebClient();
            public Form1()
            {
                //
                // Erforderlich für die Windows Form-Designerunterstützung
                //
                InitializeComponent();
                // Preselects the first version so start_Installation finds index 0 by default.
                listBox1.SelectedIndex = 0;
                string programfiles = Environment.GetEnvironmentVariable("PROGRAMFILES");
                // Default install folder under the machine's program files directory; button1 lets
                // the user replace it.
                textBox1.Text = (programfiles + @"\Kornblum Software\Bildschirmübertragung");
            }


            private void folderBrowserDialog1_Show(object sender, System.EventArgs e)
            {
                // Cancelling the dialog keeps the previous path.
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    textBox1.Text = folderBrowserDialog1.SelectedPath;
                }
            }

            private void folderBrowserDialog1_HelpRequest(object sender, EventArgs e)
            {

            }

            /// <summary>
            /// Both CheckedChanged and CheckStateChanged are wired here, so this runs twice per
            /// click, and setting the same values again changes nothing. step4 creates the website
            /// shortcut only inside its start menu branch, so this box is forced off and disabled
            /// while the start menu box is unchecked.
            /// </summary>
            private void startmenu_changed(object sender, EventArgs e)
            {
                if (this.checkBox1.Checked == true)
                {
                    this.checkBox2.Checked = true;
                    this.checkBox2.Enabled = true;
                }
                if (this.checkBox1.Checked == false)
                {
                    this.checkBox2.Checked = false;
                    this.checkBox2.Enabled = false;
                }
            }

            private void versions_hilfe(object sender, EventArgs e)
            {
                // Opens the help form without blocking, so the setup form stays usable.
                Form2 form2 = new Form2();
                form2.Show();
            }

            //Install Button wurde gedrückt

            public void start_Installation(object sender, EventArgs e)
            {
                // Index 0 maps to the first download address in Installation and 1 to the second;
                // any other index, such as -1, keeps the default set below.
                int selectedindex = listBox1.SelectedIndex;
                string selectedlayout = "personalisiert";

                if (selectedindex == 0)
                {
                    selectedlayout = "personalisiert";
                }

                if (selectedindex == 1)
                {
                    // Unlike the list entry this value has no space, and Installation compares
                    // against exactly this string.
                    selectedlayout = "nichtpersonalisiert";
                }


                //startmenu = 1 wenn Startmenü erstellt werden soll
                startmenu = 1;
                if (checkBox1.Checked == true)
                {
                    startmenu = 1;
                }
                if (checkBox1.Checked == false)
                {
                    startmenu = 0;
                }
                //desktop = 1 wenn Desktopverknüpfung erstellt werden soll
                desktop = 1;
                if (checkBox3.Checked == true)
                {
                    desktop = 1;
                }
                if (checkBox3.Checked == false)
                {
                    desktop = 0;
                }
                //website = 1 wenn Website-Verknüpfung erstellt werden soll
                website = 1;
                if (checkBox2.Checked == true)
                {
                    website = 1;
                }
                if (checkBox2.Checked == false)
                {
                    website = 0;
                }

                //Setze Umgebungsvariable BUE auf den Speicherpfad
                EnvironmentPermission environmentPermission = new EnvironmentPermission(EnvironmentPermissionAccess.Write, "BUE");
                // Demand throws a SecurityException when write access to this variable is not
                // granted, which stops the method before any UI change.
                environmentPermission.Demand();
                // then set the environment variable to the proper value    
                Environment.SetEnvironmentVariable("BUE", textBox1.Text);
                // Swaps the option group boxes for the progress group box, which
                // InitializeComponent never added to the form, so the options can't be changed
                // during setup.
                this.Controls.Remove(this.groupBox4);
                this.Controls.Remove(this.groupBox3);
                this.Controls.Remove(this.groupBox2);
                this.Controls.Remove(this.groupBox1);
                this.Controls.Add(this.groupBox5);
                this.groupBox5.ResumeLayout(false);
                this.groupBox5.PerformLayout();
                this.Refresh(); //update window to remove placeholder groupboxes from window
                // Runs on the UI thread and returns as soon as the first download and the worker
                // have started.
                Installation(selectedlayout, startmenu, desktop, website);

            }

            //Startet Backgroundwaiter und Download
            public void Installation(string selectedlayout, int startmenu, int desktop, int website)
            {

                listBox2.Items.Add("Erstelle Verzeichnisse...");
                string temp = Environment.GetEnvironmentVariable("TEMP");
                install = Environment.GetEnvironmentVariable("BUE");
                userprofile = Environment.GetEnvironmentVariable("USERPROFILE");
                allusersprofile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                Directory.CreateDirectory(temp + @"\Kornblum Software\Bildschirmübertragung");
                // CreateDirectory also creates missing parent folders and does nothing if the
                // folder already exists.
                Directory.CreateDirectory(install);
                // First of four steps of 100 on a bar whose maximum is 400. The bar reads 100
                // after the folders are created, the application download fills 100 to 200, the
                // two icon downloads share the next 100, and step4 adds the last step.
                progressBar1.PerformStep();
                listboxtext = "Downloade Anwendung";
                oldlistboxtext = ("Downloade Anwendung...");
                listBox2.Items.Add(oldlistboxtext);
                // Base for the application download: with the bar at 100, a 40 % report shows as
                // 140.
                p1value = progressBar1.Value;
                this.Refresh();
                //Download application
                client.Headers.Add("user-agent", "Bildschirmübertragung WebInstaller Version 1.3");
                //Attach a DownloadProgressChanged event handler
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgress_Changed);
                // These handlers are attached once here; they also report and count the two icon
                // downloads that step2 and step3 start later.
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadProgress_Completed);

                //Define the download location
                //für personalisierte Version
                System.Uri download_link_app = new System.Uri(@"http://www.kornblum-web.example/computer/bildschirmuebertragung-Dateien/bildschirmuebertragung.exe");
                // Any other value keeps the default URI set above.
                if (selectedlayout == "personalisiert")
                {
                    download_link_app = new System.Uri(@"http://www.kornblum-web.example/computer/bildschirmuebertragung-Dateien/bildschirmuebertragung.exe");
                }

                if (selectedlayout == "nichtpersonalisiert")
                {
                    download_link_app = new System.Uri(@"http://www.teamviewer.com/download/TeamViewerQS_de.exe");
                }

                // Both choices are saved under the same file name, and the shortcuts in step4
                // point to that file.
                string filename_app = (install + @"\Bildschirmübertragung.exe");

                //Call the waiter
                this.backgroundWaiter1.RunWorkerAsync();
                // The worker starts first, so it is already polling when this download's
                // completion raises downloadcounter to 1.
                this.client.DownloadFileAsync(download_link_app, filename_app); // Start downloading

            }

            //Show download-progress
            private void DownloadProgress_Changed(object sender, DownloadProgressChangedEventArgs e)
            {
                // Phase 0 maps the application download directly onto 100 bar units. Example: 40 %
                // sets the bar to p1value + 40 and the row to "Downloade Anwendung (40%)...".
                if (downloadcounter == 0)
                {
                    var percent = e.ProgressPercentage;

                    this.Invoke(
                      (System.Action)(() =>
                      { progressBar1.Value = p1value + percent; }
                      ));

                    // Finds the row by its previous text, then stores the new text so the next
                    // event can find it again. If two rows had the same text, the first one would
                    // be replaced.
                    int listboxnumber = listBox2.Items.IndexOf(oldlistboxtext);
                    oldlistboxtext = (listboxtext + " (" + percent + "%)...");
                    this.Invoke(
                      (System.Action)(() =>
                      { listBox2.Items[listboxnumber] = oldlistboxtext; }
                      ));
                }
                if (downloadcounter == 1)
                {
                    // Phase 1 puts the first icon in the lower half of the range: 60 % becomes 30,
                    // and the bar shows p1value + 30.
                    var percent = e.ProgressPercentage / 2;


                    this.Invoke(
                      (System.Action)(() =>
                      { progressBar1.Value = p1value + percent; }
                      ));

                    int listboxnumber = listBox2.Items.IndexOf(oldlistboxtext);
                    oldlistboxtext = (listboxtext + " (" + percent + "%)...");
                    this.Invoke(
                      (System.Action)(() =>
                      { listBox2.Items[listboxnumber] = oldlistboxtext; }
                      ));
                }
                if (downloadcounter == 2)
                {
                    // Phase 2 continues in the upper half: 60 % becomes 30 + 50 = 80. Both icons
                    // together therefore span 100 units from the p1value set in step2.
                    var percent = e.ProgressPercentage / 2;
                    percent = percent + 50;


                    this.Invoke(
                      (System.Action)(() =>
                      { progressBar1.Value = p1value + percent; }
                      ));

                    int listboxnumber = listBox2.Items.IndexOf(oldlistboxtext);
                    oldlistboxtext = (listboxtext + " (" + percent + "%)...");
                    this.Invoke(
                      (System.Action)(() =>
                      { listBox2.Items[listboxnumber] = oldlistboxtext; }
                      ));
                }
            }


            private void DownloadProgress_Completed(object sender, AsyncCompletedEventArgs e)
            {
                // A failed download stops the worker's loop, shows the error message and ends the
                // program. The counter is not raised, so no later step runs.
                if (e.Error != null)
                {
                    backgroundWaiter1.CancelAsync();
                    MessageBox.Show("Die Einrichtung der Bildschirmübertragung ist fehlgeschlagen:\r\n" + e.Error.Message, "Einrichtung fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }
                // Each successful completion moves to the next phase: 1 after the application,
                // then 2 and 3 after the two icons. The worker turns these values into step2,
                // step3 and step4.
                downloadcounter = downloadcounter + 1;
            }

            //waiter. For a smoother download and to make the form refresh a backgroundworker was needed.
            private void backgroundWaiter1_DoWork(object sender, DoWorkEventArgs e)
            {

                // Polls downloadcounter continuously until cancelled. When it reaches the awaited
                // value, the matching step runs once and the target moves on by one. After step4
                // the method returns and the worker finishes.
                for (; !backgroundWaiter1.CancellationPending; )
                {
                    if (downloadcounter == downloadcounteraim)
                    {
                        if (downloadcounter == 1)
                        {
                            step2();
                            downloadcounteraim = downloadcounteraim + 1;
                        }
                        if (downloadcounter == 2)
                        {
                            step3();
                            downloadcounteraim = downloadcounteraim + 1;
                        }
                        if (downloadcounter == 3)
                        {
                            step4();
                            downloadcounteraim = downloadcounteraim + 1;
                            // Returning ends only the worker; step4 closes the program through
                            // Application.Exit.
                            return;
                        }

                    }
                }
            }

            private void step2()
            {
                // step2 runs on the worker thread, so every control update in it goes through
                // Invoke.
                if (downloadcounter == 1)
                {
                    listboxtext = "Downloade Grafiken";
                    oldlistboxtext = ("Downloade Grafiken...");
                    this.Invoke((Action)(() => listBox2.Items.Add(oldlistboxtext)));

                    // New base for the two icon downloads, taken after the application download
                    // has filled the bar to 200.
                    p1value = progressBar1.Value;

                    this.Invoke((Action)(() => this.Refresh()));
                    //Download Grafics
                    client.Headers.Add("user-agent", "Bildschirmübertragung WebInstaller Version 1.3");

                    System.Uri download_icon = new System.Uri(@"http://www.kornblum-web.example/computer/bildschirmuebertragung-Dateien/favicon.ico");
                    string filename_icon = (install + @"\icon.ico");
                    // The next download is started on the UI thread through Invoke; its completion
                    // raises downloadcounter to 2.
                    this.Invoke((Action)(() => this.client.DownloadFileAsync(download_icon, filename_icon)));
                }
            }

            private void step3()
            {
                if (downloadcounter == 2)
                {
                    client.Headers.Add("user-agent", "Bildschirmübertragung WebInstaller Version 1.3");

                    System.Uri download_icon2 = new System.Uri(@"http://www.kornblum-web.example/favicon.ico");
                    string filename_icon2 = (install + @"\kornblum-web.ico");
                    // This download's completion raises downloadcounter to 3, which makes the
                    // worker call step4.
                    this.Invoke((Action)(() => this.client.DownloadFileAsync(download_icon2, filename_icon2)));
                }
            }


            private void step4()
            {

                if (downloadcounter == 3)
                {
                    this.Invoke((Action)(() => listBox2.Items.Add("Erstelle Verknüpfungen...")));
                    this.Invoke((Action)(() => this.Refresh()));
                    //Create shortcuts
                    string desktopVklink = "";
                    string startmenuVklink = "";
                    string websitelink = "";
                    // Shortcuts are written through the Windows Script Host COM object.
                    WshShell shell = new WshShellClass();
                    System.OperatingSystem osInfo = System.Environment.OSVersion;
                    // Major version 6 and up use the start menu under
                    // ALLUSERSPROFILE\Microsoft\Windows and a desktop link in the user's profile.
                    // Version 5 and below use the German-named all-users folders
                    // Startmenü\Programme and Desktop.
                    if (osInfo.Version.Major >= 6)
                    {
                        desktopVklink = (userprofile + @"\Desktop\Bildschirmübertragung.lnk");
                        if (startmenu == 1)
                        {
                            System.IO.Directory.CreateDirectory(allusersprofile + @"\Microsoft\Windows\Start Menu\Programs\Bildschirmübertragung"); //Creates directory in startmenu
                        }
                        // The paths are set even when startmenu is 0, but only the start menu
                        // branch below uses them.
                        startmenuVklink = (allusersprofile + @"\Microsoft\Windows\Start Menu\Programs\Bildschirmübertragung\Bildschirmübertragung.lnk"); //Shortcut in startmenu to directory
                        websitelink = (allusersprofile + @"\Microsoft\Windows\Start Menu\Programs\Bildschirmübertragung\kornblum-web.example.lnk");
                    }
                    else if (osInfo.Version.Major <= 5)
                    {
                        desktopVklink = (allusersprofile + @"\Desktop\Bildschirmübertragung.lnk");
                        if (startmenu == 1)
                        {
                            System.IO.Directory.CreateDirectory(allusersprofile + @"\Startmenü\Programme\Bildschirmübertragung"); //Creates directory in startmenu
                        }
                        startmenuVklink = (allusersprofile + @"\Startmenü\Programme\Bildschirmübertragung\Bildschirmübertragung.lnk"); //Shortcut in startmenu to directory
                        websitelink = (allusersprofile + @"\Startmenü\Programme\Bildschirmübertragung\kornblum-web.example.lnk");
                    }




                    //shortcut for startmenu
                    if (startmenu == 1)
                    {
                        // Points at the application file saved by Installation and at the icon
                        // saved by step2.
                        IWshRuntimeLibrary.IWshShortcut shortcutSM = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(startmenuVklink);
                        shortcutSM.TargetPath = (install + @"\Bildschirmübertragung.exe");
                        shortcutSM.Description = "Bildschirmübertragung starten";
                        shortcutSM.IconLocation = install + @"\icon.ico";
                        shortcutSM.WorkingDirectory = install;
                        shortcutSM.Save();
                        //Verknüpfung zur Website

                        if (website == 1)
                        {
                            IWshRuntimeLibrary.IWshShortcut shortcutSM1 = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(websitelink);
                            shortcutSM1.TargetPath = "http://www.kornblum-web.example/";
                            shortcutSM1.Description = "kornblum-web.example öffnen";
                            shortcutSM1.IconLocation = install + @"\kornblum-web.ico";
                            shortcutSM1.Save();
                        }
                    }

                    //shortcut for desktop
                    if (desktop == 1)
                    {
                        IWshRuntimeLibrary.IWshShortcut shortcutDT = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(desktopVklink);
                        shortcutDT.TargetPath = (install + @"\Bildschirmübertragung.exe");
                        shortcutDT.Description = "Bildschirmübertragung starten";
                        shortcutDT.IconLocation = install + @"\icon.ico";
                        shortcutDT.WorkingDirectory = install;
                        shortcutDT.Save();
                    }
                    // The final 100-unit step brings the bar to its maximum of 400.
                    this.Invoke((Action)(() => progressBar1.PerformStep()));
                    this.Invoke((Action)(() => listBox2.Items.Add("Die Einrichtung der Bildschirmübertragung war erfolgreich.")));
                    this.Invoke((Action)(() => this.Refresh()));
                    // Invoke blocks the worker until the message box is closed, so the exit below
                    // follows the user's confirmation.
                    this.Invoke((Action)(() => MessageBox.Show("Die Einrichtung der Bildschirmübertragung war erfolgreich.", "Einrichtung erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information)));
                    this.Invoke((Action)(() => Application.Exit()));
                }

            }
            }




}
