using System;
using System.Linq;
using System.Windows.Forms;

namespace Halos.UserControls.AuxiliaryForms
{
    public partial class frmPharmacopoeia : Form, IAntibioticPotencyTest_Step
    {
        global::Halos.Pharmacopoeia.Pharmacopoeia _myPharmacopoeia;

        public event Action Activity;

        //Get or sets the GUI definition referred to definitions in ps for pharmacepoeia
        public global::Halos.Pharmacopoeia.Pharmacopoeia MyPharmacopoeia
        {
            get { return _myPharmacopoeia; }
            set
            {
                _myPharmacopoeia = value;
                this.txtTestName.Text = value.Definition.TestName;
                this.txtComment01.Text = value.Definition.Comment_01;
                this.txtComment02.Text = value.Definition.Comment_02;
                this.txtComment03.Text = value.Definition.Comment_03;
                // Index 0 ("1,3,5") maps to Odd and index 1 ("2,4,6") to Even. Any other value
                // leaves the selection unchanged.
                switch (value.Definition.RefPosition)
                {
                    case global::Halos.Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Odd:
                        this.cmbReferencePosition.SelectedIndex = 0;
                        break;
                    case global::Halos.Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Even:
                        this.cmbReferencePosition.SelectedIndex = 1;
                        break;
                }

                this.dataGridView1.Rows.Clear();
                foreach (global::Halos.Pharmacopoeia.Sample samp in _myPharmacopoeia.Definition.Samples)
                {
                    // On load every standard is shown as enabled and its concentration is
                    // formatted to two decimals.
                    this.dataGridView1.Rows.Add(samp.Id, samp.Concentration.ToString("0.00"), samp.IsReference,true);
                }

                this.nudNRepetitions.Text = value.Definition.Repetitions.ToString();
                this.nudNUnknowns.Text = value.Definition.NUnknown.ToString();
            }
        }

        /// <summary>
        /// Class constructor for GUI object showing the definitions in the step to process the steps
        /// </summary>
        public frmPharmacopoeia()
        {
            this.InitializeComponent();

            this.Text = $"{Properties.Resources.AntibioticPotencyTest}: {Properties.Resources.AntibioticPotencyTestDefinition}";
            this.lblTestName.Text = Properties.Resources.TestName + ":";
            this.lblComment01.Text = Properties.Resources.Comment01 + ":";
            this.lblComment02.Text = Properties.Resources.Comment02 + ":";
            this.lblComment03.Text = Properties.Resources.Comment03 + ":";
            this.lblReferencePosition.Text = Properties.Resources.RefPosition + ":";
            this.lblNRepetitions.Text = Properties.Resources.NRepetitions + ":";
            this.lblNUnknowns.Text = Properties.Resources.NUnknowns + ":";
            this.btnNext.Text = Properties.Resources.Next;
            this.dataGridView1.CellParsing += new DataGridViewCellParsingEventHandler(this.dataGridView1_CellParsing);
            this.btnNext.Click += new EventHandler(this.btnNext_Click);

            // The default constructor starts with a new Pharmacopoeia so the grid and fields
            // always have a definition to show.
            this.MyPharmacopoeia = new global::Halos.Pharmacopoeia.Pharmacopoeia();
        }

        /// <summary>
        /// Class constructor for GUI object showing the definitions in the step to process the steps
        /// </summary>
        /// 
        /// <param name="ph">Pharmacopoeia to set up in ui object</param>
        public frmPharmacopoeia(global::Halos.Pharmacopoeia.Pharmacopoeia ph) : this()
        {
            this.SetPharmacopoeia(ph);
        }

        private void dataGridView1_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            // Any cell edit counts as activity, even before its value is parsed.
            if (Activity != null)
                Activity();

            DataGridView myDgv = (DataGridView)sender; //Adquirimos el objeto DataGridView
            if (myDgv.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType() == typeof(DataGridViewCheckBoxCell) &
                myDgv.Columns[e.ColumnIndex].Name == "IsReference")
            {


                //casting row and cell from datagridview in checkboxcell to modify check values in all grid
                DataGridViewCheckBoxCell CheckBox_Reference = (DataGridViewCheckBoxCell)myDgv.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // Checking one reference unchecks it in every other row, keeping at most one
                // reference in the grid.
                if ((bool)e.Value == true)
                {
                    ClearSelectedReferenceBut(e.RowIndex, e.ColumnIndex);
                }

                // Marking the parse as applied makes the grid take e.Value as the final cell
                // value.
                e.ParsingApplied = true;

                return;
            }
            else if (myDgv.Columns[e.ColumnIndex].Name.ToUpper() == "CONCENTRATION")
            {
                try
                {
                    // Parsing uses the current culture. For example "1.236" becomes "1.24", while
                    // text that does not parse becomes "0.00" and is later rejected by
                    // TestConcentrations.
                    double concentration = double.Parse(e.Value.ToString());
                    e.Value = concentration.ToString("0.00");
                    e.ParsingApplied = true;
                }
                catch
                {
                    e.Value = "0.00";
                    e.ParsingApplied = true;
                }
            }
            return;
        }

