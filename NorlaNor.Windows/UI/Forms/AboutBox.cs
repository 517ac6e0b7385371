/*
 * Builds a fixed-size dialog that shows the product name and the version reported by
 * ApplicationVersionHelper. Its OK button closes it with DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorlaNor.Windows.App.Helpers;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Shows the name and the version of the application.
    /// </summary>
    public class AboutBox : Form
    {
        private IContainer components;
        private Label lblProductName;
        private Label lblVersion;
        private Button btnOk;

        public AboutBox()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because lblVersion is null until that
            // method creates it, and the designer gives the label no text of its own.
            lblVersion.Text = "Version " + new ApplicationVersionHelper().GetAppVersion();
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
            lblProductName = new Label();
            lblVersion = new Label();
            btnOk = new Button();
            SuspendLayout();
            // 
            // lblProductName
            // 
            lblProductName.AutoSize = true;
            lblProductName.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblProductName.Location = new Point(20, 20);
            lblProductName.Name = "lblProductName";
            lblProductName.Text = "NorlaNor for Windows";
            // 
            // lblVersion
            // 
            lblVersion.AutoSize = true;
            lblVersion.Location = new Point(22, 60);
            lblVersion.Name = "lblVersion";
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(220, 100);
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            // 
            // AboutBox
            // 
            AcceptButton = btnOk;
            ClientSize = new Size(310, 140);
            Controls.Add(lblProductName);
            Controls.Add(lblVersion);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Resources.clipping_text;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About NorlaNor";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
