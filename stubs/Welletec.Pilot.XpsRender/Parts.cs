// Stand-in for the XPS renderer and viewer library (assembly Welletec.Pilot.XpsRender): its root
// namespace and the namespaces .BarcodeLabels, .External, .GraphicLayer, .Printer, .RenderToImage
// and .Adorners, with the members that the project calls. Plain: nothing is printed or rendered.
using System;
using System.IO;
using System.Windows;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender.BarcodeLabels;

namespace Welletec.Pilot.XpsRender
{
    public enum XpsRenderType
    {
        RenderType,
        ExternalViewer,
        LoodsmanViewer,
        Comparable
    }

    public static class LocalizationResources
    {
        public const string UnknownAuthor = "Неизвестный автор";
        public const string PathIsNullOrEmpty = "Путь к файлу не задан";
        public const string CompareAbsolutelyIdentical = "Документы идентичны";
        public const string CompareAbsolutelyDiffrent = "Документы полностью различаются";
        public const string Fullscreen = "Полноэкранный режим";
        public const string ExitFullscreen = "Выйти из полноэкранного режима";
    }
}

namespace Welletec.Pilot.XpsRender.BarcodeLabels
{
    public interface IBarcodeLabelImporter
    {
    }

    public interface IBarcodeLabelsFactory
    {
    }

    public interface IBarcodeLabelsModifier
    {
        void SaveLabels(string textLabels);

        void SaveBarcode(string barcode);
    }

    /// <summary>
    /// The stamp's text labels and the barcode of a document, or the error met in reading them.
    /// </summary>
    public class BarcodeLabelsEventArgs : EventArgs
    {
        public BarcodeLabelsEventArgs(string textLabels, string barcode)
        {
            TextLabels = textLabels;
            Barcode = barcode;
        }

        public BarcodeLabelsEventArgs(Exception error)
        {
            Error = error;
        }

        public string TextLabels { get; private set; }

        public string Barcode { get; private set; }

        public Exception Error { get; private set; }
    }

    [Serializable]
    public class BarcodeLabelContent
    {
        public string TextLabelsDescription { get; set; }

        public string BarcodeDescription { get; set; }
    }
}

namespace Welletec.Pilot.XpsRender.External
{
    public interface IRotationSaver
    {
    }
}

namespace Welletec.Pilot.XpsRender.GraphicLayer
{
    public interface IGraphicLayerFactory
    {
    }
}

namespace Welletec.Pilot.XpsRender.Printer
{
    public interface IPrintDialogFactory
    {
    }

    public interface IXpsPrintable
    {
    }

    public class UsualPrintDialogFactory : IPrintDialogFactory
    {
        public virtual Window CreateView(IXpsPrintable xpsPrintable)
        {
            return new Window();
        }
    }

    [Serializable]
    public class PrinterUserSettings
    {
    }

    public class PrintSender
    {
        /// <summary>
        /// Plain: prints nothing and names no print job.
        /// </summary>
        public string Print(Stream document, PrinterUserSettings printerUserSettings)
        {
            return string.Empty;
        }
    }
}

namespace Welletec.Pilot.XpsRender.RenderToImage
{
    public class ImageRenderer
    {
        public void Init(string directory, string prefix, string format, int pageStep)
        {
        }

        public void SaveWithTileManager(Stream document, string fileName)
        {
        }
    }

    public static class XpsImageUtils
    {
        public static void SaveAsImage(ImageRenderer renderer, Stream document, string fileName, string directory, BarcodeLabelContent barcodeLabels, object pages, bool isOriginalPreserved)
        {
        }

        public static bool IsImageXps(Stream document)
        {
            return false;
        }

        public static void RasterizeExtractingImages(XpsDocument document, string fileName, string directory)
        {
        }
    }

    public static class XpsThumbnailExtractor
    {
        public static void ExtractThumbnail(string xpsFileName, string thumbnailFileName, int width, int height)
        {
        }
    }
}

namespace Welletec.Pilot.XpsRender.Adorners
{
    public enum AdornerLayerType
    {
        Normal,
        XpsViewerError,
        UpperNormal
    }
}
