/*
 * Exports one result as an XML file in a folder and records the outcome in ExportedCountRun.
 * ExportResult shapes an empty table from the columns of view 0 and fills it with the row of the
 * given id, taken from that view's data-source query. It then serializes the table, and when
 * IncludeImages is set it appends, through AppendImageElementToXmlDocument, the captured image and
 * a copy with the processed layer drawn over it as base64 PNG elements. Exported is recorded as 1
 * after the file is saved, and as 0 when the folder is missing or any step throws.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;


namespace Halos.Data
{
    internal class ResultExporter
    {
        public string PathWhereExport { get; set; }
        public bool IncludeImages { get; set; }

        private HalosContext Context { get; set; }


        public ResultExporter(string pathWhereExport, bool includeImages, HalosContext context)
        {
            PathWhereExport = pathWhereExport;
            IncludeImages = includeImages;
            Context = context;
        }

        /// <summary>
        /// Exports the result as an XML file.
        /// </summary>
        /// <param name="resultId">
        ///     The identifier of the result to be exported.
        /// </param>
        public void ExportResult(int resultId)
        {
            IStorage viewsStorage = Context.ViewsStorage;
            IStorage resultsStorage = Context.ResultsStorage;
            // A missing folder is not created; the export is recorded as failed.
            if (System.IO.Directory.Exists(PathWhereExport))
            {
                try
                {

                    // The table's shape comes from view 0's column rows, read in descending Id
                    // order.
                    DataTable view = ViewAdapter.GetEmptyTable(viewsStorage.ReadTable("ViewColumns", "SELECT * FROM Columns WHERE View = 0 ORDER BY Id DESC;"));
                    view.TableName = "Results";
                    string filter = viewsStorage.ReadString("SELECT DataSource FROM Views WHERE Id = 0;");
                    // The stored data-source query is narrowed by inserting a WHERE clause before
                    // ORDER BY: for id 42 it becomes ... WHERE Id = 42 ORDER BY .... Without ORDER
                    // BY nothing is inserted, and the in-memory Select below still keeps only rows
                    // with this id.
                    filter = filter.Replace("ORDER BY", string.Format("WHERE Id = {0} ORDER BY", resultId));

                    DataTable results = null;
                    if (!string.IsNullOrWhiteSpace(filter))
                    {
                        results = resultsStorage.ReadTable("DataSource", filter);
                    }

                    if (results != null && results.Rows.Count > 0)
                    {
                        foreach (DataRow result in results.Select(string.Format("Id = {0}", resultId)))
                        {
                            // Each matching source row is mapped onto a new row of the view table.
                            view.Rows.Add(ViewAdapter.FillLoadRow(view.NewRow(), result));
                        }
                    }

                    //Now we proceed to create the XML file
                    StringBuilder viewXml = new StringBuilder();
                    using (TextWriter sw = new StringWriter(viewXml))
                    {
                        XmlTextWriter textWriter = new XmlTextWriter(sw);
                        textWriter.Formatting = Formatting.Indented;
                        using (XmlWriter xw = textWriter)
                        {
                            // WriteXml names each row element after the table, hence the TableName
                            // Results set above.
                            view.WriteXml(xw);
                        }
                    }

                    string viewData = viewXml.ToString();

                    //Create the XML document with its declaration and, if desired, the actual images.
                    XmlDocument viewXmlDocument = new XmlDocument();
                    viewXmlDocument.LoadXml(viewData);
                    // The declaration is added afterwards, with no encoding and standalone yes.
                    viewXmlDocument.InsertBefore(viewXmlDocument.CreateXmlDeclaration("1.0", null, "yes"), viewXmlDocument.DocumentElement);
                    if (IncludeImages)
                    {
                        //Get a Bitmap image
                        Bitmap[] images = Context.GetStoredImagesByResultGUID(view.Rows[0].Field<string>("GUID"));
                        try
                        {
                            //And draw the contours over the captured image
                            using (Bitmap drawnOverCapturedImage = (Bitmap)images[0].Clone())
                            {
                                using (Graphics g = Graphics.FromImage(drawnOverCapturedImage))
                                {
                                    g.DrawImage(images[1], 0, 0, drawnOverCapturedImage.Width, drawnOverCapturedImage.Height);
                                }

                                AppendImageElementToXmlDocument(images[0], "CapturedImage", viewXmlDocument);
                                AppendImageElementToXmlDocument(drawnOverCapturedImage, "ProcessedImage", viewXmlDocument);
                            }
                        }
                        finally
                        {
                            // Every returned bitmap is disposed here, including any beyond the two
                            // used.
                            if (images != null)
                            {
                                foreach (Bitmap image in images)
                                {
                                    if (image != null)
                                    {
                                        image.Dispose();
                                    }
                                }
                            }
                        }
                    }

                    //Save the file using the Count Run Id as the filename.
                    viewXmlDocument.Save(Path.Combine(PathWhereExport, string.Format("{0:D8}.xml", resultId)));
                    // Recorded as exported only after Save returns; the file name pads the id to
                    // eight digits, so 42 is saved as 00000042.xml.
                    string[] columns = new string[2] { "CountRunId", "Exported" };
                    string[] values = new string[2] { resultId.ToString(), "1" };

                    Context.ResultsStorage.InsertInto("ExportedCountRun", columns, values);
                }
                catch (System.Exception)
                {
                    // Any exception in the export, including one from the insert above, records a
                    // 0 row.
                    string[] columns = new string[2] { "CountRunId", "Exported" };
                    string[] values = new string[2] { resultId.ToString(), "0" };
                    Context.ResultsStorage.InsertInto("ExportedCountRun", columns, values);
                }
            }
            else
            {
                string[] columns = new string[2] { "CountRunId", "Exported" };
                string[] values = new string[2] { resultId.ToString(), "0" };
                Context.ResultsStorage.InsertInto("ExportedCountRun", columns, values);
            }
        }

        /// <summary>
        /// Appends an image to the specified parent element (and its corresponding parent document).
        /// </summary>
        /// <param name="image">
        ///     The image.
        /// </param>
        /// <param name="elementName">
        ///     The element (tag) name.
        /// </param>
        /// <param name="xmlDocument">
        ///     The parent XML document.
        /// </param>
        private static void AppendImageElementToXmlDocument(Image image, string elementName, XmlDocument xmlDocument)
        {
            StringBuilder stringBuilder = new StringBuilder();

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The image is encoded as PNG in memory and its bytes are written as base64 text
                // inside one element.
                image.Save(memoryStream, ImageFormat.Png);
                memoryStream.Position = 0;

                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                // Fragment conformance keeps an XML declaration out of the text, which must parse
                // as a fragment when assigned to InnerXml below.
                xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;
                using (var xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement(elementName);
                    byte[] imageData = memoryStream.ToArray();
                    xmlWriter.WriteBase64(imageData, 0, imageData.Length);
                    xmlWriter.WriteEndElement();
                }
            }

            XmlDocumentFragment fragment = xmlDocument.CreateDocumentFragment();
            fragment.InnerXml = stringBuilder.ToString();
            // Appending the fragment moves its parsed element to the end of the root element.
            xmlDocument.DocumentElement.AppendChild(fragment);
        }
    }
}
