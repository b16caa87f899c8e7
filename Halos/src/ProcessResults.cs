/*
 * Holds one processing result: image references and GUIDs, the halo outlines found automatically
 * and those added by hand, per-halo diameters, and details such as creator, recipe and a
 * reprocessing flag. A new instance gets a fresh GUID, but Clone overwrites that GUID with the
 * source's, so a copy keeps the same identity. ToString turns the diameters into a JSON-like text.
 * IsPointIntoHalo maps a point to the 1-based number of the first outline whose bounding box holds
 * it, which is the same number ProcessResultsPainter writes on that outline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Halos
{
    public class ProcessResults : ICloneable
    {
        #region Properties

        private string _guid;
        public string Guid { get { return _guid; } set { _guid = value; } }

        private long? id;
        public long? Id { get { return id; } set { id = value; } }

        /// <summary>
        /// Outlines found automatically; the painter numbers them from 1 by array position,
        /// skipping null entries while keeping their slot in the numbering.
        /// </summary>
        private GraphicsPath[] _pathsAutoGen;
        public GraphicsPath[] PathsAutoGen { get { return _pathsAutoGen; } set { _pathsAutoGen = value; } }

        private string _comments = String.Empty;
        public string Comments { get { return _comments; } set { _comments = value; } }

        private string _capturedImageGUID;
        public string CapturedImageGUID { get { return _capturedImageGUID; } set { _capturedImageGUID = value; } }

        private Double _k = 1;
        public Double K { get { return _k; } set { _k = value; } }

        private string _processedImageGUID;
        public string ProcessedImageGUID { get { return _processedImageGUID; } set { _processedImageGUID = value; } }

        private GraphicsPath[] _pathsManualGen;
        public GraphicsPath[] PathsManualGen { get { return _pathsManualGen; } set { _pathsManualGen = value; } }

        /// <summary>
        /// One value per halo; ToString and Clone read this array without a null check, so it must
        /// be set before either is called.
        /// </summary>
        private float[] _diameters;
        public float[] Diameters { get { return _diameters; } set { _diameters = value; } }

        private bool _interactiveChanges;
        public bool InteractiveChanges { get { return _interactiveChanges; } set { _interactiveChanges = value; } }

        private string plateId;
        public string PlateId { get { return plateId; } set { plateId = value; } }

        private long _scaledImageWidth = 768;
        public long ScaledImageWidth { get { return _scaledImageWidth; } set { _scaledImageWidth = value; } }

        private long _createdBy = 0;
        public long CreatedBy { get { return _createdBy; } set { _createdBy = value; } }

        private string _createdByGUID = "???";
        public string CreatedByGUID { get { return _createdByGUID; } set { _createdByGUID = value; } }

        private string _userName = String.Empty;
        public string UserName { get { return _userName; } set { _userName = value; } }

        private string _recipeName = String.Empty;
        public string RecipeName { get { return _recipeName; } set { _recipeName = value; } }

        private bool _reprocessed;
        public bool Reprocessed { get { return _reprocessed; } set { _reprocessed = value; } }

        private Image _capturedImage;
        public Image CapturedImage { get { return _capturedImage; } set { _capturedImage = value; } }

        private Image _scaledImage;
        public Image ScaledImage { get { return _scaledImage; } set { _scaledImage = value; } }

        private Image _processedImage;
        public Image ProcessedImage { get { return _processedImage; } set { _processedImage = value; } }

        #endregion

        #region Constructor Methods

        public ProcessResults()
        {
            // Each new instance gets its own identifier; Clone replaces it afterwards with the
            // source's.
            Guid = System.Guid.NewGuid().ToString();
        }

        #endregion



        #region Other Methods

        /// <summary>
        /// Keys come from the zero-padded index and values are written with two decimals: Diameters
        /// {12.5, 7} gives {"d00":12.50, "d01":7.00}, and an empty array gives {}. Number
        /// formatting follows the current culture, which Program sets to use '.' as the decimal
        /// separator.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("{");
            for (int i = 0; i < Diameters.Length; i++)
            {
                if (i > 0)
                    builder.Append(", ");
                     
                builder.Append("\"d").Append(i.ToString("00")).Append("\"");
                builder.Append(":");
                builder.Append(Diameters[i].ToString("0.00"));
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Returns the 1-based position of the first non-null path whose bounding box strictly
        /// contains the point, or -1 when none does. A hit on paths[2] returns 3. Only the box is
        /// tested, so a point in a box corner that lies outside the curved outline still counts as
        /// a hit.
        /// </summary>
        public Int32 IsPointIntoHalo(PointF point, GraphicsPath[] paths)
        {
            Int32 pathIndex = -1;

            for (int i = 0; i < paths.Length; i++)
            {
                GraphicsPath path = paths[i];
                if (path != null && PointIsInsideHaloBoxing(point, path))
                {
                    pathIndex = i + 1;
                    break;
                }
            }
            return pathIndex;
        }

        /// <summary>
        /// Finds the axis-aligned bounding box of the path's points in one pass: the nullable
        /// bounds take the first point's coordinates and then widen. The comparisons are strict, so
        /// a point on an edge is outside. If the loop sees no points, the bounds stay null, every
        /// lifted comparison is false, and the result is false.
        /// </summary>
        private bool PointIsInsideHaloBoxing(PointF point, GraphicsPath path)
        {
            Single? minX = null;
            Single? maxX = null;
            Single? minY = null;
            Single? maxY = null;

            foreach (PointF pp in path.PathPoints)
            {
                if (minX == null) minX = pp.X;
                if (maxX == null) maxX = pp.X;
                if (minY == null) minY = pp.Y;
                if (maxY == null) maxY = pp.Y;
                if (minX > pp.X) minX = pp.X;
                if (maxX < pp.X) maxX = pp.X;
                if (minY > pp.Y) minY = pp.Y;
                if (maxY < pp.Y) maxY = pp.Y;
            }

            return (point.X > minX && point.X < maxX && point.Y > minY && point.Y < maxY);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Images are copied through Image.Clone and the diameters into a new array. The path
        /// arrays are new arrays that hold the same GraphicsPath objects, so the copy and the
        /// source share outlines. Comments and InteractiveChanges are not copied and keep their
        /// defaults on the copy.
        /// </summary>
        public object Clone()
        {
            ProcessResults unit = new ProcessResults();
            unit.CapturedImage = (Image)CapturedImage.Clone();
            unit.CapturedImageGUID = (String)CapturedImageGUID.Clone();
            unit.CreatedBy = CreatedBy;
            unit.CreatedByGUID = (String)CreatedByGUID.Clone();

            List<float> diameters = new List<float>();
            foreach (float d in Diameters)
                diameters.Add(d);
            unit.Diameters = diameters.ToArray();

            unit.Guid = Guid;

            unit.Id = id;

            unit.K = K;

            unit.PlateId = PlateId;

            // The processed image, the scaled image and the processed GUID are optional; when they
            // are absent in the source, they stay null on the copy.
            if (ProcessedImage != null)
                unit.ProcessedImage = (Image)ProcessedImage.Clone();

            if (ScaledImage != null)
                unit.ScaledImage = (Image)ScaledImage.Clone();

            if (_processedImageGUID != null)
                unit.ProcessedImageGUID = (String)ProcessedImageGUID.Clone();

            unit.ScaledImageWidth = ScaledImageWidth;

            List<GraphicsPath> pathsAutoGen = new List<GraphicsPath>();
            foreach (GraphicsPath p in PathsAutoGen)
                pathsAutoGen.Add(p);
            unit.PathsAutoGen = pathsAutoGen.ToArray();

            List<GraphicsPath> pathsManualGen = new List<GraphicsPath>();
            foreach (GraphicsPath p in PathsManualGen)
                pathsManualGen.Add(p);
            unit.PathsManualGen = pathsManualGen.ToArray();

            unit.UserName = UserName;

            unit.RecipeName = RecipeName;

            unit.Reprocessed = Reprocessed;

            return unit;
        }

        #endregion
    }
}
