using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls
{
    /// <summary>
    /// Verification of the camera in use: a reference plate is captured and measured with the
    /// chosen recipe (the one named "Verification" when there is one), and saving stores the
    /// result and records it as this camera's last verification.
    /// </summary>
    public class ctrlHalosVerification : ctrlCheckBase
    {
        private Label lblRecipe;
        private ComboBox cmbRecipe;
        private Label lblPlateId;
        private TextBox txtPlateId;
        private Button btnCaptureAndProcess;

        public ctrlHalosVerification(HalosContext context)
            : base(198, 358, 3)
        {
            this.context = context;
            InitializeComponent();
            lblTitle.Text = Resources.Verification;
            lblRecipe.Text = Resources.Recipe;
            lblPlateId.Text = Resources.PlateId;
            btnCaptureAndProcess.Text = Resources.CaptureAndProcess;
            btnSave.Text = Resources.SaveResults;
            btnDiscard.Text = Resources.DiscardResults;
        }

        public override void SetBindings()
        {
            Context.State = HalosContext.ProcessState.Run;
            Context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
            Context.ClearResults();
            Context.CapturedImage = null;
            cmbRecipe.DisplayMember = "Name";
            cmbRecipe.DataSource = Context.ExistingRecipes.ToList();
            cmbRecipe.SelectedItem = Context.ExistingRecipes.FirstOrDefault(r => r.Name == "Verification") ?? Context.CurrentRecipe;
            ShowResults();
        }

        public override void ClearBindings()
        {
            cmbRecipe.DataSource = null;
        }

        private void ShowResults()
        {
            ProcessResults results = Context.Results;
            ShowValues(results == null ? null : string.Join(System.Environment.NewLine,
                results.Diameters.Select((d, i) => (i + 1).ToString(CultureInfo.CurrentCulture) + ": " + d.ToString("0.00", CultureInfo.CurrentCulture))));
        }

        private void btnCaptureAndProcess_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Recipe recipe = cmbRecipe.SelectedItem as Recipe;
            if (recipe == null)
            {
                return;
            }
            RunWaiting(() =>
            {
                Context.CurrentRecipe = recipe;
                Context.PlateId = txtPlateId.Text;
                Context.Capture();
                if (Context.CapturedImage != null)
                {
                    Context.RunProcess(Context.CapturedImage, recipe);
                }
            });
            ShowResults();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            long id = Context.ResultsWritter.WriteProcessResultsToStorage(Context.Results, Context.CurrentRecipe, Context.ResultsStorage, Context);
            if (!Stored(id))
            {
                return;
            }
            new ImageProcessWritter_SQLite().WriteImagesToStorage(Context.Results, Context.ImagesStorage, Context);
            Context.ResultsWritter.WriteLastVerificationToStorage(id, Context.CameraSerialNumber, Context.ResultsStorage);
            Context.GetLastVerification();
            Context.RefreshDataToShow();
            Closing();
        }

        private void btnDiscard_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Context.ClearResults();
            Context.CapturedImage = null;
            Context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
            ShowResults();
        }

        private void InitializeComponent()
        {
            this.lblRecipe = new System.Windows.Forms.Label();
            this.cmbRecipe = new System.Windows.Forms.ComboBox();
            this.lblPlateId = new System.Windows.Forms.Label();
            this.txtPlateId = new System.Windows.Forms.TextBox();
            this.btnCaptureAndProcess = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblRecipe
            // 
            this.lblRecipe.AutoSize = true;
            this.lblRecipe.Location = new System.Drawing.Point(12, 44);
            this.lblRecipe.Name = "lblRecipe";
            // 
            // cmbRecipe
            // 
            this.cmbRecipe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRecipe.Location = new System.Drawing.Point(12, 64);
            this.cmbRecipe.Name = "cmbRecipe";
            this.cmbRecipe.Size = new System.Drawing.Size(340, 21);
            this.cmbRecipe.TabIndex = 0;
            // 
            // lblPlateId
            // 
            this.lblPlateId.AutoSize = true;
            this.lblPlateId.Location = new System.Drawing.Point(12, 96);
            this.lblPlateId.Name = "lblPlateId";
            // 
            // txtPlateId
            // 
            this.txtPlateId.Location = new System.Drawing.Point(12, 116);
            this.txtPlateId.Name = "txtPlateId";
            this.txtPlateId.Size = new System.Drawing.Size(340, 20);
            this.txtPlateId.TabIndex = 1;
            // 
            // btnCaptureAndProcess
            // 
            this.btnCaptureAndProcess.Location = new System.Drawing.Point(12, 148);
            this.btnCaptureAndProcess.Name = "btnCaptureAndProcess";
            this.btnCaptureAndProcess.Size = new System.Drawing.Size(340, 40);
            this.btnCaptureAndProcess.TabIndex = 2;
            this.btnCaptureAndProcess.Click += new System.EventHandler(this.btnCaptureAndProcess_Click);
            this.txtValues.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // ctrlHalosVerification
            // 
            this.Controls.Add(this.lblRecipe);
            this.Controls.Add(this.cmbRecipe);
            this.Controls.Add(this.lblPlateId);
            this.Controls.Add(this.txtPlateId);
            this.Controls.Add(this.btnCaptureAndProcess);
            this.Name = "ctrlHalosVerification";
            this.Size = new System.Drawing.Size(370, 450);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
