/*
 * Handles the main window's image viewer: switching between captured, defined and processed views,
 * zooming and panning with the mouse, loading stored results chosen in the data grid, and painting
 * measurement overlays for clipboard copies. Menu and mouse handlers change the presentation mode,
 * zoom and offsets held in the shared _context, then ask it to refit or repaint the picture box.
 * Overlay painters work in millimetres, turning them into pixels from the calibration or from the
 * image resolution. SetBindings must run before the viewer is used, since it wires the mouse,
 * paint and grid handlers and gives _context the viewport size it needs for fitting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Halos.Controls;
using Halos.Data;
using Halos.Properties;
using HalosProcessTools;

namespace Halos;

public partial class Halos : Form
{
	private void viewCapturedMenuItem_Click(object sender, EventArgs e)
	{
		Cursor = Cursors.WaitCursor;
		try
		{
			// Live modes defined and processed go back to captured, and reviewProcessed goes to
			// reviewCaptured; any other mode is left as it is, but the picture is still refitted
			// and repainted.
			if (_context.CurrentPresentationMode == HalosContext.PresentationMode.defined || _context.CurrentPresentationMode == HalosContext.PresentationMode.processed)
			{
				_context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
			}
			else if (_context.CurrentPresentationMode == HalosContext.PresentationMode.reviewProcessed)
			{
				_context.CurrentPresentationMode = HalosContext.PresentationMode.reviewCaptured;
			}
			_context.FillWithPicture();
			pbImageView.Invalidate();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionViewingCapturedImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	private void viewDefinedMenuItem_Click(object sender, EventArgs e)
	{
		Cursor = Cursors.WaitCursor;
		try
		{
			// Only live modes move to defined; the review modes have no defined view, so they keep
			// their mode and are just refitted.
			if (_context.CurrentPresentationMode == HalosContext.PresentationMode.captured || _context.CurrentPresentationMode == HalosContext.PresentationMode.processed)
			{
				_context.CurrentPresentationMode = HalosContext.PresentationMode.defined;
			}
			_context.FillWithPicture();
			pbImageView.Invalidate();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionViewingDefinedImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	private void viewProcessedMenuItem_Click(object sender, EventArgs e)
	{
		Cursor = Cursors.WaitCursor;
		try
		{
			// Captured and defined go to processed, and reviewCaptured goes to reviewProcessed,
			// mirroring the captured handler so each pair can be toggled.
			if (_context.CurrentPresentationMode == HalosContext.PresentationMode.captured || _context.CurrentPresentationMode == HalosContext.PresentationMode.defined)
			{
				_context.CurrentPresentationMode = HalosContext.PresentationMode.processed;
			}
			else if (_context.CurrentPresentationMode == HalosContext.PresentationMode.reviewCaptured)
			{
				_context.CurrentPresentationMode = HalosContext.PresentationMode.reviewProcessed;
			}
			_context.FillWithPicture();
			pbImageView.Invalidate();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionViewingProcessedImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	private void zoomFitWidthMenuItem_Click(object sender, EventArgs e)
	{
		try
		{
			// Fitting is done entirely by _context; failures are shown to the user instead of
			// ending the click handler.
			_context.FitWidth();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionFittingImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void zoomFitHeighMenuItem_Click(object sender, EventArgs e)
	{
		try
		{
			_context.FitHeight();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionFittingImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void zoomFillMenuItem_Click(object sender, EventArgs e)
	{
		try
		{
			// Refits the image to the viewport using the size that RefreshViewPortSize keeps
			// current.
			_context.FillWithPicture();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionFittingImage + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void saveImagesToFileMenuItem_Click(object sender, EventArgs e)
	{
		Cursor = Cursors.WaitCursor;
		try
		{
			// Only PNG is offered; which images are written, and how, is decided by
			// _context.SaveImages from the chosen path.
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = "png";
			saveFileDialog.Filter = "Portable Network Graphics (*.png)|*.png";
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				string fileName = saveFileDialog.FileName;
				_context.SaveImages(fileName);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionSavingImages + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	private void copyImageToClipboardMenuItem_Click(object sender, EventArgs e)
	{
		// Each mode copies a different image with its own overlay; processed and reviewProcessed
		// break out of the switch to the shared code after it, and any other mode copies nothing.
		switch (PresentationMode)
		{
		default:
			return;
		case HalosContext.PresentationMode.calibration:
			if (_context.CapturedImage != null)
			{
				// Overlays are drawn on a clone so the captured image kept in _context stays
				// clean.
				Image image = (Image)_context.CapturedImage.Clone();
				using (Graphics graphics = Graphics.FromImage(image))
				{
					PaintCalibrationOverlay(graphics, image.HorizontalResolution, image.VerticalResolution);
				}
				Clipboard.SetImage(image);
			}
			return;
		case HalosContext.PresentationMode.captured:
		case HalosContext.PresentationMode.reviewCaptured:
			if (_context.CapturedImage != null)
			{
				// Captured views are copied without any overlay.
				Clipboard.SetImage((Image)_context.CapturedImage.Clone());
			}
			return;
		case HalosContext.PresentationMode.defined:
		{
			if (_context.CurrentCalibration == null || _context.ScaledImage == null)
			{
				return;
			}
			// Height in millimetres that the image covers at the plate, the nominal image height
			// scaled by (distance − Z offset) / distance. For example, 100 mm at 500 mm distance
			// with a 50 mm Z offset gives 90 mm.
			float num = _context.CurrentCalibration.mmNominalImageHeight * (_context.CurrentCalibration.MmNominalDistance - _context.CurrentCalibration.MmOffsetZ) / _context.CurrentCalibration.MmNominalDistance;
			// Pixels per millimetre on the scaled image, for example 1800 px / 90 mm = 20 px/mm,
			// used to turn recipe diameters into pixels.
			float num2 = (float)_context.ScaledImage.Height / num;
			Bitmap bitmap = (Bitmap)_context.ScaledImage.Clone();
			Recipe activeRecipe = _context.ActiveRecipe;
			if (activeRecipe != null)
			{
				int ringCount = (int)activeRecipe.ValidContoursSettings.HalosCount;
				float centersDiameter = (float)activeRecipe.CenterCandidatesSettings.LayoutDiameter;
				double firstHaloOrientation = (double)activeRecipe.ValidContoursSettings.FirstHaloOrientation;
				float innerDiameter = (float)activeRecipe.ValidContoursSettings.MinHaloDiam;
				float outerDiameter = (float)activeRecipe.ValidContoursSettings.MaxHaloDiam;
				PointF[] ringCenters = GetRingCenters(ringCount, num2 * centersDiameter, firstHaloOrientation);
				Pen penForAutomaticHalo = _context.PenForAutomaticHalo;
				// Masking with 0x3FFFFFFF limits the alpha byte to at most 63, so the ring fill
				// stays translucent; an opaque colour with alpha 255 becomes alpha 63.
				Brush ringBrush = new SolidBrush(Color.FromArgb(_context.ColorForAutomaticHalo.ToArgb() & 0x3FFFFFFF));
				Brush numberBrush = new SolidBrush(_context.ColorForHaloNumber);
				Font numberFont = new Font("Arial", 7f, FontStyle.Regular);
				// Ring centres and diameters are passed in pixels because PaintRings places them
				// relative to the bitmap centre with no further scaling.
				PaintRings(bitmap, penForAutomaticHalo, ringBrush, numberBrush, numberFont, ringCenters, num2 * innerDiameter, num2 * outerDiameter);
			}
			using (Graphics graphics2 = Graphics.FromImage(bitmap))
			{
				// These three are drawn after the rings, so their outlines lie on top; all of them
				// size themselves from the bitmap's DPI, not from the calibration scale.
				PaintImageDiameter(graphics2, _context.PenForImageDiameter, bitmap.HorizontalResolution, bitmap.VerticalResolution);
				PaintPlateDiameter(graphics2, _context.PenForPaintPlateDiameter, bitmap.HorizontalResolution, bitmap.VerticalResolution);
				PaintExpectedCentersArea(graphics2, _context.PenForPaintExpectedCentersArea, bitmap.HorizontalResolution, bitmap.VerticalResolution);
			}
			Clipboard.SetImage(bitmap);
			return;
		}
		case HalosContext.PresentationMode.processed:
		case HalosContext.PresentationMode.reviewProcessed:
			break;
		}
		// Processed copies use the smoothed image as background, with the process results painted
		// over a clone.
		if (_context.SmoothedImage != null)
		{
			Image image2 = (Image)_context.SmoothedImage.Clone();
			using (Graphics graphics3 = Graphics.FromImage(image2))
			{
				PaintProcessResults(graphics3, _context.PenForAutomaticHalo, image2.HorizontalResolution, image2.VerticalResolution);
			}
			Clipboard.SetImage(image2);
		}
	}

	public void ClearBindings()
	{
	}

	public void SetGlobalizationText()
	{
		// Reapplies localized captions so the buttons follow a change of UI culture without
		// rebuilding the form.
		btnImagePanel.Text = Resources.ImagePanel;
		btnDataPanel.Text = Resources.DataPanel;
		btnLogout.Text = Resources.Logout;
		btnControlPanel.Text = Resources.ControlPanel;
		btnHalosProcess.Text = Resources.ProcessHalos;
		btnVerification.Text = Resources.Verification;
		btnCalibration.Text = Resources.Calibration;
		btnViewResults.Text = Resources.ViewResults;
		btnUsersManagement.Text = Resources.UserManagement;
		btnEnvironment.Text = Resources.Environment;
		btnPharmacopeia.Text = Resources.AntibioticPotencyTest;
		btnAbout.Text = Resources.About;
	}

	public void SetBindings()
	{
		pbImageView.Paint += new PaintEventHandler(pbImageView_Paint);
		pbImageView.MouseEnter += new EventHandler(pbImageView_MouseEnter);
		pbImageView.MouseLeave += new EventHandler(pbImageView_MouseLeave);
		pbImageView.MouseWheel += new MouseEventHandler(pbImageView_MouseWheel);
		pbImageView.MouseDown += new MouseEventHandler(pbImageView_MouseDown);
		pbImageView.MouseMove += new MouseEventHandler(pbImageView_MouseMove);
		pbImageView.MouseUp += new MouseEventHandler(pbImageView_MouseUp);
		pbImageView.SizeChanged += new EventHandler(pbImageView_SizeChanged);
		// Detaching before attaching keeps the grid handlers from running twice when SetBindings
		// is called more than once.
		dgvDataView.CellClick -= new DataGridViewCellEventHandler(dgvDataView_SelectionChanged);
		dgvDataView.SelectionChanged -= new EventHandler(dgvDataView_SelectionChanged);
		dgvDataView.DataSourceChanged -= new EventHandler(dgvDataView_DataSourceChanged);
		// CellClick reuses the selection handler, which its signature allows because the cell
		// event args derive from EventArgs; a click on an already selected row still reloads its
		// images.
		dgvDataView.CellClick += new DataGridViewCellEventHandler(dgvDataView_SelectionChanged);
		dgvDataView.DataSourceChanged += new EventHandler(dgvDataView_DataSourceChanged);
		dgvDataView.SelectionChanged += new EventHandler(dgvDataView_SelectionChanged);
		// The process button starts disabled, then follows ExistsCalibration, updated as soon as
		// that property changes, so halos can only be processed once a calibration exists.
		btnHalosProcess.Enabled = false;
		btnHalosProcess.DataBindings.Add("Enabled", _context, "ExistsCalibration", true, DataSourceUpdateMode.OnPropertyChanged);
		// Gives _context the viewport size before the first fit; later sizes arrive through
		// pbImageView_SizeChanged.
		RefreshViewPortSize();
	}

	private void dgvDataView_SelectionChanged(object sender, EventArgs e)
	{
		try
		{
			// Previous images and results are cleared first, so if the new row can't be loaded the
			// viewer shows nothing stale.
			_context.CapturedImage = null;
			_context.ClearResults();
			// Views 2 and 3 of the results list carry no stored images, so selection there only
			// clears the viewer.
			if (_context.ViewResultsSelectedView != 2 && _context.ViewResultsSelectedView != 3 && dgvDataView.SelectedRows.Count > 0)
			{
				try
				{
					// Indexing Cells by the name "GUID" throws ArgumentException when the grid has
					// no such column; that case is caught below and only written to the console.
					string text = dgvDataView.SelectedRows[0].Cells["GUID"].Value.ToString();
					if (!string.IsNullOrWhiteSpace(text))
					{
						Bitmap[] storedImagesByResultGUID = _context.GetStoredImagesByResultGUID(text);
						if (storedImagesByResultGUID != null)
						{
							// Element 0 is the base picture and serves as both captured and scaled
							// image, so these two properties hold the same bitmap.
							_context.CapturedImage = storedImagesByResultGUID[0];
							_context.ScaledImage = storedImagesByResultGUID[0];
							_context.ProcessedImage = (Bitmap)_context.ScaledImage.Clone();
							using (Graphics graphics = Graphics.FromImage(_context.ProcessedImage))
							{
								// Element 1 is stretched over a clone of the base to build the
								// processed view, so it shows even when its size differs from the
								// base.
								graphics.DrawImage(storedImagesByResultGUID[1], new Rectangle(0, 0, _context.ProcessedImage.Width, _context.ProcessedImage.Height));
							}
							// A loaded result always opens in reviewProcessed, after which the
							// view menu can switch it to reviewCaptured.
							_context.CurrentPresentationMode = HalosContext.PresentationMode.reviewProcessed;
							_context.FillWithPicture();
						}
					}
				}
				catch (ArgumentException ex)
				{
					Console.WriteLine(ex.Message);
				}
			}
		}
		catch (Exception ex2)
		{
			MessageBox.Show(this, Resources.ExceptionChangingSelectionOnDataView + "\n\n" + ex2.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	private void pbImageView_SizeChanged(object sender, EventArgs e)
	{
		try
		{
			RefreshViewPortSize();
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, Resources.ExceptionResizingViewport + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void RefreshViewPortSize()
	{
		// _context uses these sizes when it fits the image to width, height or the whole viewport.
		_context.ViewPortWidth = pbImageView.Width;
		_context.ViewPortHeight = pbImageView.Height;
	}

	private void pbImageView_MouseDown(object sender, MouseEventArgs e)
	{
		// Only the pan button records the anchor; MouseMove then pans by the distance from this
		// point.
		if (e.Button == moveButton)
		{
			lastX = e.X;
			lastY = e.Y;
		}
		_context.ImageMouseDown(e.Button);
	}

	private void pbImageView_MouseMove(object sender, MouseEventArgs e)
	{
		currentX = e.X;
		currentY = e.Y;
		// Converts view pixels to image pixels with (view − offset) / zoom. For example, at zoom 2
		// with XPos 50, a cursor at X 150 points at image X 50.
		XInImage = (float)(e.X - _context.XPos) / _context.Zoom;
		YInImage = (float)(e.Y - _context.YPos) / _context.Zoom;
		if (e.Button == moveButton)
		{
			// Panning moves the image offset by the cursor's travel since the last event, then
			// moves the anchor forward so the next move adds only its own travel.
			_context.XPos += e.X - lastX;
			_context.YPos += e.Y - lastY;
			lastX = e.X;
			lastY = e.Y;
			// Recomputed because the offset just changed; otherwise _context would get the
			// position from before the pan.
			XInImage = (float)(e.X - _context.XPos) / _context.Zoom;
			YInImage = (float)(e.Y - _context.YPos) / _context.Zoom;
		}
		RefreshCaption();
		_context.ImageMouseMove(XInImage, YInImage);
	}

	private void pbImageView_MouseEnter(object sender, EventArgs e)
	{
		// Focus is taken on entry because WinForms sends wheel events to the focused control, and
		// without it the wheel would not zoom.
		pbImageView.Focus();
		_context.ImageMouseEnter();
	}

	public void RefreshCaption()
	{
		// Built from scratch each time so the user suffix never builds up across calls.
		Text = $"{Application.ProductName} (v{Application.ProductVersion})";
		if (_context.isActiveSession && !string.IsNullOrWhiteSpace(_context.UserName))
		{
			Text = Text + " [" + _context.UserName + "]";
		}
	}

	private void pbImageView_MouseLeave(object sender, EventArgs e)
	{
		// Focus goes back to the form only if the picture box still has it, so focus is not pulled
		// from another control the user moved to.
		if (pbImageView.Focused)
		{
			Focus();
		}
		_context.ImageMouseLeave();
	}

	private void pbImageView_MouseWheel(object sender, MouseEventArgs e)
	{
		// Image point under the cursor before zooming, which the offset change below keeps fixed
		// on screen.
		float num = (float)(e.X - _context.XPos) / _context.Zoom;
		float num2 = (float)(e.Y - _context.YPos) / _context.Zoom;
		// One standard wheel notch (delta 120) gives 0.12, so the zoom grows by 12%; the step is
		// clamped so one event can't more than double the zoom or shrink it to below a tenth.
		float num3 = (float)e.Delta / 1000f;
		if (num3 >= 1f)
		{
			num3 = 1f;
		}
		else if (num3 <= -1f)
		{
			num3 = -0.9f;
		}
		if (num3 > 0f)
		{
			_context.Zoom *= 1f + num3;
		}
		else
		{
			_context.Zoom *= 1f + num3;
		}
		XInImage = (float)(e.X - _context.XPos) / _context.Zoom;
		YInImage = (float)(e.Y - _context.YPos) / _context.Zoom;
		// How far the image point under the cursor drifted because of the zoom change, in image
		// pixels.
		float num4 = XInImage - num;
		float num5 = YInImage - num2;
		// Shifting the offset by the drift times the new zoom puts the original point back under
		// the cursor. For example, zoom 1→1.12, XPos 0 and cursor X 100: the image point becomes
		// 89.29, so XPos moves by round(−12) = −12 and the image point is 100 again.
		_context.XPos += (int)Math.Round((double)(num4 * _context.Zoom), 0);
		_context.YPos += (int)Math.Round((double)(num5 * _context.Zoom), 0);
		XInImage = (float)(e.X - _context.XPos) / _context.Zoom;
		YInImage = (float)(e.Y - _context.YPos) / _context.Zoom;
		RefreshCaption();
	}

	private void pbImageView_MouseUp(object sender, MouseEventArgs e)
	{
		_context.ImageMouseUp(e.Button);
	}

	private void PaintNotCenteredCircle(Graphics graphics, Pen pen, Image refImage, float diameter, float dpiX, float dpiY)
	{
		// In calibration mode the proposed calibration is previewed; in every other mode the
		// current one is used.
		Calibration calibration = ((_context.CurrentPresentationMode == HalosContext.PresentationMode.calibration) ? _context.ProposedCalibration : _context.CurrentCalibration);
		float num = calibration.mmNominalImageHeight * (calibration.MmNominalDistance - calibration.MmOffsetZ) / calibration.MmNominalDistance;
		// Pixels per millimetre from the calibrated view height, the same way the defined
		// clipboard copy works it out.
		float num2 = (float)refImage.Height / num;
		// The circle centre sits at half the view height in millimetres, shifted by the X offset;
		// the Y offset is subtracted because image Y grows downward. For example, at 20 px/mm with
		// a 90 mm view, zero offsets and a 30 mm circle, the box starts at 600 px and is 600 px
		// wide.
		float x = num2 * (calibration.MmOffsetX + num / 2f - diameter / 2f);
		float y = num2 * (0f - calibration.MmOffsetY + num / 2f - diameter / 2f);
		float num3 = num2 * diameter;
		float height = num3;
		// The circle is drawn on a transparent bitmap the size of the reference image and then
		// composited at the origin, so it lines up with an image drawn at the same origin.
		Bitmap bitmap = new Bitmap(refImage.Width, refImage.Height, PixelFormat.Format32bppArgb);
		bitmap.SetResolution(dpiX, dpiY);
		using (Graphics graphics2 = Graphics.FromImage(bitmap))
		{
			graphics2.DrawEllipse(pen, new RectangleF(x, y, num3, height));
		}
		DrawImageAtPhysicalSize(graphics, bitmap, Point.Empty);
	}

	private void PaintCenteredCircle(Graphics graphics, Pen pen, Image refImage, float diameter, float dpiX, float dpiY)
	{
		graphics.PageUnit = GraphicsUnit.Pixel;
		Calibration calibration = ((_context.CurrentPresentationMode == HalosContext.PresentationMode.calibration) ? _context.ProposedCalibration : _context.CurrentCalibration);
		float num = calibration.mmNominalImageHeight * (calibration.MmNominalDistance - calibration.MmOffsetZ) / calibration.MmNominalDistance;
		// Pixels per millimetre here come from the horizontal resolution (25.4 mm per inch), not
		// from the calibration; 508 DPI gives 20 px/mm.
		float num2 = dpiX / 25.4f;
		// The centre is half the calibrated view height in both axes, with no X or Y offset
		// applied, unlike PaintNotCenteredCircle.
		float x = num2 * (0f + num / 2f - diameter / 2f);
		float y = num2 * (0f + num / 2f - diameter / 2f);
		float num3 = num2 * diameter;
		float height = num3;
		Bitmap bitmap = new Bitmap(refImage.Width, refImage.Height, PixelFormat.Format32bppArgb);
		bitmap.SetResolution(dpiX, dpiY);
		using (Graphics graphics2 = Graphics.FromImage(bitmap))
		{
			graphics2.DrawEllipse(pen, new RectangleF(x, y, num3, height));
		}
		DrawImageAtPhysicalSize(graphics, bitmap, Point.Empty);
	}

	private void PaintCalibrationOverlay(Graphics graphics, float dpiX, float dpiY)
	{
		if (_context.CapturedImage != null)
		{
			// Pens.Orange is a shared system pen that can't be changed, so a clone is widened
			// instead.
			Pen pen = (Pen)Pens.Orange.Clone();
			pen.Width = 4f;
			// Concentric reference circles of 30 to 85 mm, all shifted by the calibration offsets,
			// for checking the proposed calibration against the plate.
			PaintNotCenteredCircle(graphics, pen, _context.CapturedImage, 30f, dpiX, dpiY);
			PaintNotCenteredCircle(graphics, pen, _context.CapturedImage, 40f, dpiX, dpiY);
			PaintNotCenteredCircle(graphics, pen, _context.CapturedImage, 50f, dpiX, dpiY);
			PaintNotCenteredCircle(graphics, pen, _context.CapturedImage, 60f, dpiX, dpiY);
			PaintNotCenteredCircle(graphics, pen, _context.CapturedImage, 70f, dpiX, dpiY);
			PaintNotCenteredCircle(graphics, pen, _context.CapturedImage, 85f, dpiX, dpiY);
		}
	}

	private void PaintImageDiameter(Graphics graphics, Pen pen, float dpiX, float dpiY)
	{
		Recipe activeRecipe = _context.ActiveRecipe;
		// With no active recipe there is no diameter to draw, so nothing is painted.
		if (activeRecipe != null)
		{
			PaintCenteredCircle(graphics, pen, _context.ScaledImage, (float)activeRecipe.CaptureSettings.ImageDiameter, dpiX, dpiY);
		}
	}

	private void PaintPlateDiameter(Graphics graphics, Pen pen, float dpiX, float dpiY)
	{
		Recipe activeRecipe = _context.ActiveRecipe;
		if (activeRecipe != null)
		{
			PaintCenteredCircle(graphics, pen, _context.ScaledImage, (float)activeRecipe.CaptureSettings.PlateDiameter, dpiX, dpiY);
		}
	}

	private void PaintExpectedCentersArea(Graphics graphics, Pen pen, float dpiX, float dpiY)
	{
		if (_context.ActiveRecipe != null)
		{
			// Three circles mark the band where halo centres are expected: layout diameter minus
			// tolerance, the diameter itself, and plus tolerance. For example, 60 mm with
			// tolerance 5 gives 55, 60 and 65 mm.
			double num = (double)_context.ActiveRecipe.CenterCandidatesSettings.LayoutDiameter - _context.ActiveRecipe.CenterCandidatesSettings.LayoutTolerance;
			double num2 = _context.ActiveRecipe.CenterCandidatesSettings.LayoutDiameter;
			double num3 = (double)_context.ActiveRecipe.CenterCandidatesSettings.LayoutDiameter + _context.ActiveRecipe.CenterCandidatesSettings.LayoutTolerance;
			PaintCenteredCircle(graphics, pen, _context.ScaledImage, (float)num, dpiX, dpiY);
			PaintCenteredCircle(graphics, pen, _context.ScaledImage, (float)num2, dpiX, dpiY);
			PaintCenteredCircle(graphics, pen, _context.ScaledImage, (float)num3, dpiX, dpiY);
		}
	}

	private void PaintProcessResults(Graphics graphics, Pen pen, float dpiX, float dpiY)
	{
		// The image and plate circles are painted first, so the results overlay is drawn over
		// them.
		PaintImageDiameter(graphics, _context.PenForImageDiameter, dpiX, dpiY);
		PaintPlateDiameter(graphics, _context.PenForPaintPlateDiameter, dpiX, dpiY);
		Color colorForAutomaticHalo = _context.ColorForAutomaticHalo;
		using Brush automaticBrush = new SolidBrush(Color.FromArgb(colorForAutomaticHalo.ToArgb() & 0x3FFFFFFF));
		Color colorForManualHalo = _context.ColorForManualHalo;
		using Brush manualColor = new SolidBrush(Color.FromArgb(colorForManualHalo.ToArgb() & 0x3FFFFFFF));
		// The overlay is kept in _context.OverlayImage as well as drawn, so it stays available
		// after this call.
		_context.OverlayImage = (Bitmap)ProcessResultsPainter.GetResultsOverlay(_context, _context.PenForAutomaticHalo, automaticBrush, manualColor, _context.ColorForHaloNumber);
		DrawImageAtPhysicalSize(graphics, _context.OverlayImage, Point.Empty);
		// The colour overlay is optional and goes on top of everything else.
		if (_context.ColorOverlay != null)
		{
			DrawImageAtPhysicalSize(graphics, _context.ColorOverlay, Point.Empty);
		}
	}

	public static void PaintRoudMask(Image targetImage, Point offset, float diameter, Color color)
	{
		using Graphics graphics = Graphics.FromImage(targetImage);
		// A bitmap the size of the target is made to hold the mask, which is then drawn over the
		// target in one step.
		Image image = new Bitmap(targetImage.Width, targetImage.Height, graphics);
		using (Graphics graphics2 = Graphics.FromImage(image))
		{
			graphics2.SetClip(new Rectangle(0, 0, image.Width, image.Height));
			GraphicsPath path = new GraphicsPath();
			// The ellipse is centred on the image and moved by offset; everything outside it is
			// then filled with the colour, so only the round area keeps the original pixels.
			path.AddEllipse((float)offset.X + ((float)image.Width - diameter) / 2f, (float)offset.Y + ((float)image.Height - diameter) / 2f, diameter, diameter);
			// With the image rectangle added, the path's alternate fill paints only outside the
			// circle (the clip cuts any part of the circle beyond the image). A Region made from the
			// path is not used: libgdiplus turns it into a bitmap of at most 256 KB, so images over
			// about 2 megapixels failed with OutOfMemory on every repaint.
			path.AddRectangle(new Rectangle(0, 0, image.Width, image.Height));
			using Brush brush = new SolidBrush(color);
			graphics2.FillPath(brush, path);
		}
		graphics.DrawImage(image, 0, 0);
	}

	public static PointF[] GetRingCenters(int ringCount, float centersDiameter, double startAngle)
	{
		PointF[] array = new PointF[ringCount];
		for (int i = 0; i < ringCount; i++)
		{
			// Angles fall as i rises, starting at startAngle degrees and spaced 360/ringCount
			// apart. For example, 4 rings from 90° give 90°, 0°, −90° and −180°, placed top,
			// right, bottom, left once PaintRings flips Y, so numbering runs clockwise on screen.
			double num = Math.PI * 2.0 * (startAngle / 360.0 - (double)i / (double)ringCount);
			// Points lie on a circle of radius centersDiameter / 2 around the origin, with Y
			// pointing up; PaintRings moves them to the image centre.
			double num2 = Math.Cos(num) * (double)centersDiameter / 2.0;
			double num3 = Math.Sin(num) * (double)centersDiameter / 2.0;
			array[i] = new PointF((float)num2, (float)num3);
		}
		return array;
	}

	private static void PaintRings(Image targetImage, Pen ringPen, Brush ringBrush, Brush numberBrush, Font numberFont, PointF[] ringCenters, float innerDiameter, float outerDiameter)
	{
		using Graphics graphics = Graphics.FromImage(targetImage);
		StringFormat format = new StringFormat();
		format.Alignment = StringAlignment.Center;
		format.LineAlignment = StringAlignment.Center;
		for (int i = 0; i < ringCenters.Length; i++)
		{
			// The centre is found with integer division of the size, then Y is negated because the
			// ring points use Y-up coordinates while the image uses Y-down.
			float num = (float)(targetImage.Width / 2) + ringCenters[i].X;
			float num2 = (float)(targetImage.Height / 2) - ringCenters[i].Y;
			// Only the first ring gets the inner and outer diameter circles, which mark the
			// allowed halo size range; every ring gets a number.
			if (i == 0)
			{
				GraphicsPath innerPath = new GraphicsPath();
				innerPath.AddEllipse(num - innerDiameter / 2f, num2 - innerDiameter / 2f, innerDiameter, innerDiameter);
				graphics.DrawPath(ringPen, innerPath);
				GraphicsPath outerPath = new GraphicsPath();
				outerPath.AddEllipse(num - outerDiameter / 2f, num2 - outerDiameter / 2f, outerDiameter, outerDiameter);
				graphics.DrawPath(ringPen, outerPath);
			}
			// Numbers are 1-based and centred on the ring centre through the centred StringFormat.
			graphics.DrawString((i + 1).ToString(), numberFont, numberBrush, new PointF(num, num2), format);
		}
	}

	private void PaintCandidateContours(Graphics graphics, Pen pen, float dpiX, float dpiY)
	{
		// The contour overlay is built by ProcessResultsPainter for these pen and DPI values and
		// drawn at the origin, like the other overlays.
		Image candidateContoursOverlay = ProcessResultsPainter.GetCandidateContoursOverlay(_context, pen, dpiX, dpiY);
		DrawImageAtPhysicalSize(graphics, candidateContoursOverlay, Point.Empty);
	}

	private static void DrawImageAtPhysicalSize(Graphics graphics, Image image, PointF point)
	{
		// Draws at the image's physical size (pixels × Graphics DPI / image DPI), as GDI+ on
		// Windows does for a point; libgdiplus would draw it at its pixel size.
		graphics.DrawImage(image, new RectangleF(point.X, point.Y, image.Width * graphics.DpiX / image.HorizontalResolution, image.Height * graphics.DpiY / image.VerticalResolution));
	}
}
