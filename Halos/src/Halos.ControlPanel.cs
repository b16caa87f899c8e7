/*
 * Runs the main window around one shared context object: changes to it refresh the results grid,
 * the context menus or the image, and the paint handler draws the current image with a plate mask
 * and overlays scaled from the active calibration. Screens are user controls kept as a stack in
 * openedControls, and only the newest one is visible in the right panel; closing it shows the one
 * below. Buttons open those screens after checks on permissions, calibration age and verification.
 * Helpers tie the activation key to the name and serial number of the single connected camera,
 * check password expiry and save window and splitter layout to the configuration.
 */
using Halos.Data;
using Halos.Threads;
using Halos.UserControls;
using static IcTools.IcManager;
using IcTools.ImageProcessEngine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace Halos
{
    public partial class Halos : Form
    {
        #region Events Comsumption

        /// <summary>
        /// Which property changed picks the reaction: language rebuilds texts and tooltips, the
        /// file source switches acquisition, the rows to show rebuild the grid, and anything that
        /// only affects drawing invalidates the picture box so pbImageView_Paint draws again from
        /// the context's current values.
        /// </summary>
        private void _context_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(HalosContext.CapturedImage):
                    ReplaceCapturedImage(_context.CapturedImage);
                    break;

                case nameof(HalosContext.Language):
                    SetGlobalizationText();
                    SetToolTips();
                    break;

                // Changes to these two properties lead to no action in this handler.
                case nameof(HalosContext.ImageAcquisition):
                case nameof(HalosContext.ProcessOverlay):
                    break;

                case nameof(HalosContext.From_file):
                    SetImageAdquisition();
                    break;

                case nameof(HalosContext.ElementsToShow):// when solving this situation, the data could be showned in the new manner as appropriate
                    SetVisualStyleToResultsViews();
                    dgvDataView.Invalidate();
                    break;

                //---------------------------- At this level our goal is just to refresh the Image display-----------------------------

                case nameof(HalosContext.ResultsToPaint):
                // These only change what is drawn or where it is drawn, so a repaint is enough;
                // the paint handler reads zoom, offsets, results and colours from the context on
                // every call.
                case nameof(HalosContext.Results):
                case nameof(HalosContext.ColorOverlay):
                case nameof(HalosContext.ShowHoughMapImage):
                case nameof(HalosContext.XPos):
                case nameof(HalosContext.YPos):
                case nameof(HalosContext.Zoom):
                    pbImageView.Invalidate();
                    break;

                // A new process state or a new results view rebuilds both the image menu and the
                // grid menu, and the grid is then pointed at the refreshed results menu.
                case nameof(HalosContext.State):
                case nameof(HalosContext.ViewResultsSelectedView):
                    CreateImageContextMenuStrip();
                    RefreshDataPanelContextMenu_Results();
                    DataPanelContextMenu = DataPanelContextMenu_Results;
                    this.dgvDataView.ContextMenuStrip = DataPanelContextMenu;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the results grid from the context's table, taking captions, order, visibility
        /// and formats from each DataColumn's extended properties, and attaches a filter header to
        /// every column.
        /// </summary>
        private void SetVisualStyleToResultsViews()
        {
            // hide or show the columns as appropriate
            avoidRefresh = _context.LastViewResultsSelectedView == _context.ViewResultsSelectedView;
            // Clearing the data source first makes the grid drop its old columns and generate new
            // ones from the new table, which the loops below then set up.
            this.dgvDataView.DataSource = null;
            this.dgvDataView.DataSource = _context.ElementsToShow;
            // The view is recorded only after avoidRefresh has been computed above, so that flag
            // compares against the previous view; setting this earlier would make the flag always
            // true.
            _context.LastViewResultsSelectedView = _context.ViewResultsSelectedView;

            DataTable tableForDataGridView = ((DataTable)dgvDataView.DataSource);

            // Grid columns are matched to table columns by name, and every DataColumn must carry
            // "index" and "visible" entries because they are unboxed directly.
            foreach (DataGridViewColumn col in this.dgvDataView.Columns)
            {
                col.HeaderText = tableForDataGridView.Columns[col.Name].Caption;
                col.DisplayIndex = (int)tableForDataGridView.Columns[col.Name].ExtendedProperties["index"];
                col.Visible = (bool)tableForDataGridView.Columns[col.Name].ExtendedProperties["visible"];
                // The header cell is replaced on every rebuild and the filter handler is attached
                // to the new cell, so each current header cell has one subscription.
                col.HeaderCell = new DataGridViewFilterColumnHeaderCell(col.HeaderCell) { FilteringEnabled = true };
                ((DataGridViewFilterColumnHeaderCell)col.HeaderCell).FilterChanged += this.DataGridFilterHasChanged;
                col.Resizable = DataGridViewTriState.True;
            }

            // set the style of each column
            foreach (DataColumn col in tableForDataGridView.Columns)
            {
                // Columns without extended properties keep the grid's default style; the others
                // get a small sans-serif font.
                if (col.ExtendedProperties.Count > 0)
                {
                    DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
                    cellStyle.Font = new Font(FontFamily.GenericSansSerif, 6.75f);

                    // For the three known types the "format" entry must be present and becomes the
                    // .NET format string, e.g. a format of "0.00" shows 3.14159 as 3.14; any other
                    // type keeps only the font.
                    if (col.ExtendedProperties["type"] != null)
                    {
                        switch (col.ExtendedProperties["type"].ToString().ToUpper())
                        {
                            case "REAL":
                                cellStyle.Format = col.ExtendedProperties["format"].ToString();
                                break;

                            case "INTEGER":
                                cellStyle.Format = col.ExtendedProperties["format"].ToString();
                                break;

                            case "STRING":
                                cellStyle.Format = col.ExtendedProperties["format"].ToString();
                                break;

                            default:
                                break;
                        }
                    }

                    this.dgvDataView.Columns[col.ColumnName].DefaultCellStyle = cellStyle;
                }
            }
            // Widths are adjusted last, after visibility and styles are set.
            AdjustColumnsWidth(160, _context.ViewResultsSelectedView);
        }

        /// <summary>
        /// The column name passed in is not used; the whole filter is rebuilt each time from every
        /// column's "filter" entry, so filters on several columns combine.
        /// </summary>
        private void DataGridFilterHasChanged(string columnName)
        {
            string colFilter = string.Empty;
            DataTable tableForDataGridView = ((DataTable)dgvDataView.DataSource);

            List<string> filters = new List<string>();
            foreach (DataGridViewColumn col in this.dgvDataView.Columns)
            {
                // Every table column must have a "filter" entry; a blank or whitespace-only entry
                // means that column adds no condition.
                if (!string.IsNullOrWhiteSpace(tableForDataGridView.Columns[col.Name].ExtendedProperties["filter"].ToString()))
                {
                    filters.Add(tableForDataGridView.Columns[col.Name].ExtendedProperties["filter"].ToString());
                }
            }

            // Joins the non-empty filters with AND, e.g. "Diameter > 10" and "Zone = 'A'" give
            // "Diameter > 10 AND Zone = 'A'"; with no filters the result is empty and every row
            // shows.
            for (int i = 0; i < filters.Count; i++)
            {
                if (i > 0)
                {
                    colFilter += " AND ";
                }

                colFilter += filters[i];
            }

            // The filter is applied to the table's DefaultView, which the grid displays, so rows
            // are hidden without being removed from the table.
            tableForDataGridView.DefaultView.RowFilter = colFilter;
            dgvDataView.DataSource = tableForDataGridView;
            dgvDataView.Refresh();
        }

        /// <summary>
        /// The image argument is ignored; the paint handler always draws _context.CapturedImage, so
        /// a repaint is all that is needed.
        /// </summary>
        private void ReplaceCapturedImage(Image img)
        {
            pbImageView.Invalidate();
        }

        #endregion


        #region Paint the images
        /// <summary>
        /// In this point we can do many things, we are going to integrate the contours drawing, in the
        /// way all this informing of the procecess can be overlaid to the image,
        /// there is no requested information to be overlaid now
        /// </summary>
        /// Image to paint:
        /// Images are called by the app and stored in the application arena memory, from there, if they are requested to be painted,
        /// they will be sent to pbImageView to be painted, In this way we don't force the cam to acquire frames continusly,
        /// in the future, acquiring frames continuosly may be request for the app and at that time we will change the Image.Acquire
        /// method to do so.
        private void pbImageView_Paint(object sender, PaintEventArgs e)
        {
            // Each mode draws only when its image and the calibration exist; otherwise the box
            // shows only its background, except in calibration mode, which still draws its
            // overlay.
            try
            {
                Graphics g = e.Graphics;
                g.PageUnit = GraphicsUnit.Pixel;

                // With the default prepend order, points are first scaled by Zoom and then moved
                // by XPos and YPos, so the offsets stay in screen pixels at any zoom; e.g. Zoom 2
                // and XPos 10 map image point (5,0) to (20,0).
                g.TranslateTransform((float)_context.XPos, (float)_context.YPos); // apply zoom and position settings to the screen display
                g.ScaleTransform(_context.Zoom, _context.Zoom);

                switch (PresentationMode)
                {
                    case HalosContext.PresentationMode.calibration:
                        if (_context.CapturedImage != null)
                        {
                            // Scaling by image resolution over screen DPI cancels the
                            // physical-size scaling that DrawImage applies when drawing at a
                            // point, so one image pixel covers one unit before zoom; a 300 dpi
                            // image on a 96 dpi screen would otherwise be drawn at 96/300 of its
                            // pixel size.
                            g.ScaleTransform(_context.CapturedImage.HorizontalResolution / g.DpiX, _context.CapturedImage.VerticalResolution / g.DpiY);
                            DrawImageAtPhysicalSize(g, _context.CapturedImage, Point.Empty);
                            PaintCalibrationOverlay(g, _context.CapturedImage.HorizontalResolution, _context.CapturedImage.VerticalResolution);
                        }
                        else
                        {
                            // With no image, the calibration overlay is still drawn, using the
                            // screen's DPI in place of an image resolution.
                            PaintCalibrationOverlay(g, g.DpiX, g.DpiY);
                        }
                        pbImageView.BackColor = Color.FromArgb(255, 0, 155, 162); //Since we want the same colours as the Recipes do, We chose light blue for Calibration mode

                        break;

                    case HalosContext.PresentationMode.captured:
                        if (_context.CurrentCalibration != null && _context.CapturedImage != null)
                        {
                            // Gives the height the image covers at the plate, shrinking the
                            // nominal height by the distance left after the Z offset; e.g. 120 ×
                            // (300 − 30) / 300 = 108, so a 1080-pixel-high image gives imageRate
                            // 10 pixels per unit and a plate diameter of 90 becomes a 900-pixel
                            // mask.
                            double imageHeight = _context.CurrentCalibration.mmNominalImageHeight * (_context.CurrentCalibration.MmNominalDistance - _context.CurrentCalibration.MmOffsetZ) / _context.CurrentCalibration.MmNominalDistance;
                            float imageRate = _context.CapturedImage.Height / (float)imageHeight;

                            // The mask is painted into a clone, so the context's image carries no
                            // mask between repaints and each mode can draw its own.
                            Bitmap b = (Bitmap)_context.CapturedImage.Clone();
                            // Without an active recipe there is no plate diameter, so no mask is painted.
                            if (_context.ActiveRecipe != null)
                                PaintRoudMask(b, Point.Empty, imageRate * (float)_context.ActiveRecipe.CaptureSettings.PlateDiameter, Color.FromArgb(255, 0, 155, 162));


                            pbImageView.BackColor = Color.FromArgb(255, 0, 155, 162); // Light blue for Capture mode
                            g.ScaleTransform(b.HorizontalResolution / g.DpiX, b.VerticalResolution / g.DpiY);
                            DrawImageAtPhysicalSize(g, b, Point.Empty);
                        }
                        break;

                    case HalosContext.PresentationMode.reviewCaptured:
                        if (_context.CurrentCalibration != null && _context.CapturedImage != null)
                        {
                            double imageHeight = _context.CurrentCalibration.mmNominalImageHeight * (_context.CurrentCalibration.MmNominalDistance - _context.CurrentCalibration.MmOffsetZ) / _context.CurrentCalibration.MmNominalDistance;
                            float imageRate = _context.CapturedImage.Height / (float)imageHeight;

                            Bitmap b = (Bitmap)_context.CapturedImage.Clone();
                            // Review modes size the mask from the fixed 90 rather than the active
                            // recipe's plate diameter, and use the review background colour for
                            // both the mask and the box.
                            PaintRoudMask(b, Point.Empty, imageRate * 90/* Standard Diameter */, Color.FromArgb(255, 100, 155, 162));


                            pbImageView.BackColor = Color.FromArgb(255, 100, 155, 162);// A bit darker version of light blue for the Review mode
                            g.ScaleTransform(b.HorizontalResolution / g.DpiX, b.VerticalResolution / g.DpiY);
                            DrawImageAtPhysicalSize(g, b, new Point(0, 0));
                        }
                        break;

                    case HalosContext.PresentationMode.defined:
                        if (_context.CurrentCalibration != null && _context.ScaledImage != null)
                        {
                            double imageHeight = _context.CurrentCalibration.mmNominalImageHeight * (_context.CurrentCalibration.MmNominalDistance - _context.CurrentCalibration.MmOffsetZ) / _context.CurrentCalibration.MmNominalDistance;
                            float imageRate = _context.ScaledImage.Height / (float)imageHeight;

                            Bitmap b = (Bitmap)_context.ScaledImage.Clone();

                            Recipe recipe = _context.ActiveRecipe;
                            if (recipe != null)
                            {
                                PaintRoudMask(b, Point.Empty, imageRate * (float)recipe.CaptureSettings.PlateDiameter, Color.FromArgb(255, 0, 155, 162));

                                // The ring layout comes from the active recipe: halo count, layout
                                // diameter, first halo orientation and the minimum and maximum
                                // halo diameters.
                                int haloCount = (int)recipe.ValidContoursSettings.HalosCount;
                                float centerspacing = (float)recipe.CenterCandidatesSettings.LayoutDiameter;
                                double orientation = (double)recipe.ValidContoursSettings.FirstHaloOrientation;
                                float minDiam = (float)recipe.ValidContoursSettings.MinHaloDiam;
                                float maxDiam = (float)recipe.ValidContoursSettings.MaxHaloDiam;

                                // The layout diameter is converted to pixels before the centres
                                // are computed, and PaintRings also gets the minimum and maximum
                                // diameters in pixels.
                                PointF[] centers = GetRingCenters(haloCount, centerspacing * imageRate, orientation);

                                Pen ringsPen = _context.PenForAutomaticHalo;
                                // Masking with 0x3FFFFFFF clears the top two bits of the alpha
                                // byte, so the fill is at most alpha 63: an opaque colour (alpha
                                // 255) fills at about a quarter opacity with red, green and blue
                                // unchanged.
                                Brush ringsBrush = new SolidBrush(Color.FromArgb(_context.ColorForAutomaticHalo.ToArgb() & 0x3FFFFFFF));
                                Brush haloNumberBrush = new SolidBrush(_context.ColorForHaloNumber);
                                Font haloNumberFont = new Font("Arial", 7f, FontStyle.Regular);
                                PaintRings(b, ringsPen, ringsBrush, haloNumberBrush, haloNumberFont, centers, minDiam * imageRate, maxDiam * imageRate);

                            }

                            pbImageView.BackColor = Color.FromArgb(255, 0, 155, 162);
                            g.ScaleTransform(b.HorizontalResolution / g.DpiX, b.VerticalResolution / g.DpiY);
                            DrawImageAtPhysicalSize(g, b, Point.Empty);

                            // These three overlays are drawn on the Graphics after the image,
                            // using the image's resolution, so they follow its scale but are not
                            // painted into the bitmap.
                            PaintImageDiameter(g, _context.PenForImageDiameter, b.HorizontalResolution, b.VerticalResolution);
                            PaintPlateDiameter(g, _context.PenForPaintPlateDiameter, b.HorizontalResolution, b.VerticalResolution);
                            PaintExpectedCentersArea(g, _context.PenForPaintExpectedCentersArea, b.HorizontalResolution, b.VerticalResolution);
                        }
                        break;

                    case HalosContext.PresentationMode.processed:
                        if (_context.CurrentCalibration != null && _context.SmoothedImage != null)
                        {
                            double imageHeight = _context.CurrentCalibration.mmNominalImageHeight * (_context.CurrentCalibration.MmNominalDistance - _context.CurrentCalibration.MmOffsetZ) / _context.CurrentCalibration.MmNominalDistance;
                            float imageRate = _context.ScaledImage.Height / (float)imageHeight;

                            Bitmap b = (Bitmap)_context.SmoothedImage.Clone();
                            if (_context.ActiveRecipe != null)
                                PaintRoudMask(b, Point.Empty, imageRate * (float)_context.ActiveRecipe.CaptureSettings.PlateDiameter, Color.FromArgb(255, 0, 155, 162));


                            pbImageView.BackColor = Color.FromArgb(255, 0, 155, 162);// Normal state light blue
                            g.ScaleTransform(b.HorizontalResolution / g.DpiX, b.VerticalResolution / g.DpiY);
                            DrawImageAtPhysicalSize(g, b, Point.Empty);

                            // When the Hough map is requested and present it is drawn over the
                            // smoothed image with the candidate contours in yellow; otherwise the
                            // final results are drawn with the automatic halo pen, so the two
                            // overlays never appear together.
                            if (_context.HoughMapImage != null && _context.ShowHoughMapImage)
                            {
                                DrawImageAtPhysicalSize(g, _context.HoughMapImage, Point.Empty);
                                PaintCandidateContours(g, Pens.Yellow, b.HorizontalResolution, b.VerticalResolution);
                            }
                            else
                            {
                                PaintProcessResults(g, _context.PenForAutomaticHalo, b.HorizontalResolution, b.VerticalResolution);
                            }
                        }
                        break;

                    case HalosContext.PresentationMode.reviewProcessed:
                        if (_context.CurrentCalibration != null && _context.ProcessedImage != null)
                        {
                            double imageHeight = _context.CurrentCalibration.mmNominalImageHeight * (_context.CurrentCalibration.MmNominalDistance - _context.CurrentCalibration.MmOffsetZ) / _context.CurrentCalibration.MmNominalDistance;
                            float imageRate = _context.ProcessedImage.Height / (float)imageHeight;

                            Bitmap b = (Bitmap)_context.ProcessedImage.Clone();
                            PaintRoudMask(b, Point.Empty, imageRate * 90/* STANDARD DIAMETER 90 MM */, Color.FromArgb(255, 100, 155, 162));

                            pbImageView.BackColor = Color.FromArgb(255, 100, 155, 162);// A bit darker version of light blue for the Review mode
                            g.ScaleTransform(b.HorizontalResolution / g.DpiX, b.VerticalResolution / g.DpiY);
                            DrawImageAtPhysicalSize(g, b, Point.Empty);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while painting is shown in a message box instead of leaving the
                // paint handler.
                MessageBox.Show(this, Properties.Resources.ExceptionPaintingImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region User Controls

        /// <summary>
        /// Show User controls in the main form
        /// </summary>
        /// <param name="c"></param>
        public void ShowControl(UserControls.ctrlBase c)
        {
            // Every call restarts the session timer and refreshes whether calibration is needed,
            // even when the control turns out to be open already.
            Cursor.Current = Cursors.WaitCursor;
            Exception ex = null;
            try
            {

                _context.reInitSessionTimer();

                _context.CalIsNeeded = CalibrationIsNeeded();

                // A control whose ToString matches an open one is not added: the call returns, the
                // finally block still restores the cursor, and the new instance is never shown.
                if (ControlIsOpened(c))
                {
                    return;
                }

                // The context must be set before SetBindings, which runs last, after the control
                // is placed and visible.
                c.Context = _context;

                // Earlier controls are only hidden, not removed, so closing this one can show the
                // one beneath it again.
                ClearControls();
                openedControls.Add(c);

                // Layout is suspended while the control is added and sized, then resumed in
                // reverse nesting order so the panels lay out once.
                this.splitContainerAll.Panel1.SuspendLayout();
                this.splitContainerAll.Panel2.SuspendLayout();
                this.splitContainerAll.SuspendLayout();
                this.SuspendLayout();
                // this will be the method by which we are going to show the controls insted doing it directly
                splitContainerAll.Panel2.Controls.Add(c);
                c.Top = 1;
                c.Left = 1;
                // The control fills Panel2 with a 1-pixel margin on every side, and anchoring on
                // all four sides keeps that margin as the panel resizes.
                c.Width = splitContainerAll.Panel2.Width - 2;
                c.Height = splitContainerAll.Panel2.Height - 2;
                c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
                this.splitContainerAll.Panel1.ResumeLayout(true);
                this.splitContainerAll.Panel2.ResumeLayout(true);
                this.splitContainerAll.ResumeLayout(true);
                this.ResumeLayout(true);

                // These events let the control close itself, open a child on top of itself, or
                // close the whole stack.
                c.IAmClosing += new UserControls.ctrlBase.UserControlWantToClose(controlIsClosing);
                c.IAmOpeningSon += new ctrlBase.UserControlWantToOpenSon(controlIsOpeningASon);
                c.IAmClosingUpToRoot += new ctrlBase.UserControlWantToClose(c_IAmClosingUpToRoot);

                c.Visible = true;
                c.SetBindings();

            }
            catch (Exception topException)
            {
                // The exception is held and rethrown from finally so the cursor is reset first;
                // the button handlers that call this show its message.
                ex = topException;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                if (ex != null)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Check if the control is already one of the opened ones
        /// also checks that the ToString method has been properly overrided in the controls
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool ControlIsOpened(UserControls.ctrlBase c)
        {
            // Identity is by ToString text, so two instances count as the same control only when
            // their ToString results compare equal (CompareTo returns 0).
            foreach (UserControls.ctrlBase openedControl in openedControls)
            {
                // ToString method must be overrided, if not, every addition of controls is not going to work
                if (openedControl.ToString().CompareTo(c.ToString()) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove all controls but not clear the opened Control array
        /// </summary>
        private void ClearControls()
        {
            // Hides everything in Panel2, including controls that are not in openedControls.
            foreach (Control c in splitContainerAll.Panel2.Controls)
            {
                c.Visible = false; //ControlIsClosing method is responsible for show chils controls again
            }
        }

        /// <summary>
        /// This method is useful to allow the controls going deeper in the frames and make them derecursive
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="son"></param>
        private void controlIsOpeningASon(object sender, ctrlBase son)
        {
            // A child goes through ShowControl like a button click, so it is pushed on top of the
            // stack and its parent is hidden rather than hosting it.
            ShowControl(son);
        }

        /// <summary>
        /// This method allows the control to see the parent as the new frame to use.
        /// </summary>
        /// <param name="sender"></param>
        private void controlIsClosing(object sender)
        {
            ((ctrlBase)sender).ClearBindings();
            // Bindings are cleared before the control is removed and disposed, and the stack is
            // popped before choosing which control to show next.
            ClearControls();
            splitContainerAll.Panel2.Controls.Remove((Control)sender);
            openedControls.Remove((ctrlBase)sender);
            ((ctrlBase)sender).Dispose();

            // With an empty stack the state returns to Other and every control still in Panel2
            // becomes visible; otherwise only the new top is shown, e.g. closing C from A, B, C
            // shows B while A stays hidden.
            if (openedControls.Count == 0)
            {
                _context.State = HalosContext.ProcessState.Other;
                showDefaultControls();
            }
            else
            {
                openedControls[openedControls.Count - 1].Visible = true;
            }
        }

        /// <summary>
        /// Just in the case we need to go back to the welcom control, we can call this directly.
        /// </summary>
        private void showDefaultControls()
        {
            foreach (Control c in splitContainerAll.Panel2.Controls)
            {
                c.Visible = true;
            }
        }

        private void c_IAmClosingUpToRoot(object sender)
        {
            // Closes every opened control, newest first.
            ControlIsClosingUpToRoot();
        }

        private void ControlIsClosingUpToRoot()
        {
            _context.reInitSessionTimer();
            // Each controlIsClosing call removes the last entry, so the count falls by one per
            // pass; the last pass empties the stack and shows the default controls.
            while (openedControls.Count > 0)
            {
                controlIsClosing(openedControls[openedControls.Count - 1]);
            }
        }

        /// <summary>
        /// Here we are going to refresh the datagridview when the results should be shown, there is a need to do this because 
        /// the result may be called from another view, this must be done in order to show the data in the results table layout,
        /// now is the first moment when real data may be seeing in the Results Layout wiew screen in the data grid view panel
        /// </summary>
        private void RefreshDataGridViewContents()
        {
            // The refresh action is optional; when none is set this method does nothing.
            if (_context.RefreshResults != null) // The data has been updated, with Recalculate the Recipe case is already taken care, -> the RefreshResult() must be called from that .
            {
                _context.RefreshResults();
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// THis button is responsible for go to the calibration panel in the controls
        /// where the calibrations can be made.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCalibration_Click(object sender, EventArgs e)
        {
            try
            {
                UserControls.ctrlBase c;
                c = new UserControls.ctrlCalibration();
                ShowControl(c);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName);
            }
        }

        /// <summary>
        /// Is also the X in the menu to force lock the app
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogout_Click(object sender, EventArgs e)
        {
            try
            {
                _context.logout(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName);
            }
        }

        /// <summary>
        /// Open the control where we can manage the Environment variables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEnvironment_Click(object sender, EventArgs e)
        {
            try
            {
                // Access to the settings screen is checked against the permission key
                // ctrl_btnAddNewUser for the current user; without it only a message is shown.
                Permission p = new Permission(_context.SettingsStorage, _context);
                if (p.AccessPermissionCurrentUser("ctrl_btnAddNewUser"))
                {
                    UserControls.ctrlBase c;
                    c = new UserControls.ctrlEnvironment();
                    c.Context = _context; // yep we need to assign context before, because it copy the environment from the context                
                    ((ctrlEnvironment)c).ProposedEnvironment = (Data.Environment)_context.Environment.Clone();

                    // The control gets a clone of the context's environment, not the context's own
                    // instance, and ShowControl then assigns the context again.
                    ShowControl(c);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName);
            }
        }

        /// <summary>
        /// Open the control where we can manage the users
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUsersManagement_Click(object sender, EventArgs e)
        {
            UserControls.ctrlBase c;
            c = new UserControls.ctrlUsersManagement();
            ShowControl(c);
        }

        /// <summary>
        /// Ties the activation key to the single connected camera: its name and serial number give
        /// a system signature, the saved key is checked against it, and only when that fails is the
        /// user asked for a key, which is saved only if it passes. With zero or several cameras, or
        /// a rejected entry, ValidKey ends false.
        /// </summary>
        private void CheckLicenseKey(IcControl videoControl)
        {
            string sn = string.Empty;
            // The serial is cleared first so it stays empty whenever no single camera is found.
            _context.ConnectedCamSn = string.Empty;

            BeSureThereNoMoreThanOneDevice(videoControl);

            if (videoControl.Devices.Length == 1)
            {
                videoControl.Devices[0].GetSerialNumber(out sn);
                _context.ConnectedCamSn = sn;
                uint systemSignature = GetSystemSignature(videoControl.Devices[0].Name + sn);
                // A missing key store is replaced by a new empty one and saved at once, before any
                // check.
                LicenseKeys settings = LicenseKeysHelper.Load();
                if (settings == null)
                {
                    settings = new LicenseKeys();
                    LicenseKeysHelper.Save(settings);
                }

                // A result above zero counts as valid; zero or less sends the user to the
                // activation prompt.
                if (LicenseKeysHelper.ValidateLicenseKey(settings.SphereFlashHalos, LicenseKeyRoot.SphereFlashHalos, systemSignature) > 0)
                {
                    _context.ValidKey = true;
                }
                else
                {
                    // The entered key replaces the stored one in memory but is saved only after it
                    // passes against the same signature.
                    settings.SphereFlashHalos = RequestActivationKey(31573, systemSignature);
                    if (LicenseKeysHelper.ValidateLicenseKey(settings.SphereFlashHalos, LicenseKeyRoot.SphereFlashHalos, systemSignature) <= 0)
                    {
                        MessageBox.Show(this, Properties.Resources.InvalidActivationKey, Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        _context.ValidKey = false;
                        return;
                    }
                    else
                    {
                        _context.ValidKey = true;
                        LicenseKeysHelper.Save(settings);
                    }
                }
            }
            else
            {
                sn = string.Empty;
                _context.ValidKey = false;
            }
        }

        /// <summary>
        /// Shows the activation form, with the signature filled in, up to three times; the first
        /// entry that parses as an unsigned integer is returned, while a cancelled dialog or three
        /// unparsable entries return 0.
        /// </summary>
        private uint RequestActivationKey(int root, uint systemSignature)
        {
            ActivationKeyForm frm = new ActivationKeyForm();
            frm.SystemSignatureText = systemSignature.ToString();

            uint activationKey = 0;
            for (int i = 0; i < 3; i++)
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    break;
                }

                if (uint.TryParse(frm.ActivationKeyText, out activationKey))
                {
                    break;
                }

                activationKey = 0;
            }

            frm.Dispose();
            return activationKey;
        }


        /// <summary>
        /// Secondary purpose for this function is to avoid error with the unsign integers, with this approach, the grue
        /// makes it postive and the modulus really works as intended, dividing in only 32bits.
        /// </summary>
        /// <param name="signatText"></param>
        /// <returns></returns>
        public static uint GetSystemSignature(string signatText)
        {
            // Multiplies the UTF-16 code of every character into a double and reduces the product
            // modulo uint.MaxValue so it fits in 32 bits; e.g. "AB" gives 65 × 66 = 4290, and an
            // empty string gives 1.
            char[] arr = signatText.ToCharArray();
            double mult = 1;

            foreach (var ch in arr)
            {
                mult *= ch;
            }

            return (uint)(mult % uint.MaxValue);
        }

        private void BeSureThereNoMoreThanOneDevice(IcControl videoControl)
        {
            // Repeats until exactly one camera is present or the user cancels; the device list is
            // read again on every pass, so Retry sees cameras that were plugged in meanwhile.
            while (true)
            {
                // With no camera, Retry checks again, and Cancel leaves the loop with zero
                // devices, which the caller treats as no valid key.
                if (videoControl.Devices.Length == 0 && MessageBox.Show(this, Properties.Resources.DeviceCameraNotFound, Application.ProductName,
                            MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    break;
                }

                if (videoControl.Devices.Length == 1)
                {
                    break;
                }

                // With several cameras, Retry checks again and Cancel closes the main form.
                if (videoControl.Devices.Length > 1 && MessageBox.Show(this, Properties.Resources.MoreThanOneCameraDetected, Application.ProductName,
                            MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    this.Close();
                    return;
                }
            }
        }


        /// <summary>
        /// Returns the camera control from the context's image source; a null control or a null
        /// device list shows a shutdown message and asks the application to exit.
        /// </summary>
        private IcControl FindCamera()
        {
            IcControl c = null;
            try
            {
                c = _context.ImageFromCamera.IcManager.Control;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (c == null)
            {
                MessageBox.Show(this, "** " + Properties.Resources.ShutdownDueToNullVideoControl, Application.ProductName, MessageBoxButtons.OK);
                System.Windows.Forms.Application.Exit();
            }
            if (c.Devices == null)
            {
                MessageBox.Show(this, "** " + Properties.Resources.ShutdownDueToNullVideoControlDevices, Application.ProductName, MessageBoxButtons.OK);
                System.Windows.Forms.Application.Exit();
            }
            return c;
        }


        /// <summary>
        /// Warns when the password is older than DaysToLapsePwd days, e.g. a password created 100
        /// days ago with 90 lapse days expired 10 days ago. With ForceChangePassword set, the
        /// change dialog runs modally, the date is read again for the current user, and a password
        /// that is still expired logs the user out; otherwise the warning is all that happens.
        /// </summary>
        private void isPwdLapsed(int userId)
        {
            double daysToLapse = _context.Environment.DaysToLapsePwd;
            string cs = _context.SettingsStorage.ReadString("Select PwdDateCreation from Users where Id=" + userId.ToString() + ";");
            // The stored value must parse as a date, as DateTime.Parse throws otherwise.
            DateTime pwdCreationDate = DateTime.Parse(cs);
            DateTime ltp = pwdCreationDate.AddDays(daysToLapse);
            // Compare to Now
            if (ltp < DateTime.Now)
            {
                MessageBox.Show(Properties.Resources.PasswordExpired, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (_context.Environment.ForceChangePassword)
                {
                    using (LoginAndSessions.CngPassword frm = new LoginAndSessions.CngPassword(_context))
                    {
                        frm.Visible = false;
                        frm.ShowDialog(); // Here dialog is better to be sure the user has change the password
                        cs = _context.SettingsStorage.ReadString("Select PwdDateCreation from Users where Id=" + _context.CurrentUser.Id.ToString() + ";");
                        ltp = DateTime.Parse(cs).AddDays(daysToLapse);
                        if (ltp < DateTime.Now)
                        {
                            btnLogout_Click(null, null);
                        }
                    }
                }
            }
        }
        private void btnViewResults_Click(object sender, EventArgs e)
        {
            try
            {
                UserControls.ctrlBase c;
                c = new ctrlViews(); ;
                ShowControl(c);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region Resize_Events
        /// <summary>
        /// This method is to adjust the anchor position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitContainerAll_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Only when _resizePanels is set, the splitter position is saved as a fraction of the
            // form width, e.g. 300 of 1200 pixels stores "0.25", so it is kept relative to the
            // form size rather than in pixels.
            if (_resizePanels)
            {
                _context.Configuration.SetValue("VerticalSplitDistance", ((float)splitContainerAll.SplitterDistance / (float)this.Width).ToString());
            }
        }

        /// <summary>
        /// This method is to adjust the anchor position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitContainerImageAndData_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (_resizePanels)
            {
                // The horizontal splitter is saved the same way, as a fraction of the form height.
                _context.Configuration.SetValue("HorizontalSplitDistance", ((float)splitContainerImageAndData.SplitterDistance / (float)this.Height).ToString());
            }
        }

        private void Halos_Resize(object sender, EventArgs e)
        {
            // Nothing is saved while _starting is set; otherwise maximized stores only the state,
            // normal also stores width and height, and minimized stores nothing, so the last
            // normal size survives a maximize.
            FormWindowState currentState = this.WindowState;
            switch (currentState)
            {
                case FormWindowState.Maximized:
                    if (!_starting)
                    {
                        _context.Configuration.SetValue("Form1WindowState", "Maximized");
                    }
                    break;

                case FormWindowState.Normal:
                    if (!_starting)
                    {
                        _context.Configuration.SetValue("Form1WindowState", "Normal");
                        _context.Configuration.SetValue("Form1Width", this.Width.ToString());
                        _context.Configuration.SetValue("Form1Height", this.Height.ToString());
                    }
                    break;
            }
        }

        #endregion

        private void btnHalosProcess_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Both checks run again on each click. A needed calibration blocks only when
                // ForceNewCalibration is set, and it is checked before verification; without
                // forcing, each needed item shows a notice and the process screen still opens.
                // E.g. calibration needed but not forced, with verification needed and forced: the
                // verification warning shows and nothing opens.
                _context.CalIsNeeded = CalibrationIsNeeded();
                _context.VerificationIsNeeded = _context.UpdateVerificationIsNeeded();
                if (_context.CalIsNeeded && _context.Environment.ForceNewCalibration)
                {
                    MessageBox.Show(this, Properties.Resources.CalibrationIsNeeded, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (_context.VerificationIsNeeded && _context.Environment.ForceVerification)
                {
                    MessageBox.Show(this, Properties.Resources.VerificationIsNeeded, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    if (_context.CalIsNeeded)
                    {
                        MessageBox.Show(this, Properties.Resources.CalibrationIsNeeded, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    if (_context.VerificationIsNeeded)
                    {
                        MessageBox.Show(this, Properties.Resources.VerificationIsNeeded, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    UserControls.ctrlBase c = new ctrlHalosProcess();
                    ShowControl(c);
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
        }

        /// <summary>
        /// Moved the calibration check here because it is specific of the Image Aquisition in real time, can be extrapolated to verification and Core deployment
        /// This mechansm allows to avoid a simple calibration to interrupt or modificate the structure of the created paths
        /// </summary>
        private bool CalibrationIsNeeded()
        {
            // Images from a file never need calibration, and neither does a missing acquisition
            // source.
            if (_context.ImageAcquisition == null || _context.ImageAcquisition.GetName() == "From File")
            {
                return false;
            }

            // Reads this camera's calibrations newest first; quotes in the serial are doubled so
            // it stays one SQL string literal, and a null serial is matched as an empty one.
            DataTable dt = _context.SettingsStorage.ReadTable("calibrations", "Select * from CalibrationSettings Where DeviceSerialNumber = '" + (_context.CameraSerialNumber ?? string.Empty).Replace("'", "''") + "' order by UTCCreationTime Desc;");
            if (dt.Rows.Count > 0)
            {
                // The newest calibration expires DaysCalibrationExpirationTime days after its UTC
                // creation, e.g. created 40 days ago with 30 days allowed means a new one is
                // needed; with no calibration at all one is always needed.
                return ((DateTime)dt.Rows[0]["UTCCreationTime"]).AddDays(_context.Environment.DaysCalibrationExpirationTime) < DateTime.UtcNow;
            }
            return true;
        }

        private void btnVerification_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the calibration flag is refreshed here; the verification screen gets the
                // context both in its constructor and from ShowControl.
                _context.CalIsNeeded = CalibrationIsNeeded();
                UserControls.ctrlBase c = new ctrlHalosVerification(_context);
                ShowControl(c);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

    }
}
