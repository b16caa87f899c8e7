using Halos.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Halos.PrintingForms
{
    public class ReportPrinter
    {
        #region Fields

        private HalosContext _context;
        private System.Drawing.Printing.PrintDocument _printDocument;
        private List<DrawableForm> _reportForms;
        /// <summary>
        /// One inch in hundredths of an inch, the unit PageSettings.Margins uses: 1 * 1000 *
        /// 39.37007874015748 / 1000 is about 39.37, which rounds to 39. So every margin is about 1
        /// cm.
        /// </summary>
        private static readonly int margin = (int)Math.Round((1.0d * 1000d * 39.37007874015748) / 1000, 0);
        private DrawableForm _reportForm;
        private double _lastHeight;

        #endregion Fields

        #region Constructors

        public ReportPrinter(HalosContext context)
        {
            this._context = context;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Stampa un report composto da più forms.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="reportName"></param>
        /// <param name="reportForms"></param>
        public void PrintReport(IWin32Window owner, string reportName, List<DrawableForm> reportForms)
        {
            // A null or empty list prints nothing and shows no dialog.
            if (reportForms == null || reportForms.Count == 0)
            {
                return;
            }

             // The list is kept by reference, and the PrintPage handler removes forms from it as
             // they are printed. The caller's list is therefore empty after a completed print.
             this._reportForms = reportForms;
            this._printDocument = new System.Drawing.Printing.PrintDocument();
            _printDocument.DocumentName = reportName;

            if (true)
            {
                #region _printDocument.PrinterSettings.PaperSizes[0]

                // Picks the printer's own A4 entry when it reports one. Otherwise a custom 827 x
                // 1169 size (hundredths of an inch, about 210 x 297 mm) stands in for it.
                foreach (PaperSize paperSize in _printDocument.PrinterSettings.PaperSizes)
                {
                    if (paperSize.PaperName == "A4")
                    {
                        _printDocument.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;
                        break;
                    }
                }

                if (_printDocument.PrinterSettings.DefaultPageSettings.PaperSize.PaperName != "A4")
                {
                    _printDocument.PrinterSettings.DefaultPageSettings.PaperSize = new PaperSize("myA4", 827, 1169);
                }
                #endregion _printDocument.PrinterSettings.PaperSizes[0]
            }

            _printDocument.QueryPageSettings += new QueryPageSettingsEventHandler(printDocument_QueryPageSettings);
            _printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);

            PrintDialog printDlg1 = new PrintDialog();
            printDlg1.AllowPrintToFile = false;
            printDlg1.Document = _printDocument;

            if (printDlg1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Orientation is taken from the first form only and applies to the whole document.
                // The comparison ignores case.
                _printDocument.DefaultPageSettings.Landscape = _reportForms[0].Orientation.ToLower() == ("landscape");
                _printDocument.Print();
            }
            printDlg1.Dispose();
        }
        private void printDocument_QueryPageSettings(Object sender, QueryPageSettingsEventArgs e)
        {
            e.PageSettings.Margins.Top = e.PageSettings.Margins.Bottom = e.PageSettings.Margins.Left = e.PageSettings.Margins.Right = margin;
        }

        /// <summary>
        /// Stampa la pagina del report.
        /// Se viene impostata a true la proprietà HasMorePages viene mostrata di nuovo una nuova pagina.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument_PrintPage(Object sender, PrintPageEventArgs e)
        {
            try
            {
                if (_reportForms.Count > 0)
                {
                    // MarginBounds is in hundredths of an inch, the printer's default unit, and the
                    // Graphics may still carry the previous page's millimetres (Mono keeps one for
                    // the whole document): the unit is set back before the clip is taken.
                    e.Graphics.PageUnit = GraphicsUnit.Display;
                    e.Graphics.SetClip(Rectangle.Inflate(e.MarginBounds, 0, 0));
                    e.Graphics.PageUnit = GraphicsUnit.Millimeter;

                    // Forms are printed from the end of the list backwards. The last form is
                    // printed first and removed only once all its contents have fit.
                    this._reportForm = this._reportForms[this._reportForms.Count - 1];
                    // Header and Contents must be DrawableComposite-compatible and non-null here.
                    // Unlike DrawableForm.Draw, this handler performs no null checks.
                    this._reportForm.Header.Draw(e.Graphics);

                    this._lastHeight = this._reportForm.Header.LastDrawnY;

                    bool drawSuccessfull = false;
                    bool anyContentDrawn = false;

                    DrawableComposite contents = (DrawableComposite)this._reportForm.Contents;

                    // Contents is consumed destructively: each drawable that draws successfully is
                    // removed. The same form therefore resumes from the first item that did not
                    // fit on the next page.
                    while (contents.contents.Count > 0)
                    {
                        IDrawable drawable = contents.contents.First.Value; // Prendo il primo elemento della lista
                        drawable.LastDrawnY = this._lastHeight;

                        if (drawable.GetType() == typeof(DrawableBitmap))
                        {
                            DrawableBitmap drawableBitmap = (DrawableBitmap)drawable;
                            try
                            {
                                // The image source is chosen by ImageMode. The comparison ignores
                                // case and surrounding spaces.
                                if (drawableBitmap.ImageMode.ToUpper().Trim() == "SQLITE_RESULTS_APT_TESTLAYOUT")
                                {
                                    drawableBitmap.Bitmap = new global::Halos.Data.ImageHandler(_context).ReadTestResults(drawableBitmap.FileName);
                                }
                                else
                                {
                                    drawableBitmap.Bitmap = new global::Halos.Data.ImageHandler(_context).ReadImage(drawableBitmap.FileName);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed image load is only logged. The drawable is still drawn,
                                // without a fresh bitmap.
                                Console.WriteLine(ex.Message);
                                // Prosegue ignorando il bitmap non caricato
                            }
                        }
                        bool successfullDraw = drawable.Draw(e.Graphics);
                        // A false result means the item did not fit. Despite its name,
                        // drawSuccessfull set to true here means "page full, continue this form on
                        // another page". An item that fits on no page, first on its page and with
                        // nothing of it drawn, is passed over so that printing ends.
                        if (!successfullDraw && (anyContentDrawn || drawable.LastDrawnY != this._lastHeight))
                        {
                            drawSuccessfull = true;
                            this._lastHeight = 0;
                            break;
                        }
                        else
                        {
                            anyContentDrawn = true;
                            this._lastHeight = drawable.LastDrawnY;
                            contents.contents.RemoveFirst();
                        }
                    }

                    _reportForm.Footer.Draw(e.Graphics);
                    // Footer items are reset after every page so the same footer draws again on
                    // the next page.
                    foreach (IDrawable drawable in ((DrawableComposite)_reportForm.Footer).contents)
                    {
                        drawable.AlreadyPrinted = false;
                        drawable.Relative = false;
                    }

                    if (!drawSuccessfull)
                    {
                        _reportForms.RemoveAt(_reportForms.Count - 1);
                    }

                    // Printing continues while forms remain, including the current form when its
                    // contents overflowed.
                    e.HasMorePages = _reportForms.Count > 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion Methods
    }
}
