using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Halos.Pharmacopoeia;
using Halos.Properties;

namespace Halos.UserControls.AuxiliaryForms
{
    public partial class AntibioticPotencyTest_StandardResults : Form, IAntibioticPotencyTest_Step
    {
        /// <summary>
        /// This step form lists standard results per sample and replicate. Values change only
        /// through exclusions: double-clicking a zone toggles it in the plate's InvalidDiameters,
        /// and everything is recomputed from the plates.
        /// </summary>
        Pharmacopoeia.Pharmacopoeia _myPharmacopoeia;
        public Pharmacopoeia.Pharmacopoeia MyPharmacopoeia
        {
            get
            {
                return _myPharmacopoeia;
            }
            set
            {
                _myPharmacopoeia = value;
                // The paint and grid handlers read MyPharmacopoeia, so they are attached only once
                // it is set.
                panel1.Paint += panel1_Paint;
                RefreshAll();
                dgvResults.CellPainting += MergingCells_CellPainting;
                dgvResults.CellDoubleClick += dgvResults_CellDoubleClick;
            }
        }

        #region RefreshMethods

        void RefreshAll()
        {
            // Order matters here. RefreshDataGrid sets StandardTable and CorrectionPoint, which
            // ComputeFitLine reads, and ComputeFitLine sets Correlation, which is shown below.
            RefreshDataGrid();
            MyPharmacopoeia.Beta = ComputeFitLine();
            // Beta[1] is the slope and Beta[0] is the intercept.
            txtFittingLine.Text = "y = " + MyPharmacopoeia.Beta[1].ToString("0.000") + " x + " + MyPharmacopoeia.Beta[0].ToString("0.000");
            txtCorrelationCoefficient.Text = MyPharmacopoeia.Correlation.ToString("0.0000");
            // This makes panel1_Paint redraw with the new X, Y and Beta.
            panel1.Invalidate();
        }

