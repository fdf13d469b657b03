/*
 * Hosts an XPS render view for a simplified viewer: it builds the render view model, opens files
 * into it, clears it and adds barcode and text labels to a file. InitRenderView must run after the
 * XpsRenderView field is set and before any other method, since the others dereference
 * XpsRenderModel. Adding labels is asynchronous: the file is copied into memory, and saving
 * happens in the importer's loaded handler, which carries the positions of any existing barcode
 * and labels over to the new ones.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Welletec.Pilot.Common;
using Welletec.Pilot.LoodsmanViewer;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.LoodsmanViewer.Signatures;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;
using Welletec.Pilot.XpsRender.GraphicLayer;
using Visualizer.Tools;

namespace Visualizer
{
    [SuppressMessage("ReSharper", "FieldCanBeMadeReadOnly.Local")]
    class SimplifiedExternalViewerModel : PropertyChangedBase, IRenderHostApp
    {
        private readonly Dispatcher _dispatcher;
        private IPreviewModel _xpsRenderModel;

        public SimplifiedExternalViewerModel(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Set from outside; it must be assigned before InitRenderView, which writes the view model
        /// into it.
        /// </summary>
        public XpsRenderView XpsRenderView;

        public XpsRenderType AppType
        {
            get
            {
                return XpsRenderType.ExternalViewer;
            }
        }

        public Dispatcher GetDispatcher()
        {
            return _dispatcher;
        }

        public ICommand ToggleNavigationCommand { get; private set; }

        public string ToggleHintText { get; private set; }

        public IPreviewModel XpsRenderModel
        {
            get { return _xpsRenderModel; }
            set
            {
                _xpsRenderModel = value;
                // Raises a change notification so bindings on the view pick up the replaced model.
                NotifyOfPropertyChange(() => XpsRenderModel);
            }
        }

        public void InitRenderView()
        {
            XpsRenderModel = new XpsRenderViewModel(new PrinterDialogFactory(IntPtr.Zero),
                new BaseAnnotationProxy(), this, new Toolbar(),
                RenderMode.Normal);
            XpsRenderModel.AnnotationViewModel = new EditModeAnnotationViewModel();
            XpsRenderModel.SignatureViewModel = new EditModeSignatureViewModel();

            XpsRenderView.ViewModel = XpsRenderModel;
        }

        public void OpenFile(string fileName)
        {
            // This saver has no save-notification object, so rotating the shown document rewrites
            // this same file and any write error reaches the caller.
            XpsRenderModel.SetRotationSaver(new RotatorSaver(fileName));
            using (var stream = File.OpenRead(fileName))
            {
                XpsRenderModel.Show(stream);
            }
        }

        public void Clear()
        {
            XpsRenderModel.Clear(false);
        }

        public void AddBarcodeLabels(string fileName, string textBlock, string barcode)
        {
            IBarcodeLabelsModifier modifier;
            // Stays null when no barcode is given; the loaded handler then saves only the labels.
            string barcodeForXps = null;
            LoodsmanBarcodeLabelsImporter importer;
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
            {
                // Not disposed with the file: the importer reads this copy after the file is closed.
                var ms = IoUtils.CreateMemoryStream(stream);
                var labelsFactory = new LoodsmanCreateBarcodeLabelsFactory(fileName, textBlock, barcode);
                // The graphic layer factory gets the in-memory copy, not the file stream, which is
                // closed when this using block ends.
                XpsRenderModel.SetFactories(null, null, labelsFactory, 
                    new LoodsmanViewerGraphicLayerFactory(fileName, ms, null, false),
                    fileName);

                if (barcode != null)
                {
                    var xBarcode = XpsTools.TryParseXml(barcode);
                    barcodeForXps = XpsWriter.GetBarcode(xBarcode, xBarcode.Value);
                }
                importer = new LoodsmanBarcodeLabelsImporter(ms);
                modifier = labelsFactory.GetModifier();
            }

            // The handler runs when LoadAsync finishes, which can be after this method returns; it
            // captures textBlock and barcodeForXps and reassigns textBlock.
            importer.OnLoaded += (sender, args) =>
            {
                // A document with neither a barcode nor labels takes the new content as given,
                // since there are no positions to copy.
                if (string.IsNullOrEmpty(args.Barcode) && string.IsNullOrEmpty(args.TextLabels))
                {
                    if (barcodeForXps != null)
                        modifier.SaveBarcode(barcodeForXps);
                    modifier.SaveLabels(textBlock);
                    return;
                }

                // Without a barcode in the document, the new one is saved as given.
                if (barcodeForXps != null && string.IsNullOrEmpty(args.Barcode))
                    modifier.SaveBarcode(barcodeForXps);
                else if (barcodeForXps != null)
                {
                    // The existing barcode supplies two offsets, parsed with the invariant culture
                    // so that "12.5" reads as 12.5 whatever the machine locale, and these are
                    // applied to the new barcode.
                    var offsets = XpsTools.GetOffsetsOfBarcode(args.Barcode);
                    barcodeForXps =
                        XpsTools.SetOffsetsToBarcode(barcodeForXps, double.Parse(offsets.Item1, CultureInfo.InvariantCulture),
                            double.Parse(offsets.Item2, CultureInfo.InvariantCulture));

                    var xExistingBarcode = XElement.Parse(args.Barcode);
                    var xNewBarcode = XElement.Parse(barcodeForXps);
                    // The new element then takes all attributes of the existing element in place
                    // of its own, so only its content comes from the new barcode.
                    xNewBarcode.ReplaceAttributes(xExistingBarcode.Attributes());
                    modifier.SaveBarcode(xNewBarcode.ToString());
                }

                // Labels are saved even when no barcode was given, positioned by
                // SetTextLabelsOffsets from the labels already in the document.
                textBlock = XpsTools.SetTextLabelsOffsets(args.TextLabels, textBlock);
                modifier.SaveLabels(textBlock);
            };

            importer.LoadAsync();
        }
    }
}
