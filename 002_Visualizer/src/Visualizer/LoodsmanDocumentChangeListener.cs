/*
 * Writes signature and signature definition changes back into the XPS file on disk, and brackets
 * each write with start, finish or cancel notifications. Both change handlers take the shared
 * lock, call StartSaveFile and do the file work. On success they call a finish hook; on failure
 * they call CancelSaveFile and rethrow. The four hooks are virtual so a subclass can send the
 * notifications elsewhere; by default they go to the Loodsman interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Welletec.Pilot.XpsRender.Signatures;

namespace Visualizer
{
    public class LoodsmanDocumentChangeListener: IDocumentChangedListener
    {
        protected readonly Tools.ILoodsman _loodsman;
        protected readonly ISignatureLoader _loader;
        /// <summary>
        /// The caller supplies this object, so every listener given the same one serializes its
        /// saves against the others.
        /// </summary>
        protected readonly object _lockObject;
        protected readonly string _currentFileName;

        public LoodsmanDocumentChangeListener(Tools.ILoodsman loodsman, object locker,string fileName, ISignatureLoader loader)
        {
            _loodsman = loodsman;
            _lockObject = locker;
            _currentFileName = fileName;
            _loader = loader;
        }

        protected virtual void StartSaveFile()
        {
            _loodsman.StartSaveFile();
        }

        protected virtual void FinishDefinitionsSaving()
        {
            _loodsman.FinishSaveFile();
        }

        protected virtual void CancelSaveFile()
        {
            _loodsman.CancelSaveFile();
        }

        protected virtual void FinishSignaturesSaving(bool isContentChanged)
        {
            _loodsman.OnDocumentSigned(isContentChanged);
            _loodsman.FinishSaveFile();
        }

        /// <summary>
        /// With no stream, the signatures are merged into the existing file in place. With a
        /// stream, the file is truncated and replaced by the stream's content.
        /// </summary>
        public virtual void OnSignaturesChanged(List<DigitalSignature> digitalSignatures, Stream docStream, bool isContentChanged)
        {
            lock (_lockObject)
            {
                StartSaveFile();
                try
                {
                    if (docStream == null)
                    {
                        using (var file = File.Open(_currentFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {
                            var helper = new XpsSignaturesHelper(null);//помощник для добавления ЭЦ в пакет
                            var result = helper.MergeDigitalSignatures(digitalSignatures, file);
                            switch (result)
                            {
                                case SignResult.Inserted:
                                case SignResult.Replaced:
                                    break;
                                default:
                                    // Any merge outcome other than Inserted or Replaced counts as
                                    // a failure, which sends control to the catch block and
                                    // cancels the save.
                                    throw new SignatureException("Error when signing: " + result);
                            }
                        }
                    }
                    else // необходимо перезаписать целиком
                    {
                        using (var file = File.Open(_currentFileName, FileMode.Create))
                        {
                            docStream.CopyTo(file);
                        }                        
                    }
                    FinishSignaturesSaving(isContentChanged);
                }
                catch (Exception)
                {
                    // The virtual CancelSaveFile pairs with the StartSaveFile above, also in
                    // full screen.
                    CancelSaveFile();
                    throw;
                }
            }
        }

        public virtual void OnDefinitionChanged(List<System.Windows.Xps.Packaging.XpsSignatureDefinition> signatureDefinitions)
        {
            lock (_lockObject)
            {
                StartSaveFile();
                try
                {
                    // Strips every existing signature and definition, writes the new definitions,
                    // then reloads signatures from the same open stream so the loader reads the
                    // rewritten package.
                    using (var file = File.Open(_currentFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        var helper = new XpsSignaturesHelper(null);
                        helper.RemoveSignaturesAndDefinitions(file);
                        helper.AddDefinitions(signatureDefinitions, file);
                        _loader.Load(file);
                    }
                    // This call goes straight to the Loodsman interface rather than through a
                    // virtual hook. A subclass therefore still reports the document as signed with
                    // no content change here.
                    _loodsman.OnDocumentSigned(false);
                    FinishDefinitionsSaving();
                }
                catch (Exception)
                {
                    CancelSaveFile();
                    throw;
                }
            }
        }
    }
}
