using System.Windows.Forms;

namespace Halos
{
    public partial class ActivationKeyForm : Form
    {
        /// <summary>
        /// Write-only; every assignment also resets the label from resources.
        /// </summary>
        public string SystemSignatureText { set { labelSystemSignature.Text = Properties.Resources.ThisSystemSignatureIs + ":"; txtSystemSignature.Text = value; } }
        public string ActivationKeyText { get { return textBoxActivationKey.Text; } set { textBoxActivationKey.Text = value; } }

        

        public ActivationKeyForm()
        {

            InitializeComponent();

            // The resource is a format string whose {0} receives the product name.
            labelActivationKey.Text = string.Format(Properties.Resources.EnterActivationKey, Application.ProductName);

        }
    }
}
