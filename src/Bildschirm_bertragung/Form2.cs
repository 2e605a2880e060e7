using System;
using System.Windows.Forms;

namespace Bildschirmübertragung {
public class Form2 : System.Windows.Forms.Form {

/// <summary>
/// Erforderliche Designervariable.
/// </summary>
private System.ComponentModel.IContainer components = null;
private Label label1;

/// <summary>
/// Die verwendeten Ressourcen bereinigen.
/// </summary>
/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
protected override void Dispose(bool disposing)
{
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
this.label1 = new System.Windows.Forms.Label();
this.SuspendLayout();
// 
// label1
// 
this.label1.Location = new System.Drawing.Point(12, 9);
this.label1.Name = "label1";
this.label1.Size = new System.Drawing.Size(360, 110);
this.label1.TabIndex = 0;
this.label1.Text = "\"personalisiert\": richtet die von Kornblum Software angepasste Version der Bildschirmübertragung ein. " +
"Sie wird von kornblum-web.example heruntergeladen.\r\n\r\n" +
"\"nicht personalisiert\": richtet das unveränderte Standardmodul ein. " +
"Es wird von der Downloadseite seines Herstellers heruntergeladen.";
// 
// Form2
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.BackColor = System.Drawing.Color.White;
this.ClientSize = new System.Drawing.Size(384, 128);
this.Controls.Add(this.label1);
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "Form2";
this.Text = "Entscheidungshilfe";
this.ResumeLayout(false);
}

#endregion

            public Form2()
            {
                //
                // Erforderlich für die Windows Form-Designerunterstützung
                //
                InitializeComponent();
            }
}
}
