using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;
using Halos.UserControls.ModelViews;

namespace Halos.UserControls
{
    /// <summary>
    /// Calibrates the image source against the calibration target: the proposal is shown over the
    /// captured target with its reference circles and its values listed, and Save stores it under
    /// the camera's serial as the current calibration.
    /// </summary>
    public class ctrlCalibration : ctrlBase
    {
        private Calibration_MV _modelView;
        private Label lblTitle;
        private Button btnCalibrate;
        private TextBox txtValues;
        private Label lblComment;
        private TextBox txtComment;
        private Button btnSave;
        private Button btnDiscard;
        private Button btnClose;

        public ctrlCalibration()
        {
            InitializeComponent();
            lblTitle.Text = Resources.Calibration;
            btnCalibrate.Text = Resources.Calibration;
            lblComment.Text = Resources.Comment;
            btnSave.Text = Resources.Save;
            btnDiscard.Text = Resources.Discard;
            btnClose.Text = Resources.CloseCurrentPanel;
        }

        public override void SetBindings()
        {
            _modelView = new Calibration_MV(Context);
            Context.State = HalosContext.ProcessState.Calibration;
            Context.ProposedCalibration = Context.CurrentCalibration ?? new Calibration();
            Context.CurrentPresentationMode = HalosContext.PresentationMode.calibration;
            Context.CapturedImage = null;
            ShowProposal(false);
        }

        public override void ClearBindings()
        {
            Context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
            Context.CapturedImage = null;
        }

        private void ShowProposal(bool proposed)
        {
            Calibration c = _modelView.Context.ProposedCalibration;
            txtValues.Text = !proposed ? string.Empty : string.Join(System.Environment.NewLine,
                Line(Resources.ht_OffsetX, c.MmOffsetX), Line(Resources.ht_OffsetY, c.MmOffsetY), Line(Resources.ht_OffsetZ, c.MmOffsetZ),
                Line(Resources.ht_TIntensity, c.TIntensity), Line(Resources.ht_TRedLevel, c.TRedLevel), Line(Resources.ht_TBlueLevel, c.TBlueLevel),
                Line(Resources.ht_RIntensity, c.RIntensity), Line(Resources.ht_RRedLevel, c.RRedLevel), Line(Resources.ht_RBlueLevel, c.RBlueLevel));
            btnSave.Enabled = proposed;
            btnDiscard.Enabled = proposed;
        }

        private static string Line(string name, double value)
        {
            return name + ": " + value.ToString("0.00", CultureInfo.CurrentCulture);
        }

        private void btnCalibrate_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Calibration calibration = Context.ImageAcquisition.Calibrate(Context);
                if (calibration != null)
                {
                    Context.ProposedCalibration = calibration;
                    Context.FillWithPicture();
                }
                ShowProposal(calibration != null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Context.ProposedCalibration.Comments = txtComment.Text;
            if (new CalibrationWritter_SQLite().WriteCalibrationToStorage(Context.ProposedCalibration, Context.SettingsStorage, Context) < 0)
            {
                MessageBox.Show(this, Resources.ResultsCouldNotBeSaved, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Context.GetLastCalibration();
            Context.CalIsNeeded = false;
            Closing();
        }

        private void btnDiscard_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Context.ProposedCalibration = Context.CurrentCalibration ?? new Calibration();
            Context.CapturedImage = null;
            ShowProposal(false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Closing();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnCalibrate = new System.Windows.Forms.Button();
            this.txtValues = new System.Windows.Forms.TextBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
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
            // btnCalibrate
            // 
            this.btnCalibrate.Location = new System.Drawing.Point(12, 44);
            this.btnCalibrate.Name = "btnCalibrate";
            this.btnCalibrate.Size = new System.Drawing.Size(340, 40);
            this.btnCalibrate.TabIndex = 0;
            this.btnCalibrate.Click += new System.EventHandler(this.btnCalibrate_Click);
            // 
            // txtValues
            // 
            this.txtValues.Location = new System.Drawing.Point(12, 94);
            this.txtValues.Multiline = true;
            this.txtValues.Name = "txtValues";
            this.txtValues.ReadOnly = true;
            this.txtValues.Size = new System.Drawing.Size(340, 150);
            this.txtValues.TabStop = false;
            // 
            // lblComment
            // 
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(12, 254);
            this.lblComment.Name = "lblComment";
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(12, 274);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(340, 20);
            this.txtComment.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(12, 306);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(165, 32);
            this.btnSave.TabIndex = 2;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDiscard
            // 
            this.btnDiscard.Location = new System.Drawing.Point(187, 306);
            this.btnDiscard.Name = "btnDiscard";
            this.btnDiscard.Size = new System.Drawing.Size(165, 32);
            this.btnDiscard.TabIndex = 3;
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(12, 348);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(340, 32);
            this.btnClose.TabIndex = 4;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ctrlCalibration
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnCalibrate);
            this.Controls.Add(this.txtValues);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDiscard);
            this.Controls.Add(this.btnClose);
            this.Name = "ctrlCalibration";
            this.Size = new System.Drawing.Size(370, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
