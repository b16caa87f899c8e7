using System;
using System.Drawing;
using System.Windows.Forms;

namespace Halos
{
    /// <summary>
    /// Small notice shown at the top right corner of the screen, without taking the focus, that
    /// closes itself after timeout seconds. Offset moves it left (Width) and down (Height) from
    /// that corner.
    /// </summary>
    public class NotifyForm : Form
    {
        private PictureBox pbIcon;
        private Label lblCaption;
        private Label lblText;
        private Timer closeTimer;

        public NotifyForm(string text, string caption, ToolTipIcon icon, int timeout)
        {
            InitializeComponent();
            lblCaption.Text = caption;
            lblText.Text = text;
            pbIcon.Image = (icon == ToolTipIcon.Error ? SystemIcons.Error : icon == ToolTipIcon.Warning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
            pbIcon.Visible = icon != ToolTipIcon.None;
            closeTimer.Interval = Math.Max(1, timeout) * 1000;
        }

        public Size Offset { get; set; } = new Size(10, 10);

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - Offset.Width, area.Top + Offset.Height);
            closeTimer.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            closeTimer.Stop();
            Close();
        }

        private void NotifyForm_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.closeTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new System.Drawing.Point(10, 10);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(32, 32);
            this.pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbIcon.Click += new System.EventHandler(this.NotifyForm_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblCaption.Location = new System.Drawing.Point(52, 10);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(258, 18);
            this.lblCaption.Click += new System.EventHandler(this.NotifyForm_Click);
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(52, 32);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(258, 48);
            this.lblText.Click += new System.EventHandler(this.NotifyForm_Click);
            // 
            // closeTimer
            // 
            this.closeTimer.Tick += new System.EventHandler(this.closeTimer_Tick);
            // 
            // NotifyForm
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(320, 90);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NotifyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.Click += new System.EventHandler(this.NotifyForm_Click);
            this.ResumeLayout(false);
        }
    }
}
