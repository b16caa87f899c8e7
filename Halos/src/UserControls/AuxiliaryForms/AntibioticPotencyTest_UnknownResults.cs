using Halos.Pharmacopoeia;
using Halos.Properties;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Wizard step for the unknowns. It shows reference and sample zone diameters per plate, lets
    /// single diameters be excluded by double-click, and derives corrected means and estimated
    /// potency from the standard curve.
    /// </summary>
    public class AntibioticPotencyTest_UnknownResults : Form, IAntibioticPotencyTest_Step
    {
        private Pharmacopoeia.Pharmacopoeia _myPharmacopoeia;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvResults;
        private System.Windows.Forms.DataGridView dgvEquivalentPotency;
        private GraphPanel panel1;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Label lblExcludeValuesIntructions;

        public event System.Action Activity;

        public Pharmacopoeia.Pharmacopoeia MyPharmacopoeia
        {
            get { return this._myPharmacopoeia; }
            set
            {
                this._myPharmacopoeia = value;
                // Assigning recomputes everything at once, so the pharmacopoeia must already have
                // its definition, StandardTable and Beta set.
                this.RefreshAll();
            }
        }

        private void RefreshAll()
        {
            // The order matters. RefreshDataGrid writes UnknownTable, ComputeSampleConcentration
            // reads it and writes UnknownResultsTable, and the paint handler reads that.
            this.RefreshDataGrid();
            this.ComputeSampleConcentration();
            this.panel1.Invalidate();
        }

        public AntibioticPotencyTest_UnknownResults()
        {
            this.InitializeComponent();
            this.Text = string.Format("{0}: {1}", Resources.AntibioticPotencyTest, Resources.AntibioticPotencyTestUnknownResults);
            this.btnNext.Text = Resources.Next;
            this.btnPrev.Text = Resources.Prev;
            this.lblExcludeValuesIntructions.Text = Resources.ToExcludeAValueFromCalculation;

            btnNext.Click += btnNext_Click;
            btnPrev.Click += btnPrev_Click;
            panel1.Paint += panel1_Paint;
            dgvResults.CellPainting += MergingCells_CellPainting;
            dgvResults.CellDoubleClick += dgvResults_CellDoubleClick;
        }

        private void dgvResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return; //<<To avoid HeaderColumnClick

            // Column ZoneN maps to diameter index N - 1, both here and in the _isInvalid columns.
            if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone1")
            {
                foreach (Sample unk in this.MyPharmacopoeia.Definition.Unknown)
                {
                    if ((object)unk.Id == this.dgvResults.Rows[e.RowIndex].Cells["Standard"].Value)
                    {
                        // Repli holds the 1-based replicate number written in RefreshDataGrid, so
                        // repli - 1 is the plate index. The unboxing cast throws unless the column
                        // stores Int64.
                        long repli = (long)this.dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                        // An excluded value is re-included only if its diameter is positive. A
                        // zero or negative diameter stays excluded on every double-click.
                        if (unk.Plates[repli - 1].InvalidDiameters.Contains(0))
                        {
                            if (unk.Plates[repli - 1].Diameters[0] > 0)
                            {
                                unk.Plates[repli - 1].InvalidDiameters.Remove(0);
                            }
                        }
                        else
                        {
                            unk.Plates[repli - 1].InvalidDiameters.Add(0);
                        }
                    }
                }
            }
            else if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone2")
            {
                foreach (Sample unk in this.MyPharmacopoeia.Definition.Unknown)
                {
                    if ((object)unk.Id == this.dgvResults.Rows[e.RowIndex].Cells["Standard"].Value)
                    {
                        long repli = (long)this.dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                        if (unk.Plates[repli - 1].InvalidDiameters.Contains(1)) //<<Zone2 <==> Diameter 1
                        {
                            if (unk.Plates[repli - 1].Diameters[1] > 0)
                            {
                                unk.Plates[repli - 1].InvalidDiameters.Remove(1); //<<Zone2 <==> Diameter 1
                            }
                        }
                        else
                        {
                            unk.Plates[repli - 1].InvalidDiameters.Add(1); //<<Zone2 <==> Diameter 1
                        }
                    }
                }
            }
            else if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone3")
            {
                foreach (Sample unk in this.MyPharmacopoeia.Definition.Unknown)
                {
                    if ((object)unk.Id == this.dgvResults.Rows[e.RowIndex].Cells["Standard"].Value)
                    {
                        long repli = (long)this.dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                        if (unk.Plates[repli - 1].InvalidDiameters.Contains(2)) //<<Zone3 <==> Diameter 2
                        {
                            if (unk.Plates[repli - 1].Diameters[2] > 0)
                            {
                                unk.Plates[repli - 1].InvalidDiameters.Remove(2); //<<Zone3 <==> Diameter 2
                            }
                        }
                        else
                        {
                            unk.Plates[repli - 1].InvalidDiameters.Add(2); //<<Zone3 <==> Diameter 2
                        }
                    }
                }
            }
            else if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone4")
            {
                foreach (Sample unk in this.MyPharmacopoeia.Definition.Unknown)
                {
                    if ((object)unk.Id == this.dgvResults.Rows[e.RowIndex].Cells["Standard"].Value)
                    {
                        long repli = (long)this.dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                        if (unk.Plates[repli - 1].InvalidDiameters.Contains(3)) //<<Zone4 <==> Diameter 3
                        {
                            if (unk.Plates[repli - 1].Diameters[3] > 0)
                            {
                                unk.Plates[repli - 1].InvalidDiameters.Remove(3); //<<Zone4 <==> Diameter 3
                            }
                        }
                        else
                        {
                            unk.Plates[repli - 1].InvalidDiameters.Add(3); //<<Zone4 <==> Diameter 3
                        }
                    }
                }
            }
            else if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone5")
            {
                foreach (Sample unk in this.MyPharmacopoeia.Definition.Unknown)
                {
                    if ((object)unk.Id == this.dgvResults.Rows[e.RowIndex].Cells["Standard"].Value)
                    {
                        long repli = (long)this.dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                        if (unk.Plates[repli - 1].InvalidDiameters.Contains(4)) //<<Zone5 <==> Diameter 4
                        {
                            if (unk.Plates[repli - 1].Diameters[4] > 0)
                            {
                                unk.Plates[repli - 1].InvalidDiameters.Remove(4); //<<Zone5 <==> Diameter 4
                            }
                        }
                        else
                        {
                            unk.Plates[repli - 1].InvalidDiameters.Add(4); //<<Zone5 <==> Diameter 4
                        }
                    }
                }
            }
            else if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone6")
            {
                foreach (Sample unk in this.MyPharmacopoeia.Definition.Unknown)
                {
                    if ((object)unk.Id == this.dgvResults.Rows[e.RowIndex].Cells["Standard"].Value)
                    {
                        long repli = (long)this.dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                        if (unk.Plates[repli - 1].InvalidDiameters.Contains(5)) //<<Zone6 <==> Diameter 5
                        {
                            if (unk.Plates[repli - 1].Diameters[5] > 0)
                            {
                                unk.Plates[repli - 1].InvalidDiameters.Remove(5); //<<Zone6 <==> Diameter 5
                            }
                        }
                        else
                        {
                            unk.Plates[repli - 1].InvalidDiameters.Add(5); //<<Zone6 <==> Diameter 5
                        }
                    }
                }
            }

            // Any toggle recomputes means, SDs, corrected means, potencies and the plot.
            this.RefreshAll();
        }

        public void SetPharmacopoeia(Pharmacopoeia.Pharmacopoeia pharmacopoeia)
        {
            this.MyPharmacopoeia = pharmacopoeia;
        }

        public Pharmacopoeia.Pharmacopoeia GetPharmacopoeia()
        {
            return this.MyPharmacopoeia;
        }

        private void RefreshDataGrid()
        {
            // Clone copies only the column layout, so the unknown table shares the standard
            // table's schema, including the Zone*_isInvalid columns.
            DataTable t = MyPharmacopoeia.StandardTable.Clone();
            //Show the reference diameters AND the unknown diameters
            //To copute the mean and standard deviation consider if the user change the InvalidDiameters

            foreach (Sample sample in MyPharmacopoeia.Definition.Unknown)
            {
                double mean = GetMeanFromSample(sample, MyPharmacopoeia.Definition.RefPosition);
                double sd = GetSDFromSample(sample, mean, MyPharmacopoeia.Definition.RefPosition);

                // Example: mean 20.0 and SD 0.3 give 1.5 %. Division by a zero mean gives NaN or
                // infinity rather than an exception.
                double percRSD = Math.Round(100 * (sd / mean), 2);

                //Odd/Even reference parity control
                PharmacopoeiaDefinition.ReferencePosition parity;
                // Sample statistics always use the zones of the opposite parity to the reference.
                // Even selects indices 1, 3, 5 (Zone2/4/6) and Odd selects 0, 2, 4 (Zone1/3/5).
                if (MyPharmacopoeia.Definition.RefPosition == PharmacopoeiaDefinition.ReferencePosition.Even)
                {
                    parity = PharmacopoeiaDefinition.ReferencePosition.Odd;
                }
                else
                {
                    parity = PharmacopoeiaDefinition.ReferencePosition.Even;
                }

                double mean_sample = GetMeanFromSample(sample, parity);
                double sd_sample = GetSDFromSample(sample, mean_sample, parity);

                double percRSD_sample = Math.Round(100 * (sd_sample / mean_sample), 2);

                int repli = 0;
                foreach (Plate plate in sample.Plates)
                {
                    repli++;
                    DataRow r = t.NewRow();
                    r["Standard"] = sample.Id;
                    r["Concentration"] = sample.Concentration;
                    r["Repli"] = repli;
                    r["Zone1"] = Math.Round(plate.Diameters[0], 2);
                    r["Zone3"] = Math.Round(plate.Diameters[2], 2);
                    r["Zone5"] = Math.Round(plate.Diameters[4], 2);
                    // The same per-sample statistics are written on every plate row and shown once
                    // per block by the cell painting.
                    r["Mean"] = Math.Round(mean, 3);
                    r["SD"] = Math.Round(sd, 3);
                    r["PercentRSD"] = percRSD;
                    r["Zone2"] = Math.Round(plate.Diameters[1], 2);
                    r["Zone4"] = Math.Round(plate.Diameters[3], 2);
                    r["Zone6"] = Math.Round(plate.Diameters[5], 2);
                    r["Mean_Sample"] = Math.Round(mean_sample, 3);
                    r["SD_Sample"] = Math.Round(sd_sample, 3);
                    r["PercentRSD_Sample"] = percRSD_sample;
                    // Reads back the already rounded Mean_Sample and Mean cells, so the correction
                    // works on 3-decimal values. Example: 18.500 - (20.100 - 20.000) = 18.400.
                    r["Corrected_Mean"] = Math.Round((double)r["Mean_Sample"] - ((double)r["Mean"] - MyPharmacopoeia.CorrectionPoint), 3);

                    //InvalidDiameters
                    if (plate.InvalidDiameters.Contains(0))
                    {
                        r["Zone1_isInvalid"] = true;
                    }
                    else
                    {
                        r["Zone1_isInvalid"] = false;
                    }
                    if (plate.InvalidDiameters.Contains(2))
                    {
                        r["Zone3_isInvalid"] = true;
                    }
                    else
                    {
                        r["Zone3_isInvalid"] = false;
                    }
                    if (plate.InvalidDiameters.Contains(4))
                    {
                        r["Zone5_isInvalid"] = true;
                    }
                    else
                    {
                        r["Zone5_isInvalid"] = false;
                    }
                    if (plate.InvalidDiameters.Contains(1))
                    {
                        r["Zone2_isInvalid"] = true;
                    }
                    else
                    {
                        r["Zone2_isInvalid"] = false;
                    }
                    if (plate.InvalidDiameters.Contains(3))
                    {
                        r["Zone4_isInvalid"] = true;
                    }
                    else
                    {
                        r["Zone4_isInvalid"] = false;
                    }
                    if (plate.InvalidDiameters.Contains(5))
                    {
                        r["Zone6_isInvalid"] = true;
                    }
                    else
                    {
                        r["Zone6_isInvalid"] = false;
                    }

                    //DATATABLE
                    t.Rows.Add(r); //<<<< Add each PLATE (Repli)
                }
                t.AcceptChanges();
                // The sample keeps the unrounded statistics, while the grid shows values rounded
                // to 3 decimals.
                sample.Mean = mean;
                sample.Mean_sample = mean_sample;
                sample.Sd = sd;
                sample.Sd_sample = sd_sample;
                sample.PercentRSD = percRSD;
                sample.PercentRSD_sample = percRSD_sample;
            }
            t.AcceptChanges();
            this.dgvResults.DataSource = t;
            // Header texts and visibility can be set only after DataSource is assigned, because
            // the columns are generated from the table at that point.
            this.dvgResults_SetColumnHeaderTexts();
            dgvResults.Columns["Concentration"].Visible = false;
            this.CombineDataGridCells();
            // Stored for ComputeSampleConcentration, which reads rows by position from this table.
            MyPharmacopoeia.UnknownTable = t;
        }

        private void dvgResults_SetColumnHeaderTexts()
        {
            this.dgvResults.Columns["Standard"].HeaderText = "Standard";
            this.dgvResults.Columns["Concentration"].HeaderText = "Concentration";
            this.dgvResults.Columns["Repli"].HeaderText = "Replicate";
            this.dgvResults.Columns["Zone1"].HeaderText = "Ref Zone 1 (mm)";
            this.dgvResults.Columns["Zone3"].HeaderText = "Ref Zone 3 (mm)";
            this.dgvResults.Columns["Zone5"].HeaderText = "Ref Zone 5 (mm)";
            this.dgvResults.Columns["Mean"].HeaderText = "Ref Mean (mm)";
            this.dgvResults.Columns["SD"].HeaderText = "Ref SD";
            this.dgvResults.Columns["PercentRSD"].HeaderText = "Ref %RSD";
            this.dgvResults.Columns["Zone2"].HeaderText = "Smp Zone 2 (mm)";
            this.dgvResults.Columns["Zone4"].HeaderText = "Smp Zone 4 (mm)";
            this.dgvResults.Columns["Zone6"].HeaderText = "Smp Zone 6 (mm)";
            this.dgvResults.Columns["Mean_Sample"].HeaderText = "Smp Mean";
            this.dgvResults.Columns["SD_Sample"].HeaderText = "Smp SD";
            this.dgvResults.Columns["PercentRSD_Sample"].HeaderText = "Smp %RSD";
            this.dgvResults.Columns["Corrected_Mean"].HeaderText = "Corrected Mean (mm)";
            this.dgvResults.Columns["Zone1_isInvalid"].Visible = false;
            this.dgvResults.Columns["Zone2_isInvalid"].Visible = false;
            this.dgvResults.Columns["Zone3_isInvalid"].Visible = false;
            this.dgvResults.Columns["Zone4_isInvalid"].Visible = false;
            this.dgvResults.Columns["Zone5_isInvalid"].Visible = false;
            this.dgvResults.Columns["Zone6_isInvalid"].Visible = false;
        }

        private double GetMeanFromSample(Sample sample, PharmacopoeiaDefinition.ReferencePosition parity)
        {
            System.Collections.Generic.List<double> meanreferences_List = new System.Collections.Generic.List<double>();

            // Even selects odd indices and Odd selects even ones, so the name follows the 1-based
            // zone numbers.
            int[] indices; //<<Position of reference Zones
            if (parity == PharmacopoeiaDefinition.ReferencePosition.Even)
            {
                indices = new int[3] { 1, 3, 5 };
            }
            else
            {
                indices = new int[3] { 0, 2, 4 };
            }

            foreach (Plate plate in sample.Plates)
            {
                if (!plate.InvalidDiameters.Contains(indices[0]))
                {
                    meanreferences_List.Add(plate.Diameters[indices[0]]);
                }

                if (!plate.InvalidDiameters.Contains(indices[1]))
                {
                    meanreferences_List.Add(plate.Diameters[indices[1]]);
                }

                if (!plate.InvalidDiameters.Contains(indices[2]))
                {
                    meanreferences_List.Add(plate.Diameters[indices[2]]);
                }
            }

            // The number of values averaged drops by one for each excluded diameter.
            return Pharmacopoeia.Pharmacopoeia.Mean(meanreferences_List);
        }

        /// <summary>
        /// Must get the same parity that produced mean, or the deviation is taken around the other
        /// zone set's mean.
        /// </summary>
        private double GetSDFromSample(Sample sample, double mean, PharmacopoeiaDefinition.ReferencePosition parity)
        {
            System.Collections.Generic.List<double> meanreferences_List = new System.Collections.Generic.List<double>();

            int[] indices; //<<Position of reference Zones
            if (parity == PharmacopoeiaDefinition.ReferencePosition.Even)
            {
                indices = new int[3] { 1, 3, 5 };
            }
            else
            {
                indices = new int[3] { 0, 2, 4 };
            }

            foreach (Plate plate in sample.Plates)
            {
                if (!plate.InvalidDiameters.Contains(indices[0]))
                {
                    meanreferences_List.Add(plate.Diameters[indices[0]]);
                }

                if (!plate.InvalidDiameters.Contains(indices[1]))
                {
                    meanreferences_List.Add(plate.Diameters[indices[1]]);
                }

                if (!plate.InvalidDiameters.Contains(indices[2]))
                {
                    meanreferences_List.Add(plate.Diameters[indices[2]]);
                }
            }

            return Pharmacopoeia.Pharmacopoeia.SD(meanreferences_List, mean);
        }

        private void CombineDataGridCells()
        {

        }

        private void ComputeSampleConcentration()
        {
            //Create a data grid table for Unknown samples
            DataTable equPotDataSource = GetEmptyEquivalentPotencyTable();

            //iterate the unknown table
            int repli = 0;
            // Each sample is assumed to have exactly Repetitions rows, so this reads only the
            // first row of each block. Every row in a block carries the same statistics.
            // Repetitions must be positive, or i never advances.
            for (int i = 0; i < MyPharmacopoeia.UnknownTable.Rows.Count; i += MyPharmacopoeia.Definition.Repetitions)
            {
                //Compute values
                DataRow r = equPotDataSource.NewRow();
                r["Unknown"] = MyPharmacopoeia.UnknownTable.Rows[i]["Standard"];
                r["Corrected_Mean"] = MyPharmacopoeia.UnknownTable.Rows[i]["Corrected_Mean"];
                // Inverts the fitted line Corrected_Mean = Beta[0] + Beta[1] * ln(C). With Beta =
                // {5, 3} and a corrected mean of 18.4, ln(C) = 13.4 / 3 = 4.467.
                double Ln_U = ((double.Parse(MyPharmacopoeia.UnknownTable.Rows[i]["Corrected_Mean"].ToString()) - MyPharmacopoeia.Beta[0])) / MyPharmacopoeia.Beta[1];
                r["LnU"] = Math.Round(Ln_U, 3);
                // C is computed from the unrounded ln(C), not from the rounded LnU cell. Example:
                // e^4.467 ≈ 87.07, which is 87.1 % against a RefConcentration of 100.
                double C_U = Math.Pow(Math.E, Ln_U);
                r["CU"] = Math.Round(C_U, 3);

                //Add Data to the second data grid
                r["Equ.Potency"] = Math.Round((C_U / MyPharmacopoeia.Definition.RefConcentration) * 100, 1);
                repli++;
                equPotDataSource.Rows.Add(r);

                equPotDataSource.AcceptChanges();
            }

            // Kept on the pharmacopoeia so the paint handler and later steps can read the
            // potencies.
            MyPharmacopoeia.UnknownResultsTable = equPotDataSource;
            this.dgvEquivalentPotency.DataSource = equPotDataSource;
            this.dgvEquivalentPotency_SetColumnHeaderTexts();
        }

        private void dgvEquivalentPotency_SetColumnHeaderTexts()
        {
            this.dgvEquivalentPotency.Columns["Unknown"].HeaderText = "Unknown";
            this.dgvEquivalentPotency.Columns["LnU"].HeaderText = "ln(C)";
            this.dgvEquivalentPotency.Columns["CU"].HeaderText = "C";
            this.dgvEquivalentPotency.Columns["Equ.Potency"].HeaderText = "Est. Potency (%)";
            this.dgvEquivalentPotency.Columns["Corrected_Mean"].HeaderText = "Corrected Mean (mm)";
        }

        private DataTable GetEmptyEquivalentPotencyTable()
        {
            DataTable t = new DataTable("EquivalentPotencyTable");
            t.Columns.Add(new DataColumn("Unknown", typeof(string)));
            t.Columns.Add(new DataColumn("LnU", typeof(double)));
            t.Columns.Add(new DataColumn("CU", typeof(double)));
            t.Columns.Add(new DataColumn("Equ.Potency", typeof(double)));
            t.Columns.Add(new DataColumn("Corrected_Mean", typeof(double)));

            return t;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            // Any exception ends painting silently, and the panel keeps whatever was drawn so far.
            try
            {
                //Compute origin of Cartesian coordinates inside the image
                //             Cartesian          graphic coordinates
                //              Y  |           0  -----------> x
                //                 |              |
                //                 |              |
                //                 |              |
                //            ------
                //                 |
                //                 |
                //                 |
                //             y  \|/
                Point p_origin = new Point(40, 15);

                //Compute rectangular workspace
                Rectangle recWorkSpace = new Rectangle(0, 0, this.panel1.Width, this.panel1.Height);

                //Must be a reasonable workspace
                if ((recWorkSpace.Width < 10) || (recWorkSpace.Height < 10))
                {
                    return;
                }

                // The beta returned here, not MyPharmacopoeia.Beta, places the unknown points on
                // the plot.
                double[] beta = Pharmacopoeia.Pharmacopoeia.PaintFittingLine(e.Graphics, recWorkSpace, MyPharmacopoeia.X, MyPharmacopoeia.Y, MyPharmacopoeia.Beta);

                if (MyPharmacopoeia.UnknownResultsTable != null)
                {
                    foreach (DataRow row in MyPharmacopoeia.UnknownResultsTable.Rows)
                    {
                        using (Pen apen = new Pen(Brushes.Red))
                        {
                            apen.Width = 1.0F;
                            // Both values were formatted with the current culture, and float.Parse
                            // reads them back with the same culture.
                            float valX = float.Parse(row["LnU"].ToString());
                            float valY = float.Parse(row["Corrected_Mean"].ToString());
                            // Points are shifted by the same axis minima as the fitted line, so
                            // they land on its coordinate frame.
                            Pharmacopoeia.Pharmacopoeia.DrawPoint(new PointF((float)(valX - Pharmacopoeia.Pharmacopoeia.axis_minX), (float)(valY - Pharmacopoeia.Pharmacopoeia.axis_minY)), e.Graphics, recWorkSpace, p_origin, beta[0], beta[1], apen, Brushes.Red, 5);
                        }
                    }
                }

            }
            catch
            {
                //continue!
            }
        }

        /// <summary>
        /// Draws each cell by hand so that per-sample columns appear merged across a sample's
        /// plates and excluded diameters show in coral.
        /// </summary>
        private void MergingCells_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            bool joinValues = false;
            bool isInvalid = false;

            try
            {
                if ((e.ColumnIndex >= 0) & (e.RowIndex >= 0))
                {
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Standard") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Concentration") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Mean") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "SD") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "PercentRSD") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Mean_Sample") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "SD_Sample") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "PercentRSD_Sample") joinValues = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Corrected_Mean") joinValues = true;

                    // The hidden _isInvalid cells must hold a bool. DBNull makes the cast throw,
                    // the catch below clears Handled, and the grid paints the cell itself.
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone1" && (bool)this.dgvResults.Rows[e.RowIndex].Cells["Zone1_isInvalid"].Value) isInvalid = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone2" && (bool)this.dgvResults.Rows[e.RowIndex].Cells["Zone2_isInvalid"].Value) isInvalid = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone3" && (bool)this.dgvResults.Rows[e.RowIndex].Cells["Zone3_isInvalid"].Value) isInvalid = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone4" && (bool)this.dgvResults.Rows[e.RowIndex].Cells["Zone4_isInvalid"].Value) isInvalid = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone5" && (bool)this.dgvResults.Rows[e.RowIndex].Cells["Zone5_isInvalid"].Value) isInvalid = true;
                    if (this.dgvResults.Columns[e.ColumnIndex].Name == "Zone6" && (bool)this.dgvResults.Rows[e.RowIndex].Cells["Zone6_isInvalid"].Value) isInvalid = true;

                    using (SolidBrush gridBrush = new SolidBrush(Color.White))
                    {
                        // The white fill goes first so joined cells that skip Paint come out blank
                        // instead of showing stale pixels.
                        e.Graphics.FillRectangle(gridBrush, e.CellBounds);
                        if (isInvalid)
                        {
                            using (SolidBrush gridBrushSelcted = new SolidBrush(Color.LightCoral))
                            {
                                e.Graphics.FillRectangle(gridBrushSelcted, e.CellBounds);
                                // Background is left out of the paint parts so the coral fill
                                // stays visible.
                                e.Paint(e.CellBounds, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                                e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top));
                            }
                        }
                        else
                        {
                            // Row 0 of each block of Repetitions rows paints all columns and draws
                            // the block's top border. This also relies on every sample having
                            // exactly Repetitions rows.
                            if (e.RowIndex % MyPharmacopoeia.Definition.Repetitions == 0)
                            {
                                e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                                e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top));
                            }
                            else
                            {
                                // Joined columns are left white on later rows of a block, with no
                                // top border, so a per-sample value shows once and reads as one
                                // tall cell.
                                if (!joinValues)
                                {
                                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                                    e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top));
                                }
                            }
                        }
                        e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left, e.CellBounds.Bottom));
                        e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Bottom));
                    }
                    // Stops the grid from drawing the cell again over the custom painting.
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            catch
            {
                //continue!
                e.Handled = false;
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (Activity != null)
            {
                // Activity is raised before the invalid-value check and before the dialog closes.
                Activity();
            }
            // The warning does not block: OK is still returned after it is shown.
            if (MyPharmacopoeia.ComputeGlobalUnknownInvalidDiameters() > 0)
            {
                MessageBox.Show(this, Resources.LackOfValues);
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (Activity != null)
            {
                Activity();
            }
            // Button.OnClick has already set the designer's Cancel before raising Click, so this
            // value replaces it and the caller sees Retry.
            this.DialogResult = DialogResult.Retry;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.dgvEquivalentPotency = new System.Windows.Forms.DataGridView();
            this.panel1 = new global::Halos.UserControls.AuxiliaryForms.GraphPanel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.lblExcludeValuesIntructions = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEquivalentPotency)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvResults
            // 
            this.dgvResults.AccessibleRole = System.Windows.Forms.AccessibleRole.ScrollBar;
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvResults.Location = new System.Drawing.Point(12, 106);
            this.dgvResults.Name = "dgvResults";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvResults.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvResults.RowHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvResults.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvResults.Size = new System.Drawing.Size(980, 324);
            this.dgvResults.TabIndex = 1;
            // 
            // dgvEquivalentPotency
            // 
            this.dgvEquivalentPotency.AllowUserToAddRows = false;
            this.dgvEquivalentPotency.AllowUserToDeleteRows = false;
            this.dgvEquivalentPotency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvEquivalentPotency.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvEquivalentPotency.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEquivalentPotency.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvEquivalentPotency.Location = new System.Drawing.Point(12, 436);
            this.dgvEquivalentPotency.Name = "dgvEquivalentPotency";
            this.dgvEquivalentPotency.RowHeadersVisible = false;
            this.dgvEquivalentPotency.Size = new System.Drawing.Size(488, 214);
            this.dgvEquivalentPotency.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(506, 436);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(489, 214);
            this.panel1.TabIndex = 3;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Location = new System.Drawing.Point(1001, 49);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(188, 188);
            this.btnNext.TabIndex = 4;
            this.btnNext.Text = "NEXT";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrev.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrev.Location = new System.Drawing.Point(1001, 243);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(188, 188);
            this.btnPrev.TabIndex = 5;
            this.btnPrev.Text = "PREV";
            this.btnPrev.UseVisualStyleBackColor = true;
            // 
            // lblExcludeValuesIntructions
            // 
            this.lblExcludeValuesIntructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExcludeValuesIntructions.BackColor = System.Drawing.SystemColors.Info;
            this.lblExcludeValuesIntructions.Location = new System.Drawing.Point(12, 83);
            this.lblExcludeValuesIntructions.Name = "lblExcludeValuesIntructions";
            this.lblExcludeValuesIntructions.Size = new System.Drawing.Size(980, 20);
            this.lblExcludeValuesIntructions.TabIndex = 27;
            this.lblExcludeValuesIntructions.Text = "To exclude a value from the calculation, doble click on it";
            this.lblExcludeValuesIntructions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AntibioticPotencyTest_UnknownResults
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1199, 661);
            this.Controls.Add(this.lblExcludeValuesIntructions);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dgvEquivalentPotency);
            this.Controls.Add(this.dgvResults);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1200, 600);
            this.Name = "AntibioticPotencyTest_UnknownResults";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "AntibioticPotencyTest: Unknown Results";
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEquivalentPotency)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
