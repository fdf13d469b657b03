/*
 * Manages signatures in an XPS file that stays open between calls. Open takes the file stream and
 * builds the signature helper, and later calls work on that same stream until Close. Each
 * operation that changes the file rereads the signature list into a cached collection, which the
 * count and index getters read, so they reflect the last Open or change. Signing first writes any
 * barcode and text labels into the document as constant content, then signs the entries for the
 * given login.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Visualizer.Tools;

namespace Visualizer
{
    [Plugin]
    public class XpsSignatures : NonVisualPlugin, IXpsSignatures, IHYCrossPlatformInterface
    {
        private Stream _fileStream;
        private Collection<SignatureDisplayParams> _signatures;
        internal XpsSignaturesHelper SignaturesHelper { get; private set; }

        
        public void Open(string fileName, bool isReadonly)
        {
            var fileAccess = isReadonly ? FileAccess.Read : FileAccess.ReadWrite;
            _fileStream = File.Open(fileName, FileMode.Open, fileAccess);
            // The proxy permits every signature and definition, so the helper applies no per-user
            // filtering.
            SignaturesHelper = new XpsSignaturesHelper(new SignatureProxy());
            ReadSignatures();
        }

        public void Close()
        {
            _fileStream.Close();
        }

        public void RemoveSignaturesAndDefinitions()
        {
            SignaturesHelper.RemoveSignaturesAndDefinitions(_fileStream);
            ReadSignatures();
        }

        public void AddDefinition(string login, string fio, string role, DateTime signBy)
        {
            var signatureDefinition = new List<XpsSignatureDefinition>();
            // A missing name or role becomes an empty string through NotNull, and the login
            // becomes a GUID by the same conversion SignAs uses to pick entries to sign.
            signatureDefinition.Add(new XpsSignatureDefinition
            {
                RequestedSigner = NotNull(fio),
                Intent = NotNull(role),
                SignBy = signBy,
                SpotId = Utils.LoginToGuid(login)
            });
            SignaturesHelper.AddDefinitions(signatureDefinition, _fileStream);
            ReadSignatures();
        }

        public void SignAs(string login)
        {
            // Runs first, so the barcode and labels are already in the document when it is signed.
            MergeBarcodeLabels();
            // Reads the display parameters fresh from the stream rather than from the cached list
            // and signs each one whose signer GUID matches the login, one call per match; a login
            // with no match signs nothing.
            foreach (var displayParam in SignaturesHelper.GetSignatureDisplayParams(_fileStream))
            {
                if (displayParam.SignerId == Utils.LoginToGuid(login))
                {
                    SignaturesHelper.SignAs(new Collection<SignatureDisplayParams> { displayParam }, _fileStream);
                }
            }
            
            ReadSignatures();
        }

        private void MergeBarcodeLabels()
        {
            // The document is copied to a temporary file and read back into memory, so the
            // importer works on a copy rather than on the open stream.
            var tmp = Path.GetTempFileName();
            try
            {
                using (var fs = File.Create(tmp, 8096))
                {
                    IoUtils.CopyStream(_fileStream, fs);
                }
                
                BarcodeLabelsEventArgs tempArgs;
                using (var fs = File.OpenRead(tmp))
                using (var ms = IoUtils.CreateMemoryStream(fs))
                {
                    var importer = new LoodsmanBarcodeLabelsImporter(ms);
                    tempArgs = importer.Load();
                }

                var barcodeLabels = new BarcodeLabelContent
                {
                    BarcodeDescription = XpsWriter.GetConstantBarcode(tempArgs.Barcode),
                    TextLabelsDescription = XpsWriter.GetConstantTextLabel(tempArgs.TextLabels)
                };

                var doc = XpsSignatureManager.InjectBarcodeLabel(_fileStream, barcodeLabels);

                // When injection returns a different stream, that stream is made compatible with
                // the default Windows viewer and copied back into the open file stream; otherwise
                // nothing more is copied.
                if (!ReferenceEquals(_fileStream, doc))
                {
                    XpsSignatureManager.MakeCompatibleWithDefaultWindowsViewer(_fileStream, doc);
                    IoUtils.CopyStream(doc, _fileStream);
                }
            }
            finally
            {
                // Runs on success and on failure, so the temporary file does not outlive the call.
                if (File.Exists(tmp))
                    File.Delete(tmp);
            }
        }

        public int GetSignatureCount()
        {
            return _signatures.Count();
        }

        public ISignature GetSignature(int index)
        {
            // The Collection indexer throws ArgumentOutOfRangeException for an index outside 0 to
            // GetSignatureCount() - 1; each call wraps the entry in a new Signature.
            return new Signature(_signatures[index]);
        }

        private string NotNull(string origin)
        {
            return origin ?? String.Empty;
        }

        private void ReadSignatures()
        {
            _signatures = SignaturesHelper.GetSignatureDisplayParams(_fileStream);
        }
        
        private class SignatureProxy : ISignatureProxy
        {
            public bool CanSign(XpsSignatureDefinition sd)
            {
                return true;
            }

            public bool CanSign(SignatureDisplayParams signatureDisplayParam)
            {
                return true;
            }

            public string GetPersonTitleForDefinition(XpsSignatureDefinition signatureDefinition)
            {
                return signatureDefinition.RequestedSigner;
            }

            public string GetPersonTitleForSignature(XpsSignatureDefinition signatureDefinition, string getNameInfo, string signerName)
            {
                return signerName;
            }

            public Collection<SignatureDisplayParams> GetSignableCollection(
                Collection<SignatureDisplayParams> signatureDisplayParams)
            {
                return signatureDisplayParams;
            }
        }
    }
}
