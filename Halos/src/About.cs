using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Halos
{
    public partial class About : Form
    {
        public string DeviceSerialNumber { get; set; }
        public string CameraSerialNumber { get; set; }

        public About()
        {
            InitializeComponent();

            // The designer hides the control box, so clicking any label, the group box or the
            // form, or releasing any key, is how the dialog closes.
            lblProductName.Click += new EventHandler(btnCancel_Click);
            lblProductVersion.Click += new EventHandler(btnCancel_Click);
            lblCopyright.Click += new EventHandler(btnCancel_Click);
            gbDeviceInfo.Click += new EventHandler(btnCancel_Click);
            lblCameraSN.Click += new EventHandler(btnCancel_Click);
            txtCameraSN.Click += new EventHandler(btnCancel_Click);
            lblDeviceSN.Click += new EventHandler(btnCancel_Click);
            txtDeviceSN.Click += new EventHandler(btnCancel_Click);
            lblCopyrightWarning.Click += new EventHandler(btnCancel_Click);
            lblViewManuals.LinkClicked += new LinkLabelLinkClickedEventHandler(lblViewManuals_LinkClicked);
            this.Click += new EventHandler(btnCancel_Click);
            // KeyEventArgs derives from EventArgs, so the click handler also accepts key events.
            this.KeyUp += new KeyEventHandler(btnCancel_Click);

            // These overwrite the designer texts with resource strings and the running product
            // name and version.
            this.Text = Properties.Resources.About + " " + Application.ProductName;
            lblProductName.Text = "JALMENO " + Application.ProductName;
            lblProductVersion.Text = "v" + Application.ProductVersion;
            lblCopyright.Text = Properties.Resources.Copyright;
            gbDeviceInfo.Text = Properties.Resources.DeviceInfo;
            lblCameraSN.Text = Properties.Resources.CameraSN + ":";
            lblDeviceSN.Text = Properties.Resources.DeviceSN + ":";
            lblCopyrightWarning.Text = Properties.Resources.CopyrightWarning;
            lblViewManuals.Text = Properties.Resources.ViewManuals;

            // This form raises no change events, so set both serial numbers before the dialog is
            // shown.
            txtCameraSN.DataBindings.Add("Text", this, "CameraSerialNumber", false, DataSourceUpdateMode.OnPropertyChanged);
            txtDeviceSN.DataBindings.Add("Text", this, "DeviceSerialNumber", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void lblViewManuals_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shell execution lets the configured documents address open in its default handler.
            Process.Start(new ProcessStartInfo
            {

                FileName = global::Halos.Properties.Settings.Default.DocumentsURL,
                UseShellExecute = true
            });

            lblViewManuals.LinkVisited = true;
            Close();
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void About_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
