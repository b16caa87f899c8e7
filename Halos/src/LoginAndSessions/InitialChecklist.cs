using System.Windows.Forms;

namespace Halos
{
    /// <summary>
    /// Things to see to before the first measurements, shown at start until the user ticks the box
    /// that hides it.
    /// </summary>
    public partial class InitialChecklist : Form
    {
        /// <summary>
        /// True when the user asked not to see the checklist again (the caller then stores that).
        /// </summary>
        public bool ShowAgain
        {
            get { return chkDoNotShowAgain.Checked; }
        }

        public InitialChecklist()
        {
            InitializeComponent();
            Text = Application.ProductName;
            lblTitle.Text = Properties.Resources.BeforeTheFirstMeasurements;
            lblChecklist.Text = Properties.Resources.InitialChecklistSteps;
            chkDoNotShowAgain.Text = Properties.Resources.DoNotShowThisChecklistAgain;
            btnOK.Text = Properties.Resources.OK;
        }
    }
}
