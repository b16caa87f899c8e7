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
    public class ctrlCalibration : ctrlCheckBase
    {
        private Calibration_MV _modelView;
        private Button btnCalibrate;
        private Label lblComment;
        private TextBox txtComment;

        public ctrlCalibration()
            : base(94, 306, 2)
        {
            InitializeComponent();
            lblTitle.Text = Resources.Calibration;
            btnCalibrate.Text = Resources.Calibration;
            lblComment.Text = Resources.Comment;
            btnSave.Text = Resources.Save;
            btnDiscard.Text = Resources.Discard;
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
            ShowValues(!proposed ? null : string.Join(System.Environment.NewLine,
                Line(Resources.ht_OffsetX, c.MmOffsetX), Line(Resources.ht_OffsetY, c.MmOffsetY), Line(Resources.ht_OffsetZ, c.MmOffsetZ),
                Line(Resources.ht_TIntensity, c.TIntensity), Line(Resources.ht_TRedLevel, c.TRedLevel), Line(Resources.ht_TBlueLevel, c.TBlueLevel),
                Line(Resources.ht_RIntensity, c.RIntensity), Line(Resources.ht_RRedLevel, c.RRedLevel), Line(Resources.ht_RBlueLevel, c.RBlueLevel)));
        }

        private static string Line(string name, double value)
        {
            return name + ": " + value.ToString("0.00", CultureInfo.CurrentCulture);
        }

        private void btnCalibrate_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            RunWaiting(() =>
            {
                Calibration calibration = Context.ImageAcquisition.Calibrate(Context);
                if (calibration != null)
                {
                    Context.ProposedCalibration = calibration;
                    Context.FillWithPicture();
                }
                ShowProposal(calibration != null);
            });
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Context.ProposedCalibration.Comments = txtComment.Text;
            if (!Stored(new CalibrationWritter_SQLite().WriteCalibrationToStorage(Context.ProposedCalibration, Context.SettingsStorage, Context)))
            {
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

        private void InitializeComponent()
        {
            this.btnCalibrate = new System.Windows.Forms.Button();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCalibrate
            // 
            this.btnCalibrate.Location = new System.Drawing.Point(12, 44);
            this.btnCalibrate.Name = "btnCalibrate";
            this.btnCalibrate.Size = new System.Drawing.Size(340, 40);
            this.btnCalibrate.TabIndex = 0;
            this.btnCalibrate.Click += new System.EventHandler(this.btnCalibrate_Click);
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
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // ctrlCalibration
            // 
            this.Controls.Add(this.btnCalibrate);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Name = "ctrlCalibration";
            this.Size = new System.Drawing.Size(370, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Frame shared by the calibration and verification panels: a bold title, a read-only box
    /// listing what was found, Save and Discard (enabled only while something is listed) side by
    /// side at buttonsTop, and Close under them; the three buttons take the tab stops from firstTab.
    /// </summary>
    public class ctrlCheckBase : ctrlBase
    {
        protected readonly Label lblTitle = new Label();
        protected readonly TextBox txtValues = new TextBox();
        protected readonly Button btnSave = new Button();
        protected readonly Button btnDiscard = new Button();

        protected ctrlCheckBase(int valuesTop, int buttonsTop, int firstTab)
        {
            Button btnClose = new Button();
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            lblTitle.Location = new Point(12, 10);
            txtValues.Location = new Point(12, valuesTop);
            txtValues.Multiline = true;
            txtValues.ReadOnly = true;
            txtValues.Size = new Size(340, 150);
            txtValues.TabStop = false;
            btnSave.Location = new Point(12, buttonsTop);
            btnSave.Size = new Size(165, 32);
            btnSave.TabIndex = firstTab;
            btnDiscard.Location = new Point(187, buttonsTop);
            btnDiscard.Size = new Size(165, 32);
            btnDiscard.TabIndex = firstTab + 1;
            btnClose.Location = new Point(12, buttonsTop + 42);
            btnClose.Size = new Size(340, 32);
            btnClose.TabIndex = firstTab + 2;
            btnClose.Text = Resources.CloseCurrentPanel;
            btnClose.Click += (sender, e) => Closing();
            Controls.AddRange(new Control[] { lblTitle, txtValues, btnSave, btnDiscard, btnClose });
        }

        /// <summary>
        /// Lists the text; null empties the box and disables Save and Discard.
        /// </summary>
        protected void ShowValues(string text)
        {
            txtValues.Text = text ?? string.Empty;
            btnSave.Enabled = text != null;
            btnDiscard.Enabled = text != null;
        }

        /// <summary>
        /// Runs the work under the wait cursor; a failure is shown as a warning.
        /// </summary>
        protected void RunWaiting(Action work)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                work();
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

        /// <summary>
        /// False, once the user is told, when the store answered with a negative id.
        /// </summary>
        protected bool Stored(long id)
        {
            if (id < 0)
            {
                MessageBox.Show(this, Resources.ResultsCouldNotBeSaved, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return id >= 0;
        }
    }
}