        /// <summary>
        /// This unchecks the given column in every row except the one passed in.
        /// </summary>
        private void ClearSelectedReferenceBut(int row, int column)
        {
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                if(i != row)
                {
                    this.dataGridView1.Rows[i].Cells[column].Value = false;
                }
                
            }
        }

        private bool TestConcentrations()
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                // Rows without a StandardId are skipped. Any other row with a concentration of
                // zero or less fails the whole check.
                if (row.Cells["StandardId"].Value != null && double.Parse(row.Cells["Concentration"].Value.ToString()) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            //Comprobamos la concentración de los estandares
            if (!TestConcentrations())
            {   
                MessageBox.Show(this,Properties.Resources.ChechConcentrations, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Activity is raised only after the concentrations pass the check.
            if (Activity != null)
                Activity();
            
            MyPharmacopoeia.Definition.TestName = this.txtTestName.Text;
            MyPharmacopoeia.Definition.Comment_01 = this.txtComment01.Text;
            MyPharmacopoeia.Definition.Comment_02 = this.txtComment02.Text;
            MyPharmacopoeia.Definition.Comment_03 = this.txtComment03.Text;
            // NUnknown is stored here, before the unknowns loop, because that loop reads its bound
            // from Definition.NUnknown rather than from the control.
            MyPharmacopoeia.Definition.NUnknown = int.Parse(this.nudNUnknowns.Text);

            // This mirrors the mapping used when loading. With no selection, RefPosition is left
            // as it was.
            switch (cmbReferencePosition.SelectedIndex)
            {
                case 0:
                    MyPharmacopoeia.Definition.RefPosition = global::Halos.Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Odd;
                    break;
                case 1:
                    MyPharmacopoeia.Definition.RefPosition = global::Halos.Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Even;
                    break;
            }

            // Samples are cleared before rebuilding so that pressing Next again does not append
            // duplicates.
            MyPharmacopoeia.Definition.Samples.Clear();
            string refName = string.Empty;
            
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                // The first checked row in grid order becomes the reference. If no row is checked,
                // refName stays empty and RefConcentration keeps its earlier value.
                if (row.Cells["StandardId"].Value != null && (bool)row.Cells["IsReference"].Value)
                {
                    refName = row.Cells["StandardId"].Value.ToString();
                    MyPharmacopoeia.Definition.RefConcentration = double.Parse(row.Cells["Concentration"].Value.ToString());
                    break;
                }
            }

            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                // A row is kept when it is enabled or is the reference, so the reference standard
                // is always in Samples even with Enabled unchecked.
                if (row.Cells["StandardId"].Value != null 
                    & (Convert.ToBoolean((row.Cells["Enabled"].Value))
                    | (bool)row.Cells["IsReference"].Value))
                {
                    global::Halos.Pharmacopoeia.Sample samp = new global::Halos.Pharmacopoeia.Sample();
                    samp.Id = row.Cells["StandardId"].Value.ToString();
                    samp.Concentration = double.Parse(row.Cells["Concentration"].Value.ToString());
                    samp.IsReference = (bool)row.Cells["IsReference"].Value;
                    samp.ReferenceName = refName;
                    this.MyPharmacopoeia.Definition.Samples.Add(samp);
                }
            }

            // Unknowns are rebuilt from scratch and named U1..Un, e.g. NUnknown = 3 gives U1, U2,
            // U3.
            this.MyPharmacopoeia.Definition.Unknown.Clear();
            for (int i = 0; i < this.MyPharmacopoeia.Definition.NUnknown; i++)
            {
                global::Halos.Pharmacopoeia.Sample unknown = new global::Halos.Pharmacopoeia.Sample()
                {
                    Id = "U" + (i + 1).ToString(),
                    ReferenceName = MyPharmacopoeia.Definition.Samples[0].ReferenceName
                };
                this.MyPharmacopoeia.Definition.Unknown.Add(unknown);
            }

            this.MyPharmacopoeia.Definition.Repetitions = int.Parse(this.nudNRepetitions.Text);
            this.MyPharmacopoeia.Definition.NUnknown = int.Parse(this.nudNUnknowns.Text);
            // Setting DialogResult closes the form when it is shown modally.
            this.DialogResult = DialogResult.OK;
        }

        //Method to set up antibiotic potency test definition
        public void SetPharmacopoeia(global::Halos.Pharmacopoeia.Pharmacopoeia pharmacopoeia)
        {
            this.MyPharmacopoeia = pharmacopoeia;
        }

        // Method to get the value of a step in a defined way, not an object
        public global::Halos.Pharmacopoeia.Pharmacopoeia GetPharmacopoeia()
        {
            return this.MyPharmacopoeia;
        }

        private void txtTestName_TextChanged(object sender, EventArgs e)
        {
            if (Activity != null)
                Activity();
        }

        private void txtComment01_TextChanged(object sender, EventArgs e)
        {
            if (Activity != null)
                Activity();
        }

        private void txtComment02_TextChanged(object sender, EventArgs e)
        {
            if (Activity != null)
                Activity();
        }

        private void txtComment03_TextChanged(object sender, EventArgs e)
        {
            if (Activity != null)
                Activity();
        }

        private void nudNRepetitions_TextChanged(object sender, EventArgs e)
        {
            if (Activity != null)
                Activity();
        }

        private void nudNUnknowns_TextChanged(object sender, EventArgs e)
        {
            if (Activity != null)
                Activity();
        }
    }
}
