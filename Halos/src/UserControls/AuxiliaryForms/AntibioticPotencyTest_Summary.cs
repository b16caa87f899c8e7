/*
 * Shows a finished antibiotic potency test for review: the test name and three comments in text
 * boxes, the unknown-results table in a read-only grid, and a chart of the fitted line with each
 * unknown as a red point. SetPharmacopoeia fills the boxes, binds the grid and renames its
 * headers. The panel's Paint handler draws the chart on screen, and GetGraphicResults calls the
 * same handler to render a bitmap. Save writes the bitmap and the trimmed text back into the
 * shared Pharmacopoeia object, then stores it with Results through a SQLite writer. Both buttons
 * raise Activity first, and until a Pharmacopoeia is set the panel draws nothing.
 */
using Halos.Data;
using Halos.Pharmacopoeia;
using Halos.UserControls.AuxiliaryForms;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Setting DialogResult after a successful save or a discard closes the form when it is shown
    /// as a dialog.
    /// </summary>
    public class AntibioticPotencyTest_Summary : Form, IAntibioticPotencyTest_Step
    {
        /// <summary>
        /// Holds the test data that the text boxes, grid, chart and save all read from.
        /// </summary>
        private Pharmacopoeia.Pharmacopoeia _myPharmacopoeia;
        /// <summary>
        /// Passed to the writer on save and read nowhere else in this form.
        /// </summary>
        private IStorage _results;

        /// <summary>
        /// Raised without arguments at the start of either button's click, before any save or
        /// close.
        /// </summary>
        public event System.Action Activity;

        /// <summary>
        /// Setting this only fills the text boxes; the grid is bound by SetPharmacopoeia.
        /// </summary>
        public Pharmacopoeia.Pharmacopoeia MyPharmacopoeia
        {
            get { return _myPharmacopoeia; }
            set
            {
                _myPharmacopoeia = value;
                // The value and its Definition must not be null.
                this.txtTestName.Text = value.Definition.TestName;
                this.txtComment01.Text = value.Definition.Comment_01;
                this.txtComment02.Text = value.Definition.Comment_02;
                this.txtComment03.Text = value.Definition.Comment_03;
            }
        }

        public IStorage Results
        {
            get { return _results; }
            set { _results = value; }
        }

        /// <summary>
        /// Private, so callers must supply storage. The resource captions replace the designer text
        /// set in InitializeComponent, so they must come after it. The Paint handler is attached
        /// here rather than in the designer.
        /// </summary>
        private AntibioticPotencyTest_Summary()
        {
            InitializeComponent();

            this.Text = string.Format("{0}: {1}", Properties.Resources.AntibioticPotencyTest, Properties.Resources.AntibioticPotencyTestSummary);
            this.lblTestName.Text = Properties.Resources.TestName;
            this.lblComment01.Text = Properties.Resources.Comment01 + ":";
            this.lblComment02.Text = Properties.Resources.Comment02 + ":";
            this.lblComment03.Text = Properties.Resources.Comment03 + ":";
            this.btnSave.Text = Properties.Resources.Save;
            this.btnDiscard.Text = Properties.Resources.Discard;

            panel1.Paint += new PaintEventHandler(panel1_Paint);
        }
        public AntibioticPotencyTest_Summary(IStorage results) : this()
        {
            this.Results = results;
        }
        /// <summary>
        /// Order matters: the setter fills the text boxes, then the grid is bound, and only then
        /// are headers renamed, because the columns exist only after binding.
        /// </summary>
        public void SetPharmacopoeia(Pharmacopoeia.Pharmacopoeia pharmacopoeia)
        {
            this.MyPharmacopoeia = pharmacopoeia;
            // The table must contain the five column names used below. A missing one makes Columns
            // return null and the header step throw.
            this.dgvEquivalentPotency.DataSource = MyPharmacopoeia.UnknownResultsTable;
            this.dgvEquivalentPotency_SetColumnHeaderTexts();
        }
        /// <summary>
        /// Only the header captions change; the columns keep their table names, so later lookups
        /// such as Columns["LnU"] still match.
        /// </summary>
        private void dgvEquivalentPotency_SetColumnHeaderTexts()
        {
            dgvEquivalentPotency.Columns["Unknown"].HeaderText = "Unknown";
            dgvEquivalentPotency.Columns["LnU"].HeaderText = "ln(C)";
            dgvEquivalentPotency.Columns["CU"].HeaderText = "C";
            dgvEquivalentPotency.Columns["Equ.Potency"].HeaderText = "Est. Potency (%)";
            dgvEquivalentPotency.Columns["Corrected_Mean"].HeaderText = "Corrected Mean (mm)";
        }
        public Pharmacopoeia.Pharmacopoeia GetPharmacopoeia()
        {
            return MyPharmacopoeia;
        }
        /// <summary>
        /// Passes this form as sender, so panel1_Paint takes the bitmap-size branch rather than
        /// using panel1's client area.
        /// </summary>
        private Bitmap GetGraphicResults()
        {
            // The chart is rendered off screen at a fixed size, independent of the panel's current
            // size.
            Bitmap _myBitmap = new Bitmap(1200, 600);
            Graphics g = Graphics.FromImage(_myBitmap);
            // A new bitmap starts transparent, so it is filled white before painting.
            g.FillRectangle(Brushes.White, new Rectangle(0, 0, _myBitmap.Width, _myBitmap.Height));
            PaintEventArgs e = new PaintEventArgs(g, new Rectangle(0, 0, _myBitmap.Width, _myBitmap.Height));
            // The handler swallows its own exceptions, so a failed render still returns a white
            // bitmap.
            this.panel1_Paint(this, e);

            return _myBitmap;
        }
        /// <summary>
        /// Draws the chart both on screen and into the saved bitmap. Any exception inside, such as
        /// a null MyPharmacopoeia, stops drawing and leaves whatever was already painted.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            // Passed only to DrawPoint; the fitted line is drawn without these margins.
            Point margins = new Point(40, 15);

            try
            {
                // On screen the drawing size is the panel's, whatever part of it is repainted.
                // GetGraphicResults passes the whole bitmap as the clip rectangle, so the saved
                // chart is always 1200 by 600.
                Rectangle rect = sender == panel1 ? panel1.ClientRectangle : new Rectangle(0, 0, e.ClipRectangle.Width, e.ClipRectangle.Height);

                // Below 10 pixels in either direction nothing is drawn, neither the fitted line
                // nor the unknowns.
                if (rect.Width < 10 || rect.Height < 10) return;

                // The two values returned here are passed to DrawPoint, so the unknowns are scaled
                // to the same axes as the fitted line. The line must therefore be painted first.
                double[] res = Pharmacopoeia.Pharmacopoeia.PaintFittingLine(e.Graphics, rect, MyPharmacopoeia.X, MyPharmacopoeia.Y, MyPharmacopoeia.Beta);

                //Dibujar los resultados
                if (MyPharmacopoeia.UnknownResultsTable != null)
                {
                    // One red point per row, drawn in table order.
                    foreach (DataRow unknown in MyPharmacopoeia.UnknownResultsTable.Rows)
                    {
                        // A new pen is created and disposed for each row.
                        using (Pen p = new Pen(Brushes.Red))
                        {
                            p.Width = 1.0F;
                            // Cells are read back through their string form with the current
                            // culture. A cell that fails to parse ends the drawing of all
                            // remaining unknowns.
                            float LnU = float.Parse(unknown["LnU"].ToString());
                            float Corrected_Mean = float.Parse(unknown["Corrected_Mean"].ToString());
                            // Each point is shifted by the shared axis minima, e.g. an LnU of 2.3
                            // with axis_minX 1.8 is plotted at x = 0.5.
                            Pharmacopoeia.Pharmacopoeia.DrawPoint(new PointF((float)(LnU - global::Halos.Pharmacopoeia.Pharmacopoeia.axis_minX), (float)(Corrected_Mean - global::Halos.Pharmacopoeia.Pharmacopoeia.axis_minY)), e.Graphics, rect, margins, res[0], res[1], p, Brushes.Red, 5);
                        }
                    }

                }
            }
            catch
            {
            }
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Activity is raised before the save is attempted.
            if (this.Activity != null) this.Activity();

            // The finally block restores the cursor whether the save succeeds or not.
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // The chart and the edited text fields are written into MyPharmacopoeia before
                // Write, so both are stored with the results.
                this.MyPharmacopoeia.GraphicsResults = GetGraphicResults();
                PharmacopeaWritter_SQLite saver = new PharmacopeaWritter_SQLite();

                // These edits change the caller's Definition in place, so they remain even if
                // Write then fails.
                MyPharmacopoeia.Definition.TestName = txtTestName.Text.Trim();
                MyPharmacopoeia.Definition.Comment_01 = txtComment01.Text.Trim();
                MyPharmacopoeia.Definition.Comment_02 = txtComment02.Text.Trim();
                MyPharmacopoeia.Definition.Comment_03 = txtComment03.Text.Trim();

                // Write reports a failed write by returning false.
                if (!saver.Write(MyPharmacopoeia, Results))
                    throw new ApplicationException(Properties.Resources.ResultsCouldNotBeSaved);

                // Reached only after a successful write, so only a successful save closes the form
                // with OK.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure from rendering or writing is shown, and the dialog stays open so the
                // user can save again or discard.
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void btnDiscard_Click(object sender, EventArgs e)
        {
            if (this.Activity != null) this.Activity();

            // The designer also makes this the CancelButton, so pressing Escape clicks it and
            // raises Activity the same way.
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 1264 by 561 client area. The grid and chart panel stretch with the
        /// form, and the buttons stay at the right edge. Save is the AcceptButton, so Enter in a
        /// text box triggers a save.
        /// </summary>
        private void InitializeComponent()
        {
            lblTestName = new Label();
            txtTestName = new TextBox();
            lblComment01 = new Label();
            txtComment01 = new TextBox();
            lblComment02 = new Label();
            txtComment02 = new TextBox();
            lblComment03 = new Label();
            txtComment03 = new TextBox();
            dgvEquivalentPotency = new DataGridView();
            panel1 = new GraphPanel();
            btnSave = new Button();
            btnDiscard = new Button();
            ((ISupportInitialize)dgvEquivalentPotency).BeginInit();
            SuspendLayout();
            // 
            // lblTestName
            // 
            lblTestName.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblTestName.Location = new Point(12, 16);
            lblTestName.Name = "lblTestName";
            lblTestName.Size = new Size(200, 23);
            lblTestName.TabIndex = 1;
            lblTestName.Text = "Test Name:";
            lblTestName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtTestName
            // 
            txtTestName.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTestName.Location = new Point(218, 12);
            txtTestName.Name = "txtTestName";
            txtTestName.Size = new Size(200, 31);
            txtTestName.TabIndex = 2;
            // 
            // lblComment01
            // 
            lblComment01.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblComment01.Location = new Point(424, 16);
            lblComment01.Name = "lblComment01";
            lblComment01.Size = new Size(200, 23);
            lblComment01.TabIndex = 3;
            lblComment01.Text = "Comment 01:";
            lblComment01.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtComment01
            // 
            txtComment01.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtComment01.Location = new Point(630, 12);
            txtComment01.Name = "txtComment01";
            txtComment01.Size = new Size(200, 31);
            txtComment01.TabIndex = 4;
            // 
            // lblComment02
            // 
            lblComment02.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblComment02.Location = new Point(424, 53);
            lblComment02.Name = "lblComment02";
            lblComment02.Size = new Size(200, 23);
            lblComment02.TabIndex = 5;
            lblComment02.Text = "Comment 02:";
            lblComment02.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtComment02
            // 
            txtComment02.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtComment02.Location = new Point(630, 49);
            txtComment02.Name = "txtComment02";
            txtComment02.Size = new Size(200, 31);
            txtComment02.TabIndex = 6;
            // 
            // lblComment03
            // 
            lblComment03.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblComment03.Location = new Point(424, 90);
            lblComment03.Name = "lblComment03";
            lblComment03.Size = new Size(200, 23);
            lblComment03.TabIndex = 7;
            lblComment03.Text = "Comment 03:";
            lblComment03.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtComment03
            // 
            txtComment03.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtComment03.Location = new Point(630, 86);
            txtComment03.Name = "txtComment03";
            txtComment03.Size = new Size(200, 31);
            txtComment03.TabIndex = 8;
            // 
            // dgvEquivalentPotency
            // 
            dgvEquivalentPotency.AllowUserToAddRows = false;
            dgvEquivalentPotency.AllowUserToDeleteRows = false;
            dgvEquivalentPotency.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dgvEquivalentPotency.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgvEquivalentPotency.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvEquivalentPotency.EditMode = DataGridViewEditMode.EditProgrammatically;
            dgvEquivalentPotency.Location = new Point(868, 12);
            dgvEquivalentPotency.MultiSelect = false;
            dgvEquivalentPotency.Name = "dgvEquivalentPotency";
            dgvEquivalentPotency.ReadOnly = true;
            dgvEquivalentPotency.RowHeadersVisible = false;
            dgvEquivalentPotency.Size = new Size(384, 135);
            dgvEquivalentPotency.TabIndex = 9;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.Location = new Point(12, 166);
            panel1.Name = "panel1";
            panel1.Size = new Size(1036, 383);
            panel1.TabIndex = 10;
            // 
            // btnSave
            // 
            btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSave.Font = new Font("Microsoft Sans Serif", 21.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSave.Location = new Point(1064, 167);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(188, 188);
            btnSave.TabIndex = 11;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // btnDiscard
            // 
            btnDiscard.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDiscard.DialogResult = DialogResult.Cancel;
            btnDiscard.Font = new Font("Microsoft Sans Serif", 21.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnDiscard.Location = new Point(1064, 361);
            btnDiscard.Name = "btnDiscard";
            btnDiscard.Size = new Size(188, 188);
            btnDiscard.TabIndex = 12;
            btnDiscard.Text = "Discard";
            btnDiscard.UseVisualStyleBackColor = true;
            btnDiscard.Click += new EventHandler(btnDiscard_Click);
            // 
            // AntibioticPotencyTest_Summary
            // 
            AcceptButton = btnSave;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnDiscard;
            ClientSize = new Size(1264, 561);
            Controls.Add(btnDiscard);
            Controls.Add(btnSave);
            Controls.Add(panel1);
            Controls.Add(dgvEquivalentPotency);
            Controls.Add(txtComment03);
            Controls.Add(lblComment03);
            Controls.Add(txtComment02);
            Controls.Add(lblComment02);
            Controls.Add(txtComment01);
            Controls.Add(lblComment01);
            Controls.Add(txtTestName);
            Controls.Add(lblTestName);
            MinimizeBox = false;
            MinimumSize = new Size(1200, 600);
            Name = "AntibioticPotencyTest_Summary";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "AntibioticPotencyTest: Summary";
            ((ISupportInitialize)dgvEquivalentPotency).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        private IContainer components;
        private Label lblTestName;
        private TextBox txtTestName;
        private Label lblComment01;
        private TextBox txtComment01;
        private Label lblComment02;
        private TextBox txtComment02;
        private Label lblComment03;
        private TextBox txtComment03;
        private DataGridView dgvEquivalentPotency;
        /// <summary>
        /// Its Paint event draws the chart, using handlers attached in the constructor.
        /// </summary>
        private GraphPanel panel1;
        private Button btnSave;
        private Button btnDiscard;
    }
}