        private void dgvResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report an index of -1.
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0))
            {
                return;
            }

            // Column ZoneN maps to diameter index N-1. A click on any other column changes nothing
            // but still recomputes below.
            if (dgvResults.Columns[e.ColumnIndex].Name == "Zone1")
            {
                foreach (Pharmacopoeia.Sample standard in from Pharmacopoeia.Sample standard in MyPharmacopoeia.Definition.Samples
                                                          let standardName = dgvResults.Rows[e.RowIndex].Cells["Standard"].Value.ToString()
                                                          where standard.Id == standardName
                                                          select standard)
                {
                    long repetition = (long)dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                    // Plates are indexed from zero while Repli counts from 1. The cast needs Repli
                    // to stay an Int64 column, because a boxed value unboxes only to its exact
                    // type.
                    if (standard.Plates[repetition - 1].InvalidDiameters.Contains(0))
                    {
                        // This toggles the zone. An excluded diameter is restored only if it is
                        // above zero, so a zero or negative reading stays excluded. Otherwise the
                        // value becomes excluded.
                        if (standard.Plates[repetition - 1].Diameters[0] > 0)
                        {
                            standard.Plates[repetition - 1].InvalidDiameters.Remove(0);
                        }
                    }
                    else
                    {
                        standard.Plates[repetition - 1].InvalidDiameters.Add(0);
                    }

                }
            }
            else if (dgvResults.Columns[e.ColumnIndex].Name == "Zone2")
            {
                foreach (Pharmacopoeia.Sample standard in from Pharmacopoeia.Sample standard in MyPharmacopoeia.Definition.Samples
                                                          let standardName = dgvResults.Rows[e.RowIndex].Cells["Standard"].Value
                                                          where ReferenceEquals(standard.Id, standardName)
                                                          select standard)
                {
                    long repetition = (long)dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                    if (standard.Plates[repetition - 1].InvalidDiameters.Contains(1))
                    {
                        if (standard.Plates[repetition - 1].Diameters[1] > 0)
                        {
                            standard.Plates[repetition - 1].InvalidDiameters.Remove(1);
                        }
                    }
                    else
                    {
                        standard.Plates[repetition - 1].InvalidDiameters.Add(1);
                    }

                }
            }
            else if (dgvResults.Columns[e.ColumnIndex].Name == "Zone3")
            {
                foreach (Pharmacopoeia.Sample standard in from Pharmacopoeia.Sample standard in MyPharmacopoeia.Definition.Samples
                                                          let standardName = dgvResults.Rows[e.RowIndex].Cells["Standard"].Value
                                                          where ReferenceEquals(standard.Id, standardName)
                                                          select standard)
                {
                    long repetition = (long)dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                    if (standard.Plates[repetition - 1].InvalidDiameters.Contains(2))
                    {
                        if (standard.Plates[repetition - 1].Diameters[2] > 0)
                        {
                            standard.Plates[repetition - 1].InvalidDiameters.Remove(2);
                        }
                    }
                    else
                    {
                        standard.Plates[repetition - 1].InvalidDiameters.Add(2);
                    }

                }
            }
            else if (dgvResults.Columns[e.ColumnIndex].Name == "Zone4")
            {
                foreach (Pharmacopoeia.Sample standard in from Pharmacopoeia.Sample standard in MyPharmacopoeia.Definition.Samples
                                                          let standardName = dgvResults.Rows[e.RowIndex].Cells["Standard"].Value
                                                          where ReferenceEquals(standard.Id, standardName)
                                                          select standard)
                {
                    long repetition = (long)dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                    if (standard.Plates[repetition - 1].InvalidDiameters.Contains(3))
                    {
                        if (standard.Plates[repetition - 1].Diameters[3] > 0)
                        {
                            standard.Plates[repetition - 1].InvalidDiameters.Remove(3);
                        }
                    }
                    else
                    {
                        standard.Plates[repetition - 1].InvalidDiameters.Add(3);
                    }

                }
            }
            else if (dgvResults.Columns[e.ColumnIndex].Name == "Zone5")
            {
                foreach (Pharmacopoeia.Sample standard in from Pharmacopoeia.Sample standard in MyPharmacopoeia.Definition.Samples
                                                          let standardName = dgvResults.Rows[e.RowIndex].Cells["Standard"].Value
                                                          where ReferenceEquals(standard.Id, standardName)
                                                          select standard)
                {
                    long repetition = (long)dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                    if (standard.Plates[repetition - 1].InvalidDiameters.Contains(4))
                    {
                        if (standard.Plates[repetition - 1].Diameters[4] > 0)
                        {
                            standard.Plates[repetition - 1].InvalidDiameters.Remove(4);
                        }
                    }
                    else
                    {
                        standard.Plates[repetition - 1].InvalidDiameters.Add(4);
                    }

                }
            }
            else if (dgvResults.Columns[e.ColumnIndex].Name == "Zone6")
            {
                foreach (Pharmacopoeia.Sample standard in from Pharmacopoeia.Sample standard in MyPharmacopoeia.Definition.Samples
                                                          let standardName = dgvResults.Rows[e.RowIndex].Cells["Standard"].Value
                                                          where ReferenceEquals(standard.Id, standardName)
                                                          select standard)
                {
                    long repetition = (long)dgvResults.Rows[e.RowIndex].Cells["Repli"].Value;
                    if (standard.Plates[repetition - 1].InvalidDiameters.Contains(5))
                    {
                        if (standard.Plates[repetition - 1].Diameters[5] > 0)
                        {
                            standard.Plates[repetition - 1].InvalidDiameters.Remove(5);
                        }
                    }
                    else
                    {
                        standard.Plates[repetition - 1].InvalidDiameters.Add(5);
                    }

                }
            }
            // This rebuilds the table, means, correction point and line, so the exclusion takes
            // effect in all of them.
            RefreshAll();
        }

        #endregion

        /// <summary>
        /// This constructor does no calculation. Values appear only after a pharmacopoeia is
        /// assigned through MyPharmacopoeia or SetPharmacopoeia.
        /// </summary>
        public AntibioticPotencyTest_StandardResults()
        {
            InitializeComponent();
            this.Text = string.Format("{0}: {1}", Resources.AntibioticPotencyTest, Resources.AntibioticPotencyTestStandardResults);
            lblExcludeValuesIntructions.Text = Resources.ToExcludeAValueFromCalculation;
            lblReferenceName.Text = Resources.Reference + ":";
            lblCorrectionPoint.Text = Resources.CorrectionPoint + ":";
            lblFittingLine.Text = Resources.FittingLine + ":";
            lblCorrelationCoefficient.Text = Resources.CorrelationCoefficient + ":";
            btnNext.Text = Resources.Next;
            btnPrev.Text = Resources.Prev;

            btnNext.Click += btnNext_Click;
            btnPrev.Click += btnPrev_Click;
        }

        public AntibioticPotencyTest_StandardResults(Pharmacopoeia.Pharmacopoeia pharmacopoeia)
            : this()
        {
            MyPharmacopoeia = pharmacopoeia;
        }

        #region IAntibioticPotencyTest_Step Members

        public void SetPharmacopoeia(Pharmacopoeia.Pharmacopoeia pharmacopoeia)
        {
            MyPharmacopoeia = pharmacopoeia;
        }

        public Pharmacopoeia.Pharmacopoeia GetPharmacopoeia()
        {
            return MyPharmacopoeia;
        }

        #endregion

        #region Calculate Stages

        void RefreshDataGrid()
        {
            DataTable table = GetEmptyStandardResultsTable();
            // RefreshDataGrid runs after every exclusion, so the sum restarts from zero each time.
            MyPharmacopoeia.CorrectionPoint = 0.0;
            foreach (Pharmacopoeia.Sample sample in MyPharmacopoeia.Definition.Samples)
            {
                if (!sample.IsReference)
                {
                    double stdMean = GetMeanFromSample(sample, MyPharmacopoeia.Definition.RefPosition);
                    MyPharmacopoeia.CorrectionPoint += stdMean;
                    double stdSD = GetSDFromSample(sample, stdMean, MyPharmacopoeia.Definition.RefPosition);
                    // This is the relative SD as a percent, rounded to two places: SD 0.5 over
                    // mean 20 gives 2.5. A zero mean gives NaN or infinity.
                    double stdPercentRSD = Math.Round((100d * (stdSD / stdMean)), 2);

                    // Sample zones use the parity opposite to the reference zones.
                    Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition samplePosition = MyPharmacopoeia.Definition.RefPosition == Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Even ? Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Odd : Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Even;
                    double smpMean = GetMeanFromSample(sample, samplePosition);
                    double smpSD = GetSDFromSample(sample, smpMean, samplePosition);
                    double smpPercentRSD = Math.Round((100d * (smpSD / smpMean)), 2);

                    int repetition = 0;
                    foreach (Plate plate in sample.Plates)
                    {
                        repetition = repetition + 1;
                        DataRow row = table.NewRow();
                        row["Standard"] = sample.Id;
                        row["Concentration"] = sample.Concentration;
                        row["Repli"] = repetition;
                        row["Zone1"] = Math.Round(plate.Diameters[0], 2);
                        if (plate.InvalidDiameters.Contains(0))
                        {
                            row["Zone1_isInvalid"] = true;
                        }
                        else
                        {
                            row["Zone1_isInvalid"] = false;
                        }

                        row["Zone3"] = Math.Round(plate.Diameters[2], 2);
                        if (plate.InvalidDiameters.Contains(2))
                        {
                            row["Zone3_isInvalid"] = true;
                        }
                        else
                        {
                            row["Zone3_isInvalid"] = false;
                        }

                        row["Zone5"] = Math.Round(plate.Diameters[4], 2);
                        if (plate.InvalidDiameters.Contains(4))
                        {
                            row["Zone5_isInvalid"] = true;
                        }
                        else
                        {
                            row["Zone5_isInvalid"] = false;
                        }

                        // The per-sample statistics repeat on every replicate row, and the cell
                        // painting shows them only on the first.
                        row["Mean"] = Math.Round(stdMean, 3);
                        row["SD"] = Math.Round(stdSD, 3);
                        row["PercentRSD"] = stdPercentRSD;
                        row["Zone2"] = Math.Round(plate.Diameters[1], 2);
                        if (plate.InvalidDiameters.Contains(1))
                        {
                            row["Zone2_isInvalid"] = true;
                        }
                        else
                        {
                            row["Zone2_isInvalid"] = false;
                        }

                        row["Zone4"] = Math.Round(plate.Diameters[3], 2);
                        if (plate.InvalidDiameters.Contains(3))
                        {
                            row["Zone4_isInvalid"] = true;
                        }
                        else
                        {
                            row["Zone4_isInvalid"] = false;
                        }

                        row["Zone6"] = Math.Round(plate.Diameters[5], 2);
                        if (plate.InvalidDiameters.Contains(5))
                        {
                            row["Zone6_isInvalid"] = true;
                        }
                        else
                        {
                            row["Zone6_isInvalid"] = false;
                        }

                        row["Mean_Sample"] = Math.Round(smpMean, 3);
                        row["SD_Sample"] = Math.Round(smpSD, 3);
                        row["PercentRSD_Sample"] = smpPercentRSD;

                        table.Rows.Add(row);
                    }

                    table.AcceptChanges();
                    sample.Mean = stdMean;
                    sample.Mean_sample = smpMean;
                    sample.Sd = stdSD;
                    sample.Sd_sample = smpSD;
                    sample.PercentRSD = stdPercentRSD;
                    sample.PercentRSD_sample = smpPercentRSD;
                }
            }

            // This averages the reference means of the non-reference samples and divides by the
            // sample count minus one, so exactly one entry in Samples is expected to be the
            // reference. Example: reference means 20.1, 20.3 and 20.5 among four samples give 60.9
            // / 3 = 20.3. A divisor of zero gives NaN or infinity in double arithmetic instead of
            // throwing.
            MyPharmacopoeia.CorrectionPoint = MyPharmacopoeia.CorrectionPoint / (MyPharmacopoeia.Definition.Samples.Count() - 1);
            foreach (DataRow row in table.Rows)
            {
                // This runs in a second pass because CorrectionPoint is final only after every
                // sample's reference mean has been summed. It uses the means already rounded to
                // three places in the table. Example: sample mean 18.400, reference mean 20.500
                // and correction point 20.300 give 18.400 - (20.500 - 20.300) = 18.200.
                row["Corrected_Mean"] = Math.Round((double)row["Mean_Sample"] - ((double)row["Mean"] - MyPharmacopoeia.CorrectionPoint), 3);
            }

            table.AcceptChanges();
            txtCorrectionPoint.Text = MyPharmacopoeia.CorrectionPoint.ToString("0.000");
            // The reference name comes from the first sample, so Samples must not be empty.
            txtReferenceName.Text = MyPharmacopoeia.Definition.Samples[0].ReferenceName;
            dgvResults.DataSource = table;
            // Columns are generated from the table when DataSource is set, so headers can only be
            // changed after that.
            dgvResults_SetColumnHeaderTexts();
            // This is assigned last. ComputeFitLine reads this table and relies on its row order.
            MyPharmacopoeia.StandardTable = table;
        }

        void dgvResults_SetColumnHeaderTexts()
        {
            dgvResults.Columns["Standard"].HeaderText = "Standard";
            dgvResults.Columns["Concentration"].HeaderText = "Concentration";
            dgvResults.Columns["Repli"].HeaderText = "Replicate";
            dgvResults.Columns["Zone1"].HeaderText = "Ref Zone 1 (mm)";
            dgvResults.Columns["Zone3"].HeaderText = "Ref Zone 3 (mm)";
            dgvResults.Columns["Zone5"].HeaderText = "Ref Zone 5 (mm)";
            dgvResults.Columns["Mean"].HeaderText = "Ref Mean (mm)";
            dgvResults.Columns["SD"].HeaderText = "Ref SD";
            dgvResults.Columns["PercentRSD"].HeaderText = "Ref %RSD";
            dgvResults.Columns["Zone2"].HeaderText = "Smp Zone 2 (mm)";
            dgvResults.Columns["Zone4"].HeaderText = "Smp Zone 4 (mm)";
            dgvResults.Columns["Zone6"].HeaderText = "Smp Zone 6 (mm)";
            dgvResults.Columns["Mean_Sample"].HeaderText = "Smp Mean";
            dgvResults.Columns["SD_Sample"].HeaderText = "Smp SD";
            dgvResults.Columns["PercentRSD_Sample"].HeaderText = "Smp %RSD";
            dgvResults.Columns["Corrected_Mean"].HeaderText = "Corrected Mean (mm)";
            // These columns are hidden but kept, because MergingCells_CellPainting reads them to
            // colour excluded cells.
            dgvResults.Columns["Zone1_isInvalid"].Visible = false;
            dgvResults.Columns["Zone2_isInvalid"].Visible = false;
            dgvResults.Columns["Zone3_isInvalid"].Visible = false;
            dgvResults.Columns["Zone4_isInvalid"].Visible = false;
            dgvResults.Columns["Zone5_isInvalid"].Visible = false;
            dgvResults.Columns["Zone6_isInvalid"].Visible = false;
        }

        DataTable GetEmptyStandardResultsTable()
        {
            DataTable standardResultsTable = new DataTable("StandardResultsTable");
            // Column order sets the display order: reference zones 1, 3 and 5 with their
            // statistics, then sample zones 2, 4 and 6 with theirs. Other methods look these names
            // up by string.
            DataColumn myDataColumn = new DataColumn("Standard", typeof(string));
            standardResultsTable.Columns.Add(myDataColumn);
            standardResultsTable.Columns.Add(new DataColumn("Concentration", typeof(double)));
            // This is Int64 to match the (long) unboxing in dgvResults_CellDoubleClick.
            standardResultsTable.Columns.Add(new DataColumn("Repli", typeof(Int64)));
            standardResultsTable.Columns.Add(new DataColumn("Zone1", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone1_isInvalid", typeof(bool)));
            standardResultsTable.Columns.Add(new DataColumn("Zone3", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone3_isInvalid", typeof(bool)));
            standardResultsTable.Columns.Add(new DataColumn("Zone5", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone5_isInvalid", typeof(bool)));
            standardResultsTable.Columns.Add(new DataColumn("Mean", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("SD", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("PercentRSD", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone2", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone2_isInvalid", typeof(bool)));
            standardResultsTable.Columns.Add(new DataColumn("Zone4", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone4_isInvalid", typeof(bool)));
            standardResultsTable.Columns.Add(new DataColumn("Zone6", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Zone6_isInvalid", typeof(bool)));
            standardResultsTable.Columns.Add(new DataColumn("Mean_Sample", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("SD_Sample", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("PercentRSD_Sample", typeof(double)));
            standardResultsTable.Columns.Add(new DataColumn("Corrected_Mean", typeof(double)));

            return standardResultsTable;
        }

        double GetMeanFromSample(Pharmacopoeia.Sample sample, Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition parity)
        {
            List<double> values = new List<double>();
            // Even selects zero-based diameters 1, 3 and 5 (columns Zone2, Zone4, Zone6), and Odd
            // selects 0, 2 and 4. Excluded diameters are skipped, so a plate adds zero to three
            // values.
            int[] zonesIndexs = parity == Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Even ? new[] { 1, 3, 5 } : new[] { 0, 2, 4 };
            foreach (Plate plate in sample.Plates)
            {
                if (!plate.InvalidDiameters.Contains(zonesIndexs[0]))
                {
                    values.Add(plate.Diameters[zonesIndexs[0]]);
                }

                if (!plate.InvalidDiameters.Contains(zonesIndexs[1]))
                {
                    values.Add(plate.Diameters[zonesIndexs[1]]);
                }

                if (!plate.InvalidDiameters.Contains(zonesIndexs[2]))
                {
                    values.Add(plate.Diameters[zonesIndexs[2]]);
                }
            }

            return Pharmacopoeia.Pharmacopoeia.Mean(values);
        }

        double GetSDFromSample(Pharmacopoeia.Sample sample, double mean, Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition parity)
        {
            List<double> values = new List<double>();
            // This must pick the same diameters as GetMeanFromSample, since the mean passed in was
            // computed from them.
            int[] zonesIndexs = parity == Pharmacopoeia.PharmacopoeiaDefinition.ReferencePosition.Even ? new[] { 1, 3, 5 } : new[] { 0, 2, 4 };
            foreach (Plate plate in sample.Plates)
            {
                if (!plate.InvalidDiameters.Contains(zonesIndexs[0]))
                {
                    values.Add(plate.Diameters[zonesIndexs[0]]);
                }

                if (!plate.InvalidDiameters.Contains(zonesIndexs[1]))
                {
                    values.Add(plate.Diameters[zonesIndexs[1]]);
                }

                if (!plate.InvalidDiameters.Contains(zonesIndexs[2]))
                {
                    values.Add(plate.Diameters[zonesIndexs[2]]);
                }
            }

            return Pharmacopoeia.Pharmacopoeia.SD(values, mean);
        }

        double[] ComputeFitLine()
        {
            double[] result = new double[2];
            // There is one point per sample group plus one extra slot for the reference point
            // added after the loop. With integer division, 9 rows and Repetitions 3 give 3 + 1 = 4
            // points. The row count must be a whole multiple of Repetitions and each group's rows
            // must be contiguous, which RefreshDataGrid gives when every sample has Repetitions
            // plates.
            int nRows = 1 + (MyPharmacopoeia.StandardTable.Rows.Count / MyPharmacopoeia.Definition.Repetitions);
            double[] x = new double[nRows];
            double[] y = new double[nRows];
            double sumX = 0;
            double sumY = 0;
            double numeradorImagenTemporal = 0;
            double denominadorImagenTemporal = 0;
            double sumXY = 0;
            double sumXSquared = 0;
            double sumYSquared = 0;
            double meanX = 0;
            double meanY = 0;
            int i = 0;
            // Only the first row of each group is read, since concentration and corrected mean are
            // the same on every replicate row of a sample.
            for (int ir = 0; ir < MyPharmacopoeia.StandardTable.Rows.Count; ir += MyPharmacopoeia.Definition.Repetitions)
            {
                // This is the natural log. A concentration of zero gives negative infinity and a
                // negative one gives NaN, and either spreads to slope, intercept and correlation.
                x[i] = Math.Log((double)MyPharmacopoeia.StandardTable.Rows[ir]["Concentration"], Math.E);
                y[i] = (double)MyPharmacopoeia.StandardTable.Rows[ir]["Corrected_Mean"];
                sumX += x[i];
                sumY += y[i];
                i++;
            }

            // The reference concentration is fitted at the correction point, so the averaged
            // reference response is one of the fitted points.
            x[i] = Math.Log(MyPharmacopoeia.Definition.RefConcentration, Math.E);
            y[i] = MyPharmacopoeia.CorrectionPoint;
            sumX += x[i];
            sumY += y[i];
            meanX = sumX / nRows;
            meanY = sumY / nRows;
            sumX = 0;
            sumY = 0;
            for (i = 0; i < nRows; i++)
            {
                // The least-squares slope is the sum of cross deviations over the sum of squared x
                // deviations. If all x are equal the denominator is zero and the slope becomes NaN
                // or infinity.
                numeradorImagenTemporal += (x[i] - meanX) * (y[i] - meanY);
                denominadorImagenTemporal += Math.Pow((x[i] - meanX), 2);
                sumXY += (x[i] * y[i]);
                sumXSquared += (x[i] * x[i]);
                sumYSquared += (y[i] * y[i]);
            }

            // From here on these variables hold the population covariance and the standard
            // deviations, E[xy] - meanX*meanY and sqrt(E[x²] - meanX²), not sums.
            sumXY = (sumXY / nRows) - (meanX * meanY);
            sumXSquared = Math.Sqrt((sumXSquared / nRows) - (Math.Pow(meanX, 2)));
            sumYSquared = Math.Sqrt((sumYSquared / nRows) - (Math.Pow(meanY, 2)));
            // This is the Pearson coefficient from those population moments. A constant x or y
            // makes the divisor zero.
            MyPharmacopoeia.Correlation = sumXY / (sumXSquared * sumYSquared);
            result[1] = numeradorImagenTemporal / denominadorImagenTemporal;
            // The intercept makes the line pass through (meanX, meanY).
            result[0] = meanY - result[1] * meanX;
            // panel1_Paint draws these points together with Beta.
            MyPharmacopoeia.X = x;
            MyPharmacopoeia.Y = y;
            return result;
        }

        #endregion

        void panel1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Rectangle destinationRect = new Rectangle(0, 0, panel1.Width, panel1.Height);

                // Too small to do anything with
                if ((destinationRect.Width < 10) || (destinationRect.Height < 10))
                {
                    return;
                }

                // Exceptions are swallowed, so a failure while drawing leaves the panel as it is.
                Pharmacopoeia.Pharmacopoeia.PaintFittingLine(e.Graphics, destinationRect, MyPharmacopoeia.X, MyPharmacopoeia.Y, MyPharmacopoeia.Beta);
            }
            catch
            {
                // ignored
            }
        }

        void MergingCells_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            bool hideContentFormatting = false;
            bool markAsInvalid = false;
            try
            {
                if ((e.ColumnIndex >= 0) & (e.RowIndex >= 0))
                {
                    if (dgvResults.Columns[e.ColumnIndex].Name == "Standard")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "Concentration")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "Mean")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "SD")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "PercentRSD")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "Mean_Sample")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "SD_Sample")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "PercentRSD_Sample")
                    {
                        hideContentFormatting = true;
                    }

                    if (dgvResults.Columns[e.ColumnIndex].Name == "Corrected_Mean")
                    {
                        hideContentFormatting = true;
                    }

                    // The Zone#_isInvalid columns are hidden but still in the grid, so their
                    // values can be read here.
                    if ((dgvResults.Columns[e.ColumnIndex].Name == "Zone1") && (bool)dgvResults.Rows[e.RowIndex].Cells["Zone1_isInvalid"].Value)
                    {
                        markAsInvalid = true;
                    }

                    if ((dgvResults.Columns[e.ColumnIndex].Name == "Zone2") && (bool)dgvResults.Rows[e.RowIndex].Cells["Zone2_isInvalid"].Value)
                    {
                        markAsInvalid = true;
                    }

                    if ((dgvResults.Columns[e.ColumnIndex].Name == "Zone3") && (bool)dgvResults.Rows[e.RowIndex].Cells["Zone3_isInvalid"].Value)
                    {
                        markAsInvalid = true;
                    }

                    if ((dgvResults.Columns[e.ColumnIndex].Name == "Zone4") && (bool)dgvResults.Rows[e.RowIndex].Cells["Zone4_isInvalid"].Value)
                    {
                        markAsInvalid = true;
                    }

                    if ((dgvResults.Columns[e.ColumnIndex].Name == "Zone5") && (bool)dgvResults.Rows[e.RowIndex].Cells["Zone5_isInvalid"].Value)
                    {
                        markAsInvalid = true;
                    }

                    if ((dgvResults.Columns[e.ColumnIndex].Name == "Zone6") && (bool)dgvResults.Rows[e.RowIndex].Cells["Zone6_isInvalid"].Value)
                    {
                        markAsInvalid = true;
                    }

                    // The cell is filled white first so anything not repainted below stays blank.
                    using (SolidBrush brush = new SolidBrush(Color.White))
                    {
                        e.Graphics.FillRectangle(brush, e.CellBounds);

                        // An excluded zone is drawn over coral on any row. The Background part is
                        // left out so the coral stays visible.
                        if (markAsInvalid)
                        {
                            using (SolidBrush cellBrush = new SolidBrush(Color.LightCoral))
                            {
                                e.Graphics.FillRectangle(cellBrush, e.CellBounds);
                                e.Paint(e.CellBounds, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                                e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top));
                            }
                        }
                        else
                        {
                            // A sample's rows are contiguous and each group has Repetitions rows,
                            // so a remainder of zero marks the first replicate. That row draws
                            // everything plus a top border as the group separator. On the other
                            // rows the flagged columns stay white, so a per-sample value shows
                            // once and looks like one merged cell. A Repetitions of zero throws
                            // here, and the catch falls back to default painting.
                            if ((e.RowIndex % MyPharmacopoeia.Definition.Repetitions) == 0)
                            {
                                e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                                e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top));
                            }
                            else if (!hideContentFormatting)
                            {
                                e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                                e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top));
                            }
                        }

                        e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left, e.CellBounds.Bottom));
                        e.Graphics.DrawLine(Pens.Black, new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Top), new Point(e.CellBounds.Left + e.CellBounds.Width, e.CellBounds.Bottom));
                    }

                    // This stops the grid from painting over the custom drawing. Header cells,
                    // with a negative index, keep the default painting.
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            catch
            {
                // Any failure falls back to the grid's own painting for this cell.
                e.Handled = false;
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Activity?.Invoke();

            // The warning does not stop the step, and the dialog still closes with OK.
            if (MyPharmacopoeia.ComputeGlobalStandardsInvalidDiameters() > 0)
            {
                MessageBox.Show(this, Resources.LackOfValues);
            }

            DialogResult = DialogResult.OK;
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            Activity?.Invoke();

            // The designer gives btnPrev DialogResult.Cancel, but Button applies that before
            // raising Click, so Retry is what the caller gets, also when Escape triggers the
            // button.
            DialogResult = DialogResult.Retry;
        }

        public event Action Activity;
    }
}
