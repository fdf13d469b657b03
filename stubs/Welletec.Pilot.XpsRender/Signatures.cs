// Stand-in for the XPS renderer and viewer library (assembly Welletec.Pilot.XpsRender), namespace
// Welletec.Pilot.XpsRender.Signatures: the signature handler, view model and helpers, with the
// members that the project calls. Plain: nothing is signed, and a file holds no signatures here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.BarcodeLabels;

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

        public virtual void Load(Stream stream)
        {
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

    public class XpsSignaturesHelper
    {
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
        }

        public void AddDefinitions(List<XpsSignatureDefinition> signatureDefinitions, Stream package)
        {
        }

        public Collection<SignatureDisplayParams> GetSignatureDisplayParams(Stream package)
        {
            return new Collection<SignatureDisplayParams>();
        }

        public void SignAs(Collection<SignatureDisplayParams> signatures, Stream package)
        {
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
