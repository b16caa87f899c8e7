using Halos;
using Halos.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Halos.UserControls
{
    public class ctrlPlateView : UserControl
    {
        private Pharmacopoeia.Sample _sample;
        private int _repetition;

        public Pharmacopoeia.Sample Sample
        {
            get { return _sample; }
            // The field is set first because the SampleName and ReferenceName setters write back
            // through Sample. Passing null throws here.
            set
            {
                _sample = value;
                SampleName = value.Id;
                ReferenceName = value.ReferenceName;
            }
        }

        public string SampleName
        {
            // Reading this, ReferenceName, or Repetition's label refresh needs Sample to be set,
            // so assign Sample before Repetition.
            get { return this.Sample.Id; }
            set { this.Sample.Id = value; this.RefreshIdentificationLabel(); }
        }

        public string ReferenceName
        {
            get { return this.Sample.ReferenceName; }
            set { this.Sample.ReferenceName = value; this.RefreshIdentificationLabel(); }
        }
        public int Repetition
        {
            get { return _repetition; }
            set { _repetition = value; this.RefreshIdentificationLabel(); }
        }

        public void RefreshIdentificationLabel()
        {
            // Gives, for example, "S1-RefA(2)" for sample "S1", reference "RefA", repetition 2.
            this.lblSampleName.Text = this.SampleName + "-" + this.ReferenceName + "(" + this.Repetition.ToString()+")";
        }

        public ctrlPlateView()
        {
            InitializeComponent();
            // The label and the image panel share both handlers, so a plate can be dropped on
            // either one.
            this.lblComments.DragEnter += lblComments_DragEnter;
            this.lblComments.DragDrop += lblComments_DragDrop;
            this.panel1.DragDrop += lblComments_DragDrop;
            panel1.DragEnter += lblComments_DragEnter;
        }

        private void lblComments_DragEnter(object sender, DragEventArgs e)
        {
            // Only drags carrying the plate dictionary are offered as a copy.
            e.Effect = e.Data.GetDataPresent(typeof(Dictionary<string, object>)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void lblComments_DragDrop(object sender, DragEventArgs e)
        {
            // The drop must carry a Dictionary<string, object> with the keys imagesStorage,
            // resultsStorage, Id, PlateId and Comment. Any other payload makes the lookups below
            // throw.
            Dictionary<string, object> data = e.Data.GetData(typeof(Dictionary<string,object>)) as Dictionary<string, object>;
            IStorage plateStorage = (IStorage)data["imagesStorage"];
            IStorage resultsStorage = (IStorage)data["resultsStorage"];

            Point targetLocationClient = this.PointToClient(new Point(e.X, e.Y));

            int resultId = int.Parse(data["Id"].ToString());

            lblComments.Text = "Plate Id: " + data["PlateId"] + "\n" +
                               "Comment: " + data["Comment"] + "\n" +
                               "Result Group: " + resultsStorage.ReadString("select ResultsGroup.Name from processResults join ResultsGroup on processResults.ResultsGroup = ResultsGroup.Id where processResults.Id = " + resultId +";");

            string GUID = resultsStorage.ReadString("SELECT GUID FROM ProcessResults Where Id = " + resultId + ";");
            // Single quotes are doubled so the GUID can sit inside a quoted SQL literal. A null
            // GUID becomes an empty string.
            string quotedGuid = (GUID ?? string.Empty).Replace("'", "''");

            using (DataTable dataTable = plateStorage.ReadTable("CapturedImage", "Select * from Images where ImageType='Captured' and ProcessResultGUID='" + quotedGuid + "';"))
            {
                // At least one captured image must exist for the GUID, and only the first row is
                // used. The same holds for the processed image below.
                byte[] cByte = (byte[])dataTable.Rows[0]["Image"];
                MemoryStream ms = new MemoryStream(cByte);
                Bitmap newImage = (Bitmap)Bitmap.FromStream(ms);
                
                using (DataTable diameters = resultsStorage.ReadTable("diameters", "Select D01, D02, D03, D04 , D05, D06 From processResults where processResults.Id = " + resultId + ";"))                                                                        
                {
                    using (DataTable dataTableProcess = plateStorage.ReadTable(
                    "ProcessedImage",
                    "Select * from Images where ImageType='ResultsProcess' and ProcessResultGUID='" + quotedGuid + "';"))
                    {
                        byte[] cByteProcess = (byte[])dataTableProcess.Rows[0]["Image"];
                        MemoryStream msProcess = new MemoryStream(cByteProcess);
                        Bitmap newProcessedImage = (Bitmap)Bitmap.FromStream(msProcess);

                        // Draws the processd Image above the captured image!
                        Graphics gpd = Graphics.FromImage(newImage);
                        // The processed image is stretched to the captured image's size, so the
                        // overlay lines up even if the two sizes differ.
                        gpd.DrawImage(newProcessedImage, new Rectangle(0, 0, newImage.Width, newImage.Height));
                        gpd.Dispose();
                        newProcessedImage.Dispose();

                        // Paints a black circular mask to hide the scale ruler around the plate.
                        Halos.PaintRoudMask(
                            newImage,
                            new Point(0, 0),
                            (int)(0.9 * newImage.Width),
                            Color.FromKnownColor(KnownColor.Black));

                        // Draws the reference marks on the resultant image.
                        PaintReferenceMarks(
                            newImage,
                            new Point(0, 0),
                            (int)(0.9 * newImage.Width),
                            Color.FromKnownColor(KnownColor.FloralWhite));

                        // Show the image on the user control
                        Image previousImage = panel1.BackgroundImage;
                        panel1.BackgroundImage = newImage;
                        if (previousImage != null) previousImage.Dispose();

                        //Grava valores dos diamentros
                        Sample.Plates[Repetition - 1] = new Pharmacopoeia.Plate(); //Criando uma nova placa

                        //Setando GUID
                        Sample.Plates[Repetition - 1].GUID = GUID;

                        //Setando ID de processResult
                        Sample.Plates[Repetition - 1].Id = int.Parse(data["Id"].ToString());

                        // Columns D01 to D06 map to Diameters[0] to Diameters[5]. A NULL column
                        // leaves that entry at whatever the new Plate starts with.
                        if (diameters.Rows[0]["D01"] != DBNull.Value)
                        {
                            Sample.Plates[Repetition - 1].Diameters[0] = double.Parse(diameters.Rows[0]["D01"].ToString());
                        }

                        if (diameters.Rows[0]["D02"] != DBNull.Value)
                        {
                            Sample.Plates[Repetition - 1].Diameters[1] = double.Parse(diameters.Rows[0]["D02"].ToString());
                        }

                        if (diameters.Rows[0]["D03"] != DBNull.Value)
                        {
                            Sample.Plates[Repetition - 1].Diameters[2] = double.Parse(diameters.Rows[0]["D03"].ToString());
                        }

                        if (diameters.Rows[0]["D04"] != DBNull.Value)
                        {
                            Sample.Plates[Repetition - 1].Diameters[3] = double.Parse(diameters.Rows[0]["D04"].ToString());
                        }

                        if (diameters.Rows[0]["D05"] != DBNull.Value)
                        {
                            Sample.Plates[Repetition - 1].Diameters[4] = double.Parse(diameters.Rows[0]["D05"].ToString());
                        }

                        if (diameters.Rows[0]["D06"] != DBNull.Value)
                        {
                            Sample.Plates[Repetition - 1].Diameters[5] = double.Parse(diameters.Rows[0]["D06"].ToString());
                        }

                        // This scans the whole Diameters array, not just the six columns. Every
                        // entry of zero or below is listed as invalid once, because the plate is
                        // new.
                        for (int i = 0; i < Sample.Plates[Repetition - 1].Diameters.Length; i++)
                        {
                            if (Sample.Plates[Repetition - 1].Diameters[i] <= 0)
                            {
                                Sample.Plates[Repetition - 1].InvalidDiameters.Add(i);
                            }
                        }
                    }
                }
            }
        }

        public static void PaintReferenceMarks(
            Image targetImage,
            Point offset,
            float diameter,
            Color color)
        {
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        // Required designer variable.
        private IContainer components = null;

        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSampleName;

        /// <summary> 
        /// Required method for Designer support - do not modify.
        /// The contents of this method cannot be modified by the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblComments = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSampleName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblComments
            // 
            this.lblComments.AllowDrop = true;
            this.lblComments.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lblComments.Location = new System.Drawing.Point(3, 27);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(194, 73);
            this.lblComments.TabIndex = 1;
            this.lblComments.Text = "Plate Id:\r\nComments:\r\nResult Group:";
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(1, 101);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(198, 198);
            this.panel1.TabIndex = 2;
            // 
            // lblSampleName
            // 
            this.lblSampleName.AllowDrop = true;
            this.lblSampleName.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lblSampleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSampleName.Location = new System.Drawing.Point(3, 5);
            this.lblSampleName.Name = "lblSampleName";
            this.lblSampleName.Size = new System.Drawing.Size(194, 20);
            this.lblSampleName.TabIndex = 3;
            this.lblSampleName.Text = "Sample name:";
            this.lblSampleName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ctrlPlateView
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.lblSampleName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblComments);
            this.Name = "ctrlPlateView";
            this.Size = new System.Drawing.Size(200, 300);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
