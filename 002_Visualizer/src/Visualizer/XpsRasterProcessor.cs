/*
 * Offers XPS processing to the host as a plugin: rasterizing pages to image files, extracting
 * thumbnails and reporting the image format of the first page. Each public method catches every
 * exception, stores its message for GetLastError and returns false. Callers check the result
 * first, then fetch the message. The constructor binds DispatcherHolder to the dispatcher of the
 * creating thread and gives that thread Russian culture.
 */
using Welletec.Pilot.Common;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.RenderToImage;
using Welletec.Pilot.XpsRender.Tools;
using Proxy.Net;
using System;
using System.IO;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

namespace Visualizer
{
    [Plugin]
    public class XpsRasterProcessor : NonVisualPlugin, IXpsRasterProcessor
    {
        /// <summary>
        /// Holds the message of the latest failure. A later success does not reset it, so it is
        /// meaningful only right after a false return.
        /// </summary>
        string _lastError = string.Empty;

        public XpsRasterProcessor()
        {            
            DispatcherHolder.Dispatcher = Dispatcher.CurrentDispatcher;
            DispatcherHolder.Dispatcher.Thread.CurrentCulture = new System.Globalization.CultureInfo("ru");
            DispatcherHolder.Dispatcher.Thread.CurrentUICulture = new System.Globalization.CultureInfo("ru");            
        }

        public string GetLastError()
        {
            return _lastError;
        }

        /// <summary>
        /// Reads the document twice. The first pass imports its barcode and text labels from a
        /// memory copy; the second renders the pages with those labels as images beside
        /// imageFileName.
        /// </summary>
        public bool Resterize(string documentFileName, string imageFileName, double resolution, bool isOriginalPreserved)
        {
            try
            {                
                BarcodeLabelsEventArgs barcodeLabelsEventArgs;
                using (var file = File.OpenRead(documentFileName))
                {
                    using (var extractedFile = IoUtils.CreateMemoryStream(file))
                    {
                        var importer = new LoodsmanBarcodeLabelsImporter(extractedFile);
                        barcodeLabelsEventArgs = importer.Load();
                    }
                }

                var barcodeLabels =
                    new BarcodeLabelContent()
                    {
                        TextLabelsDescription = barcodeLabelsEventArgs.TextLabels,
                        BarcodeDescription = barcodeLabelsEventArgs.Barcode,
                    };

                using (var file = File.OpenRead(documentFileName))
                {
                    var extractedFile = IoUtils.CreateMemoryStream(file);
                    var renderer = new ImageRenderer();

                    var directory = Path.GetDirectoryName(imageFileName);
                    // For C:\out\page.png this gives directory C:\out, format png without the dot,
                    // and page as the base name passed below.
                    renderer.Init(directory, "", Path.GetExtension(imageFileName).TrimStart(new[] { '.' }), 1);
                    XpsImageUtils.SaveAsImage(renderer, extractedFile, Path.GetFileNameWithoutExtension(imageFileName), directory, barcodeLabels, null, true);
                }
                return true;
            }
            catch (Exception exc)
            {
                _lastError = exc.Message;
                return false;
            }
        }

        public bool ExtractThumbnail(string xpsFileName, string thumbnailFileName, int width, int height)
        {
            try
            {
                // The library writes the thumbnail file; only its exceptions are turned into a
                // false result here.
                XpsThumbnailExtractor.ExtractThumbnail(xpsFileName, thumbnailFileName, width, height);
                return true;                
            }
            catch (Exception exc)
            {
                _lastError = exc.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true with an empty format for files that IsImageXps does not recognize, or whose
        /// first page has no image. It returns false only when reading throws.
        /// </summary>
        public bool GetFirstPageFormat(string filename, out string format)
        {
            format = string.Empty;
          
            try
            {
                if (!IsFileGeneratedByXpsConstructor(filename)) return true;

                using (var xpsDocument = new XpsDocument(filename, FileAccess.Read))
                {
                    IXpsFixedDocumentSequenceReader fixedDocumentSequenceReader =
                        xpsDocument.FixedDocumentSequenceReader;

                    if (fixedDocumentSequenceReader != null)
                    {
                        // Only the first image of the first page of the first fixed document is
                        // examined. An empty document list throws inside the try and yields false.
                        var enumerator =
                            fixedDocumentSequenceReader.FixedDocuments[0].FixedPages[0].Images.GetEnumerator();
                        enumerator.MoveNext();

                        var image = enumerator.Current;

                        if (image != null)
                        {
                            // Takes the extension from the image part's URI, dot included, so
                            // /Resources/img.png gives .png.
                            format = Path.GetExtension(image.Uri.OriginalString);
                            return true;
                        } 
                    }
                }
            }
            catch (Exception exc)
            {
                _lastError = exc.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the file only so that XpsImageUtils.IsImageXps can inspect the stream. The stream
        /// is closed before the caller reopens the file as an XpsDocument.
        /// </summary>
        bool IsFileGeneratedByXpsConstructor(string documentFileName)
        {
            using (var file = File.OpenRead(documentFileName))
            {
                return XpsImageUtils.IsImageXps(file);
            }
        }
        private void RasterizeExtractingImages(string documentFileName, string imageFileName)
        {            
            using (XpsDocument inputDocument = new XpsDocument(documentFileName, FileAccess.Read))
            {
                XpsImageUtils.RasterizeExtractingImages(inputDocument, Path.GetFileNameWithoutExtension(imageFileName), Path.GetDirectoryName(imageFileName));
            }
        }

        private void RasterizeWholePages(string documentFileName, string imageFileName, double resolution)
        {
            ImageRenderer renderer = new ImageRenderer();
            renderer.Init(Path.GetDirectoryName(imageFileName), "", Path.GetExtension(imageFileName), 1);            

            using (var file = File.OpenRead(documentFileName))
            {
                var extractedFile = IoUtils.CreateMemoryStream(file);
                renderer.SaveWithTileManager(extractedFile, Path.GetFileName(imageFileName));
            }
        }
    }
}
