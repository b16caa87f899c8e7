using Halos.Data;
using Halos.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Wizard step between the definition and the standard results: one plate tile
    /// (ctrlPlateView) per repetition of every non-reference standard and every unknown, and the
    /// stored results, which are dragged onto the tiles.
    /// </summary>
    public partial class AntibioticPotencyTest_PlateAssignment : Form, IAntibioticPotencyTest_Step
    {
        private Pharmacopoeia.Pharmacopoeia _myPharmacopoeia;
        private readonly IStorage _results;
        private readonly IStorage _images;

        public event Action Activity;

        public AntibioticPotencyTest_PlateAssignment(IStorage results, IStorage images)
        {
            InitializeComponent();
            _results = results;
            _images = images;
            this.Text = string.Format("{0}: {1}", Resources.AntibioticPotencyTest, Resources.Results);
            btnNext.Text = Resources.Next;
            btnPrev.Text = Resources.Prev;
            dgvResults.DataSource = _results.ReadTable("ProcessResults", "SELECT Id, PlateId, Comment, RecipeName, CreationTime, D01, D02, D03, D04, D05, D06 FROM ProcessResults ORDER BY Id DESC;");
        }

        /// <summary>
        /// Every sample that needs plates gets an array of Repetitions plates (kept when it already
        /// has one of that size) and one tile per repetition.
        /// </summary>
        public void SetPharmacopoeia(Pharmacopoeia.Pharmacopoeia pharmacopoeia)
        {
            _myPharmacopoeia = pharmacopoeia;
            flpPlates.Controls.Clear();
            foreach (Pharmacopoeia.Sample sample in SamplesWithPlates())
            {
                if (sample.Plates == null || sample.Plates.Length != pharmacopoeia.Definition.Repetitions)
                {
                    sample.Plates = new Pharmacopoeia.Plate[pharmacopoeia.Definition.Repetitions];
                }
                for (int repetition = 1; repetition <= sample.Plates.Length; repetition++)
                {
                    flpPlates.Controls.Add(new ctrlPlateView { Sample = sample, Repetition = repetition });
                }
            }
        }

        public Pharmacopoeia.Pharmacopoeia GetPharmacopoeia()
        {
            return _myPharmacopoeia;
        }

        private IEnumerable<Pharmacopoeia.Sample> SamplesWithPlates()
        {
            return _myPharmacopoeia.Definition.Samples.Where(sample => !sample.IsReference).Concat(_myPharmacopoeia.Definition.Unknown);
        }

        /// <summary>
        /// Dragging a row hands the tiles what they read: the storages, the result Id, its plate
        /// id and comment.
        /// </summary>
        private void dgvResults_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = dgvResults.HitTest(e.X, e.Y);
            if (e.Button != MouseButtons.Left || hit.RowIndex < 0)
            {
                return;
            }
            Activity?.Invoke();
            DataRowView row = (DataRowView)dgvResults.Rows[hit.RowIndex].DataBoundItem;
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "imagesStorage", _images },
                { "resultsStorage", _results },
                { "Id", row["Id"] },
                { "PlateId", row["PlateId"] },
                { "Comment", row["Comment"] }
            };
            dgvResults.DoDragDrop(new DataObject(typeof(Dictionary<string, object>).FullName, data), DragDropEffects.Copy);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Activity?.Invoke();
            if (SamplesWithPlates().Any(sample => sample.Plates.Contains(null)))
            {
                MessageBox.Show(this, Resources.EveryPlateNeedsAResult, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            Activity?.Invoke();
            DialogResult = DialogResult.Retry;
        }
    }
}
