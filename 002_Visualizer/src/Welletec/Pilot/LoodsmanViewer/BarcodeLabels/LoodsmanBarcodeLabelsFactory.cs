/*
 * Reads and writes the barcode and text-label parts of an XPS package. Importers produce two XML
 * strings, text blocks and barcode, and deliver them through OnLoaded after giving each TextBlock
 * that lacks a FontFamily the Arial font. LoodsmanBarcodeLabelsImporter reads the strings from an
 * in-memory copy of the file, and LoodsmanCreateModelBarcodeLabelsImporter takes them from strings
 * supplied by the caller. LoodsmanBarcodeLabelsModifier.Update runs a string importer and writes
 * the results into the file at _fileName as two package parts. When an ILoodsman is set and the
 * modifier is not read-only, each write is bracketed by start, finish or cancel calls. The two
 * factories pair an importer with a modifier, one for an existing file and one for a document
 * being created.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Xml.Linq;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.BarcodeLabels
{
    #region Importers
    /// <summary>
    /// Subclasses supply only the raw strings. C# evaluates arguments left to right, so Load calls
    /// GetTextBlocks before GetBarcode.
    /// </summary>
    internal abstract class AbstractLoodsmanBarcodeLabelsImporter : IBarcodeLabelImporter
    {
        protected abstract string GetTextBlocks();
        protected abstract string GetBarcode();
        public EventHandler<BarcodeLabelsEventArgs> OnLoaded { get; set; }
        /// <summary>
        /// Returns the raw strings unchanged and lets exceptions propagate. The font default is
        /// applied only in LoadAsync.
        /// </summary>
        public BarcodeLabelsEventArgs Load()
        {
            return new BarcodeLabelsEventArgs(GetTextBlocks(), GetBarcode());
        }

        /// <summary>
        /// Runs synchronously on the calling thread, so OnLoaded is raised before this method
        /// returns. Errors from Load or from the font step are not thrown; they are delivered as
        /// args carrying the exception. An exception thrown by the handler itself does reach the
        /// caller. When no handler is set, both results and errors are discarded.
        /// </summary>
        public void LoadAsync()
        {
            BarcodeLabelsEventArgs args;
            try
            {
                args = Load();
                args = LoodsmanFontPrintErrorFix(args);
            }
            catch (Exception ex)
            {
                args = new BarcodeLabelsEventArgs(ex);
            }

            if (OnLoaded != null)
                OnLoaded(this, args);
        }

        /// <summary>
        /// If the text labels do not parse as XML, the content is returned unchanged. Otherwise,
        /// each TextBlock child of the root that has no FontFamily gets FontFamily="Arial". For
        /// example, in &lt;L&gt;&lt;TextBlock/&gt;&lt;TextBlock FontFamily="Courier"/&gt;&lt;/L&gt;
        /// only the first element changes. Matching uses the unqualified name, so TextBlock
        /// elements in an XML namespace are not touched. XElement.ToString indents its output, so
        /// whitespace can differ from the input, and the barcode passes through unchanged.
        /// </summary>
        private BarcodeLabelsEventArgs LoodsmanFontPrintErrorFix(BarcodeLabelsEventArgs content)
        {
            var parsedTextLabels = XpsTools.TryParseXml(content.TextLabels);
            if (parsedTextLabels == null)
                return content;
            foreach (var xElement in parsedTextLabels.Elements("TextBlock"))
            {
                if (xElement.Attribute("FontFamily") == null) 
                    xElement.SetAttributeValue("FontFamily", "Arial");
            }
            return new BarcodeLabelsEventArgs(parsedTextLabels.ToString(), content.Barcode);
        }
    }

    internal class LoodsmanBarcodeLabelsFactory : IBarcodeLabelsFactory
    {
        private readonly string _fileName;
        private readonly ILoodsman _loodsman;
        private readonly IExternalViewerModel _model;
        private readonly bool _readOnly;

        #region Settings

        /// <summary>
        /// The constructor fills this from the caller's stream, so importers no longer depend on
        /// that stream afterwards.
        /// </summary>
        readonly MemoryStream _fileStream = new MemoryStream();

        #endregion

        public LoodsmanBarcodeLabelsFactory(string fileName, Stream fileStream, ILoodsman loodsman, IExternalViewerModel model, bool readOnly)
        {
            IoUtils.CopyStream(fileStream, _fileStream);

            _fileName = fileName;
            _loodsman = loodsman;
            _model = model;
            _readOnly = readOnly;
        }

        /// <summary>
        /// Every importer from this factory reads the same in-memory copy.
        /// </summary>
        public IBarcodeLabelImporter GetImporter()
        {
            return new LoodsmanBarcodeLabelsImporter(_fileStream);
        }

        /// <summary>
        /// The modifier writes to the file at _fileName and not to the in-memory copy, so importers
        /// from this factory do not see later saves.
        /// </summary>
        public IBarcodeLabelsModifier GetModifier()
        {
            return new LoodsmanBarcodeLabelsModifier(_fileName, _loodsman, _model, _readOnly);
        }
    }

    internal class LoodsmanBarcodeLabelsImporter : AbstractLoodsmanBarcodeLabelsImporter
    {
        #region Settings

        readonly MemoryStream _fileStream;

        #endregion

        public LoodsmanBarcodeLabelsImporter(MemoryStream fileStream)
        {
            _fileStream = fileStream;
        }

        /// <summary>
        /// A missing barcode part, returned as a null stream, yields an empty string rather than an
        /// error.
        /// </summary>
        protected override string GetBarcode()
        {
            using (var package = Package.Open(_fileStream, FileMode.Open, FileAccess.Read))
            {
                var barcodeStream = XpsTools.GetStreamInPackage(package, "urn:uuid:710D8FDD-942A-422F-8C5F-BC5D614AE45B", "/Barcode.xml",
                    "application/x-welletec.barcode+xml", false);
                if (barcodeStream == null)
                    return string.Empty;
                using (var barcodeTextReader = new StreamReader(barcodeStream))
                    return barcodeTextReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Uses the same lookup as GetBarcode but for the text-labels part; a missing part yields
        /// an empty string.
        /// </summary>
        protected override string GetTextBlocks()
        {
            using (var package = Package.Open(_fileStream, FileMode.Open, FileAccess.Read))
            {
                var textLabelStream = XpsTools.GetStreamInPackage(package, "urn:uuid:C955F1AE-C128-444C-BC17-460757C302C9", "/TextLabels.xml",
                    "application/x-welletec.textlabels+xml", false);
                if (textLabelStream == null)
                    return string.Empty;
                using (var textReader = new StreamReader(textLabelStream))
                    return textReader.ReadToEnd();
            }
        }
    }

    #endregion

    #region Modifier

    internal class LoodsmanBarcodeLabelsModifier : IBarcodeLabelsModifier
    {
        private readonly string _fileName;
        private readonly ILoodsman _loodsman;
        private readonly IExternalViewerModel _model;
        private readonly bool _readOnly;
        public event EventHandler WasChangedBarcodeLabels;

        /// <summary>
        /// Leaves _model null and _readOnly false, so Update saves without any reload afterwards.
        /// </summary>
        public LoodsmanBarcodeLabelsModifier(string fileName, ILoodsman loodsman)
        {
            _fileName = fileName;
            _loodsman = loodsman;
        }

        /// <summary>
        /// With only a file name, _loodsman is null and _readOnly is false. Saves then write the
        /// file without any ILoodsman calls, and Update is never skipped.
        /// </summary>
        public LoodsmanBarcodeLabelsModifier(string fileName)
        {
            _fileName = fileName;
        }

        public LoodsmanBarcodeLabelsModifier(string fileName, ILoodsman loodsman, IExternalViewerModel model, bool readOnly)
        {
            _fileName = fileName;
            _loodsman = loodsman;
            _model = model;
            _readOnly = readOnly;
        }

        /// <summary>
        /// Raises WasChangedBarcodeLabels and saves nothing itself.
        /// </summary>
        public void Apply(object builder)
        {
            if (WasChangedBarcodeLabels != null)
                WasChangedBarcodeLabels(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing when read-only. The importer normalises the barcode and fonts first; labels
        /// are saved before the barcode, then the model reloads the file so the view shows the
        /// saved parts. An error of the importer is thrown to the caller, and nothing is saved.
        /// </summary>
        public void Update(string textblocks, string barcode)
        {
            if (_readOnly) return;
            var importer = new LoodsmanCreateModelBarcodeLabelsImporter(textblocks, barcode);
            importer.OnLoaded += (sender, args) =>
            {
                // "throw args.Error" rethrows the captured exception from this point, which
                // replaces its original stack trace.
                if (args.Error != null)
                    throw args.Error;
                // Each save is a separate start/finish session, so if SaveBarcode fails after
                // SaveLabels succeeds, the new labels stay in the file. The model is reloaded only
                // after both saves succeed.
                SaveLabels(args.TextLabels);
                SaveBarcode(args.Barcode);
                if (_model != null)
                    _model.ReloadCurrentFile();
            };
            importer.LoadAsync();
        }

        /// <summary>
        /// The ILoodsman condition uses only readonly fields, so Start and Finish or Cancel are
        /// always made as a pair or not at all.
        /// </summary>
        public void SaveLabels(string textLabels)
        {
            if (_loodsman != null && !_readOnly)
                _loodsman.StartSaveFile();
            try
            {
                using (Package package = Package.Open(_fileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    // StreamWriter(Stream) writes UTF-8 without a byte-order mark. Disposing the
                    // writer closes the part stream before the package is disposed, and disposing
                    // the package writes the changes to the file.
                    var stream = XpsTools.GetStreamInPackage(package, "urn:uuid:C955F1AE-C128-444C-BC17-460757C302C9", "/TextLabels.xml",
                    "application/x-welletec.textlabels+xml", true);
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(textLabels);
                        writer.Flush();
                    }
                }

                // FinishSaveFile sits inside the try block, so an exception from it also leads to
                // CancelSaveFile and a rethrow.
                if (_loodsman != null && !_readOnly)
                    _loodsman.FinishSaveFile();
            }
            catch (Exception)
            {
                if (_loodsman != null && !_readOnly)
                    _loodsman.CancelSaveFile();
                throw;
            }
        }

        /// <summary>
        /// Follows the same steps as SaveLabels but targets the barcode part. Update passes in a
        /// barcode that has already been processed by XpsWriter.GetBarcode.
        /// </summary>
        public void SaveBarcode(string barcodeTextDescription)
        {
            if (_loodsman != null && !_readOnly) 
                _loodsman.StartSaveFile();
            try
            {
                using (Package package = Package.Open(_fileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    var stream = XpsTools.GetStreamInPackage(package, "urn:uuid:710D8FDD-942A-422F-8C5F-BC5D614AE45B", "/Barcode.xml",
                        "application/x-welletec.barcode+xml", true);
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(barcodeTextDescription);
                        writer.Flush();
                    }
                }
                if (_loodsman != null && !_readOnly)
                    _loodsman.FinishSaveFile();
            }
            catch (Exception)
            {
                if (_loodsman != null && !_readOnly) 
                    _loodsman.CancelSaveFile();
                throw;
            }
        }
    }

    #endregion

    #region CreateDocument

    /// <summary>
    /// Used for a document being created. The importer works from the given strings, and the
    /// modifier has only a file name, so its saves make no ILoodsman calls and are never read-only.
    /// </summary>
    internal class LoodsmanCreateBarcodeLabelsFactory : IBarcodeLabelsFactory
    {
        private readonly string _fileName;
        private readonly string _textBlock;
        private readonly string _barcode;
        
        public LoodsmanCreateBarcodeLabelsFactory(string fileName, string textBlock, string barcode)
        {
            _fileName = fileName;
            _textBlock = textBlock;
            _barcode = barcode;
        }
        public IBarcodeLabelImporter GetImporter()
        {
            return new LoodsmanCreateModelBarcodeLabelsImporter(_textBlock, _barcode);
        }
        public IBarcodeLabelsModifier GetModifier()
        {
            return new LoodsmanBarcodeLabelsModifier(_fileName);
        }
    }

    internal class LoodsmanCreateModelBarcodeLabelsImporter : AbstractLoodsmanBarcodeLabelsImporter
    {
        private readonly string _textBlock;
        private readonly string _barcode;

        public LoodsmanCreateModelBarcodeLabelsImporter(string textBlock, string barcode)
        {
            _textBlock = textBlock;
            _barcode = barcode;
        }

        /// <summary>
        /// A null barcode or one that does not parse gives an empty string. Otherwise
        /// XpsWriter.GetBarcode receives the parsed element and its concatenated text; for example,
        /// &lt;Barcode&gt;123&lt;/Barcode&gt; is passed along with "123".
        /// </summary>
        protected override string GetBarcode()
        {
            if (_barcode == null) return string.Empty;
            var barcodeElement = XpsTools.TryParseXml(_barcode);
            return barcodeElement == null ? "" : XpsWriter.GetBarcode(barcodeElement, barcodeElement.Value);
        }

        /// <summary>
        /// Returned exactly as given, including null.
        /// </summary>
        protected override string GetTextBlocks()
        {
            return _textBlock;
        }
    }

    #endregion
}
