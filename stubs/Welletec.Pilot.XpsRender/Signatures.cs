// Stand-in for the XPS renderer and viewer library (assembly Welletec.Pilot.XpsRender), namespace
// Welletec.Pilot.XpsRender.Signatures: the signature handler, view model and helpers, with the
// members that the project calls. Signature requests are kept in a part of the package, and signing
// records the time of signing; no certificate is used, so nothing is signed cryptographically and no
// signature reads as valid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;

namespace Welletec.Pilot.XpsRender.Signatures
{
    public interface ISignatureFactory
    {
    }

    public interface ISignatureProxy
    {
    }

    public interface ISignatureBuilder
    {
    }

    public interface ISignatureManager
    {
    }

    public interface ISigningListener
    {
    }

    public interface ISignatureDefinitionDlgPicker
    {
    }

    public interface ISignatureViewModel
    {
    }

    public interface ISignaturesLoadedListener
    {
        void OnSignaturesLoaded();
    }

    public enum SignResult
    {
        Inserted,
        Replaced
    }

    public class SignatureException : Exception
    {
        public SignatureException(string message)
            : base(message)
        {
        }
    }

    public class DigitalSignature
    {
    }

    /// <summary>
    /// A signature or a signature request as the viewer shows it.
    /// </summary>
    [Serializable]
    public class SignatureDisplayParams
    {
        public Guid SignerId { get; set; }

        public string RequestedSigner { get; set; }

        public string Role { get; set; }

        public string SignDate { get; set; }

        public bool IsSigned { get; set; }

        public bool IsValid { get; set; }

        public bool IsChecked { get; set; }

        public bool CanUserSign { get; set; }
    }

    public class SignatureHandler
    {
        public SignatureHandler()
        {
        }

        public SignatureHandler(ISignatureFactory factory)
        {
        }

        public void SetFactory(ISignatureFactory factory)
        {
        }

        public void Load(Stream stream)
        {
        }

        public void Clear()
        {
        }
    }

    public class SignatureViewModel : ISignatureViewModel
    {
        public SignatureViewModel(SignatureHandler signatureHandler, EmptyLoadingChanger loadingChanger, XpsRenderType renderType)
        {
            SignaturesCollection = new ObservableCollection<SignatureDisplayParams>();
        }

        public ObservableCollection<SignatureDisplayParams> SignaturesCollection { get; private set; }

        public virtual bool HasSignatures
        {
            get { return SignaturesCollection.Count > 0; }
        }

        /// <summary>
        /// Shows the signatures and signature requests of a package stream.
        /// </summary>
        public virtual void Load(Stream stream)
        {
            SignaturesCollection.Clear();
            foreach (var signature in new XpsSignaturesHelper(null).GetSignatureDisplayParams(stream))
            {
                SignaturesCollection.Add(signature);
            }
        }

        public void SetIsReadOnly(bool isReadOnly)
        {
        }
    }

    public class EmbeddedSignatureBuilder : ISignatureBuilder
    {
        public EmbeddedSignatureBuilder(ISignatureManager signatureManager, ISignaturesLoadedListener loadedListener)
        {
        }
    }

    /// <summary>
    /// Keeps the signature requests of a package in its part /SignatureDefinitions.xml, one element
    /// each, with the time of signing once signed.
    /// </summary>
    public class XpsSignaturesHelper
    {
        private const string RelationshipType = "http://schemas.microsoft.com/xps/2005/06/signature-definitions";

        public XpsSignaturesHelper(ISignatureProxy signatureProxy)
        {
        }

        /// <summary>
        /// Writes no signature; the result lets the caller go on as after a merge.
        /// </summary>
        public SignResult MergeDigitalSignatures(List<DigitalSignature> digitalSignatures, Stream package)
        {
            return SignResult.Inserted;
        }

        public void RemoveSignaturesAndDefinitions(Stream package)
        {
            ChangeRequests(package, requests => requests.RemoveNodes());
        }

        public void AddDefinitions(List<XpsSignatureDefinition> signatureDefinitions, Stream package)
        {
            var added = new List<XElement>();
            foreach (var definition in signatureDefinitions)
            {
                added.Add(new XElement("Request", new XAttribute("SpotId", definition.SpotId), new XAttribute("RequestedSigner", definition.RequestedSigner),
                    new XAttribute("Intent", definition.Intent), new XAttribute("SignBy", definition.SignBy)));
            }
            ChangeRequests(package, requests => requests.Add(added));
        }

        public Collection<SignatureDisplayParams> GetSignatureDisplayParams(Stream package)
        {
            using (var opened = Package.Open(package, FileMode.Open, FileAccess.Read))
            {
                return new Collection<SignatureDisplayParams>(ReadRequests(opened).Elements().Select(request => new SignatureDisplayParams
                {
                    SignerId = (Guid)request.Attribute("SpotId"),
                    RequestedSigner = (string)request.Attribute("RequestedSigner"),
                    Role = (string)request.Attribute("Intent"),
                    IsSigned = request.Attribute("SignDate") != null,
                    SignDate = (string)request.Attribute("SignDate")
                }).ToList());
            }
        }

        public void SignAs(Collection<SignatureDisplayParams> signatures, Stream package)
        {
            var signDate = DateTime.Now;
            ChangeRequests(package, requests =>
            {
                foreach (var request in requests.Elements().Where(element => signatures.Any(signature => signature.SignerId == (Guid)element.Attribute("SpotId"))))
                {
                    request.SetAttributeValue("SignDate", signDate);
                }
            });
        }

        private static XElement ReadRequests(Package package)
        {
            using (var stream = GetStream(package, false))
            {
                return stream == null ? new XElement("SignatureDefinitions") : XElement.Load(stream);
            }
        }

        private static void ChangeRequests(Stream package, Action<XElement> change)
        {
            using (var opened = Package.Open(package, FileMode.Open, FileAccess.ReadWrite))
            {
                var requests = ReadRequests(opened);
                change(requests);
                using (var stream = GetStream(opened, true))
                {
                    requests.Save(stream);
                }
            }
        }

        private static Stream GetStream(Package package, bool create)
        {
            return XpsTools.GetStreamInPackage(package, RelationshipType, "/SignatureDefinitions.xml",
                "application/vnd.ms-package.xps-signaturedefinitions+xml", create);
        }
    }

    public static class XpsSignatureManager
    {
        /// <summary>
        /// Gives the document with the labels drawn into it; here, the document as it is.
        /// </summary>
        public static Stream InjectBarcodeLabel(Stream document, BarcodeLabelContent barcodeLabels)
        {
            return document;
        }

        public static void MakeCompatibleWithDefaultWindowsViewer(Stream original, Stream document)
        {
        }
    }
}
