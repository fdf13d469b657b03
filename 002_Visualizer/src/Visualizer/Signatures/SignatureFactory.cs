/*
 * Supplies the signature subsystem's parts for one user: a LoodsmanSignatureProxy for permissions
 * and names, an EmbeddedSignatureBuilder, the definition picker and a LoodsmanSigningListener. The
 * picker and the listener share one IDocumentChangedListener. The listener relays finished
 * signings: it makes the loaded-signatures listener refresh and reports the signatures and stream
 * to the document listener. Content is flagged as changed only when a stream came back.
 */
using System.Windows.Xps.Packaging;

using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;

using ExternalViewer.Signatures;

namespace Visualizer.Signatures
{
    class LoodsmanSignatureFactory : ISignatureFactory
    {
        private readonly Tools.IUser _user;
        private readonly Tools.ILoodsman _loodsman;
        private readonly IDocumentChangedListener _documentChangedListener;
        private readonly TShowSignMode _displaySignatureMode;

        public LoodsmanSignatureFactory(Tools.IUser user, Tools.ILoodsman loodsman, IDocumentChangedListener documentChangedListener, TShowSignMode displaySignatureMode)
        {
            _user = user;
            _loodsman = loodsman;
            _documentChangedListener = documentChangedListener;
            _displaySignatureMode = displaySignatureMode;
        }

        #region Implementation of ISignatureFactory

        public ISignatureProxy GetProxy()
        {
            // A new proxy is created on each call, using the display mode fixed at construction.
            return new LoodsmanSignatureProxy(_user, _displaySignatureMode);
        }

        public ISignatureBuilder GetBuilder(ISignatureManager signatureManager, IExceptionListener exceptionListener, ISignaturesLoadedListener loadedListener)
        {
            // Only the manager and the loaded listener reach the builder; exceptionListener is not
            // passed on.
            return new EmbeddedSignatureBuilder(signatureManager, loadedListener);
        }

        public ISignatureDefinitionDlgPicker GetDefinitionDlgPicker()
        {
            return new LoodsmanAddDefinitionDlgPicker(_loodsman, _documentChangedListener);
        }

        public ISigningListener GetSigningListener(ISignaturesLoadedListener onSignaturesLoadedListener)
        {
            return new LoodsmanSigningListener(onSignaturesLoadedListener, _documentChangedListener);
        }
        #endregion

    }

    class LoodsmanSigningListener : ISigningListener
    {
        private readonly ISignaturesLoadedListener _onSignaturesLoadedListener;
        private readonly IDocumentChangedListener _docChangedListener;

        public LoodsmanSigningListener(ISignaturesLoadedListener signaturesLoadedListener, IDocumentChangedListener docChangedListener)
        {
            _onSignaturesLoadedListener = signaturesLoadedListener;
            _docChangedListener = docChangedListener;
        }

        public void OnSigningCompleted(bool isCancelled, System.Collections.Generic.List<DigitalSignature> digitalSignature, System.IO.Stream stream = null)
        {
            // A cancelled signing notifies neither listener.
            if (isCancelled)
                return;

            _onSignaturesLoadedListener.OnSignaturesLoaded();

            // contentChanged follows the stream: a null stream means only signatures are reported.
            // For example, OnSigningCompleted(false, list) passes false.
            _docChangedListener.OnSignaturesChanged(digitalSignature, stream, stream != null);
        }

        public void AddDefinition(SignatureDisplayParams signDisplayParam, System.IO.Stream xpsStreamForSigning)
        {
            
        }

        public void OnSigningWithoutRequestCompleted(bool isCancelled, System.Collections.Generic.List<DigitalSignature> digitalSignature, System.IO.Stream updatedStream)
        {
            // Here the document listener is told first and the signatures are reloaded after, the
            // reverse of OnSigningCompleted.
            _docChangedListener.OnSignaturesChanged(digitalSignature, updatedStream, updatedStream != null);
            _onSignaturesLoadedListener.OnSignaturesLoaded();
        }
    }
}
