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
    public class ctrlHalosVerification : ctrlBase
    {
        private Label lblTitle;
        private Label lblRecipe;
        private ComboBox cmbRecipe;
        private Label lblPlateId;
        private TextBox txtPlateId;
        private Button btnCaptureAndProcess;
        private TextBox txtDiameters;
        private Button btnSave;
        private Button btnDiscard;
        private Button btnClose;

        public ctrlHalosVerification(HalosContext context)
        {
            this.context = context;
            InitializeComponent();
            lblTitle.Text = Resources.Verification;
            lblRecipe.Text = Resources.Recipe;
            lblPlateId.Text = Resources.PlateId;
            btnCaptureAndProcess.Text = Resources.CaptureAndProcess;
            btnSave.Text = Resources.SaveResults;
            btnDiscard.Text = Resources.DiscardResults;
            btnClose.Text = Resources.CloseCurrentPanel;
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
            txtDiameters.Text = results == null ? string.Empty : string.Join(System.Environment.NewLine,
                results.Diameters.Select((d, i) => (i + 1).ToString(CultureInfo.CurrentCulture) + ": " + d.ToString("0.00", CultureInfo.CurrentCulture)));
            btnSave.Enabled = results != null;
            btnDiscard.Enabled = results != null;
        }

        private void btnCaptureAndProcess_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Recipe recipe = cmbRecipe.SelectedItem as Recipe;
            if (recipe == null)
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Context.CurrentRecipe = recipe;
                Context.PlateId = txtPlateId.Text;
                Context.Capture();
                if (Context.CapturedImage != null)
                {
                    Context.RunProcess(Context.CapturedImage, recipe);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            ShowResults();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            long id = Context.ResultsWritter.WriteProcessResultsToStorage(Context.Results, Context.CurrentRecipe, Context.ResultsStorage, Context);
            if (id < 0)
            {
                MessageBox.Show(this, Resources.ResultsCouldNotBeSaved, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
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

        private void btnClose_Click(object sender, EventArgs e)
        {
            Closing();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblRecipe = new System.Windows.Forms.Label();
            this.cmbRecipe = new System.Windows.Forms.ComboBox();
            this.lblPlateId = new System.Windows.Forms.Label();
            this.txtPlateId = new System.Windows.Forms.TextBox();
            this.btnCaptureAndProcess = new System.Windows.Forms.Button();
            this.txtDiameters = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDiscard = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 10);
            this.lblTitle.Name = "lblTitle";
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
            // 
            // txtDiameters
            // 
            this.txtDiameters.Location = new System.Drawing.Point(12, 198);
            this.txtDiameters.Multiline = true;
            this.txtDiameters.Name = "txtDiameters";
            this.txtDiameters.ReadOnly = true;
            this.txtDiameters.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDiameters.Size = new System.Drawing.Size(340, 150);
            this.txtDiameters.TabStop = false;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(12, 358);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(165, 32);
            this.btnSave.TabIndex = 3;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDiscard
            // 
            this.btnDiscard.Location = new System.Drawing.Point(187, 358);
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.Size = new System.Drawing.Size(165, 32);
            this.btnDiscard.TabIndex = 4;
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(12, 400);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(340, 32);
            this.btnClose.TabIndex = 5;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ctrlHalosVerification
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblRecipe);
            this.Controls.Add(this.cmbRecipe);
            this.Controls.Add(this.lblPlateId);
            this.Controls.Add(this.txtPlateId);
            this.Controls.Add(this.btnCaptureAndProcess);
            this.Controls.Add(this.txtDiameters);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDiscard);
            this.Controls.Add(this.btnClose);
            this.Name = "ctrlHalosVerification";
            this.Size = new System.Drawing.Size(370, 450);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
