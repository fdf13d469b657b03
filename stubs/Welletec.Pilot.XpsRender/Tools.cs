// Stand-in for the XPS renderer and viewer library (assembly Welletec.Pilot.XpsRender), namespace
// Welletec.Pilot.XpsRender.Tools: the package, XML, stream and file helpers that the project calls.
// The package parts, XML, stream copies and serialized files are handled for real with the
// framework; what draws into pages (constructing, merging, fixing lines) is plain.
using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Linq;
using Welletec.Pilot.XpsRender.BarcodeLabels;

namespace Welletec.Pilot.XpsRender.Tools
{
    public enum EUpdateFlag
    {
        IsStart,
        SIGNATURES
    }

    public static class XpsTools
    {
        /// <summary>
        /// The stream of a package part, found by its name. A missing part is created, with the
        /// package's relationship of the given type, only when create is set; otherwise the result
        /// is null. A stream asked with create starts empty, for the caller to write.
        /// </summary>
        public static Stream GetStreamInPackage(Package package, string relationshipType, string partName, string contentType, bool create)
        {
            var partUri = PackUriHelper.CreatePartUri(new Uri(partName, UriKind.Relative));
            if (!package.PartExists(partUri))
            {
                if (!create)
                {
                    return null;
                }
                package.CreatePart(partUri, contentType);
                package.CreateRelationship(partUri, TargetMode.Internal, relationshipType);
            }
            var part = package.GetPart(partUri);
            return create ? part.GetStream(FileMode.Create, FileAccess.ReadWrite) : part.GetStream(FileMode.Open, package.FileOpenAccess);
        }

        /// <summary>
        /// The parsed element, or null for text that is not XML.
        /// </summary>
        public static XElement TryParseXml(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                return XElement.Parse(text);
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// The barcode's placement, its attributes OffsetX and OffsetY, as invariant numbers.
        /// </summary>
        public static Tuple<string, string> GetOffsetsOfBarcode(string barcode)
        {
            var element = XElement.Parse(barcode);
            return Tuple.Create((string)element.Attribute("OffsetX") ?? "0", (string)element.Attribute("OffsetY") ?? "0");
        }

        public static string SetOffsetsToBarcode(string barcode, double offsetX, double offsetY)
        {
            var element = XElement.Parse(barcode);
            element.SetAttributeValue("OffsetX", offsetX.ToString(CultureInfo.InvariantCulture));
            element.SetAttributeValue("OffsetY", offsetY.ToString(CultureInfo.InvariantCulture));
            return element.ToString();
        }

        /// <summary>
        /// Plain: the new labels keep their own placement.
        /// </summary>
        public static string SetTextLabelsOffsets(string existingTextLabels, string textLabels)
        {
            return textLabels;
        }

        /// <summary>
        /// Plain: the labels are not drawn into the pages, and the document is given back as it is.
        /// </summary>
        public static MemoryStream InjectBarcodeLabels(MemoryStream document, BarcodeLabelContent barcodeLabels)
        {
            return document;
        }
    }

    public static class XpsWriter
    {
        /// <summary>
        /// The barcode element as the document stores it: its name and attributes, with the given
        /// text.
        /// </summary>
        public static string GetBarcode(XElement barcode, string text)
        {
            return new XElement(barcode.Name, barcode.Attributes(), text).ToString();
        }

        public static string GetConstantBarcode(string barcode)
        {
            return barcode;
        }

        public static string GetConstantTextLabel(string textLabels)
        {
            return textLabels;
        }
    }

    public static class IoUtils
    {
        /// <summary>
        /// A copy of the whole stream, from its start, positioned at its start.
        /// </summary>
        public static MemoryStream CreateMemoryStream(Stream source)
        {
            var copy = new MemoryStream();
            CopyStream(source, copy);
            return copy;
        }

        /// <summary>
        /// Replaces the destination's content with the whole source, and leaves both at their
        /// start.
        /// </summary>
        public static void CopyStream(Stream source, Stream destination)
        {
            source.Position = 0;
            destination.Position = 0;
            source.CopyTo(destination);
            destination.SetLength(destination.Position);
            destination.Flush();
            source.Position = 0;
            destination.Position = 0;
        }
    }

    public static class BinarySerializer
    {
        public static T ReadFromBinaryFile<T>(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }

    public class XpsZeroLineDeleter
    {
        /// <summary>
        /// Plain: the document is given back as it is.
        /// </summary>
        public MemoryStream FixZeroLine(MemoryStream document)
        {
            return document;
        }
    }

    /// <summary>
    /// Plain: builds no file.
    /// </summary>
    public class XpsConstructor
    {
        public void Create(string fileName)
        {
        }

        public void AddPage(string image)
        {
        }

        public void Close()
        {
        }
    }

    public static class IsolatedMerger
    {
        /// <summary>
        /// Plain: the labels are not drawn into the pages; the destination is the source as it is.
        /// </summary>
        public static void MergeTextBlockAndBarcode(string sourceXpsFileName, string destXpsFileName)
        {
            File.Copy(sourceXpsFileName, destXpsFileName, true);
        }
    }
}
