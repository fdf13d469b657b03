/*
 * Connects an external viewer's preview model to the Loodsman API. It wraps the API and the user
 * in adapters, builds annotation and signature factories, and passes them and the file to the
 * preview. Reload must run first, because it is the only place the annotation and signature
 * handlers are created; LoadFile, SetFactoriesForModels, Load and SaveAnnotation use them
 * afterwards. LoadFile or SetFactoriesForModels sets the signature view model that the signature
 * count and lookup read. One lock object goes to every factory and change listener built here, so
 * they all share it.
 */
using System;
using System.IO;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.GraphicLayer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;

namespace Visualizer
{
    public class ModelWorker : IModelWorker, ISignatureLoader
    {
        private readonly Tools.ILoodsman _loodsman;
        private readonly ILoodsmanApi _loodsmanApi;
        private readonly Tools.IUser _user;
        private readonly IUserExternal _userExternal;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Null until MakeFullscreenDataAdapter runs; the FullScreenDataAdapter property returns it
        /// as is, null included.
        /// </summary>
        private Tools.IFullScreenDataAdapter _fullScreenDataAdapter;

        /// <summary>
        /// Both handlers are created only in Reload; LoadFile and SetFactoriesForModels keep the
        /// same handler objects and only give them new factories.
        /// </summary>
        private SignatureHandler _signatureHandler;
        private AnnotationHandler _annotationHandler;
        /// <summary>
        /// Taken from the preview model in LoadFile and SetFactoriesForModels; it becomes null when
        /// that model is not a SignatureViewModel, and GetSignatureCount and GetSignature then
        /// throw on the null reference.
        /// </summary>
        private SignatureViewModel _signatureViewModel;
        private string _currentFileName;

        public Tools.ILoodsman LoodsmanHandler { get { return _loodsman; } }
        public ILoodsmanApi LoodsmanApiHandler { get { return _loodsmanApi; } }
        public Tools.IFullScreenDataAdapter FullScreenDataAdapter { get { return _fullScreenDataAdapter; } }
        public IUserExternal UserExternal { get { return _userExternal; } }

        public int GetSignatureCount()
        {
            return _signatureViewModel.SignaturesCollection.Count;
        }

        public ISignature GetSignature(int index)
        {
            // Builds a new Signature wrapper around the collection item on every call, so two
            // calls with the same index give different wrapper objects.
            return new Signature(_signatureViewModel.SignaturesCollection[index]);
        }

        public void MakeFullscreenDataAdapter()
        {
            // Replaces any adapter built by an earlier call with one over the data the API returns
            // now.
            _fullScreenDataAdapter = new Tools.FullScreenDataAdapter(_loodsmanApi.GetFullScreenData());
        }

        /// <summary>
        /// Shared by every annotation factory, signature factory and document change listener built
        /// in this class.
        /// </summary>
        private readonly object _lockObject = new object();
        public ModelWorker(IUserExternal user, ILoodsmanApi loodsmanApiHandler, Dispatcher dispatcher)
        {
            // The user adapter also gets the API, so both user wrappers and the Loodsman adapter
            // sit on the same API instance.
            _user = new Tools.UserAdapter(user, loodsmanApiHandler);
            _userExternal = user;
            _loodsmanApi = loodsmanApiHandler;
            _loodsman = new Tools.LoodsmanAdapter(_loodsmanApi);
            _dispatcher = dispatcher;
        }

        public void LoadFile(string filePath, bool readOnly, IPreviewModel previewModel, IExternalViewerModel externalViewer)
        {
            previewModel.FilePath = filePath;
            _currentFileName = filePath;
            previewModel.IsReadOnly = readOnly;

            // These factories are bound to this file path. The handlers receive them through
            // SetFactory, so Reload must already have created the handlers or this line throws.
            var annotationFactory = externalViewer.GetAnnotationFactory(_user, filePath, _lockObject, _loodsman, _dispatcher);
            _annotationHandler.SetFactory(annotationFactory);

            var signatureFactory = externalViewer.GetSignatureFactory(_user, filePath, _lockObject, _loodsman, _dispatcher);
            _signatureHandler.SetFactory(signatureFactory);

            _signatureViewModel = previewModel.SignatureViewModel as SignatureViewModel;

            if (_signatureViewModel != null)
            {
                _signatureViewModel.SetIsReadOnly(readOnly);
            }

            // Rotation changes are saved through the Loodsman adapter under the current file name.
            previewModel.SetRotationSaver(new RotatorSaver(_currentFileName, _loodsman));

            // This stream is used only while the barcode label and graphic layer factories are
            // constructed, and it is closed once SetFactories returns.
            using (var fileStream = File.OpenRead(filePath))
            {
                previewModel.SetFactories(signatureFactory, annotationFactory, new LoodsmanBarcodeLabelsFactory(filePath, fileStream, _loodsman, externalViewer, readOnly), new LoodsmanViewerGraphicLayerFactory(filePath, fileStream, _loodsman, readOnly), _currentFileName);
            }

            // Show gets its own stream, opened at the start of the file and separate from the one
            // the factories received. It is closed after Show returns.
            using (var fileStream = File.OpenRead(filePath))
            {
                previewModel.Show(fileStream);
            }
        }

        public void Reload(IExternalViewerModel externalViewer)
        {
            // Starts with no file: the annotation factory and change listener below are built for
            // an empty name until LoadFile or SetFactoriesForModels supplies a real one.
            _currentFileName = string.Empty;
            _annotationHandler = new AnnotationHandler(externalViewer.GetAnnotationFactory(_user, string.Empty, _lockObject, _loodsman, _dispatcher));
            // The listener receives this worker as a callback target, together with the shared
            // lock and the file name as it stands now.
            var listener = new LoodsmanDocumentChangeListener(_loodsman, _lockObject, _currentFileName, this);
            var signatureFactory = new Signatures.LoodsmanSignatureFactory(_user, _loodsman, listener, _loodsman.GetViewerSettings());

            _signatureHandler = new SignatureHandler(signatureFactory);

            // Clear(false) empties any preview already shown before the model is initialised
            // again.
            if (externalViewer.Preview != null)
            {
                externalViewer.Preview.Clear(false);
            }

            IntPtr loodsmanWindowHandle = IntPtr.Zero;

            // The handle stays zero unless the adapter supplies one; the integer it returns is
            // wrapped as an IntPtr for the printer dialog factory.
            if (_loodsman != null)
            {
                loodsmanWindowHandle = new IntPtr(_loodsman.GetWindowHandle());
            }

            externalViewer.InitModel(_user, _annotationHandler, _signatureHandler, new Tools.PrinterDialogFactory(loodsmanWindowHandle), _dispatcher);
        }

        public void Clear(IExternalViewerModel externalViewer)
        {
            if (externalViewer.Preview != null)
            {
                externalViewer.Preview.Clear(false);
            }

            GC.Collect();
        }

        public Dispatcher GetDispatcher()
        {
            return _dispatcher;
        }

        public void SetFactoriesForModels(IPreviewModel previewModel, string filePath, bool readOnly)
        {
            // Marks signatures for update on the preview before their factory is replaced below.
            previewModel.AddUpdateMask(Welletec.Pilot.XpsRender.Tools.EUpdateFlag.SIGNATURES);

            _currentFileName = filePath;
            // Unlike LoadFile, this builds the Loodsman factories directly instead of asking the
            // external viewer, and it also applies the read-only flag to the annotation view
            // model.
            _annotationHandler.SetFactory(new LoodsmanAnnotationFactory(_user, filePath, _lockObject, _loodsman, _dispatcher));
            // A new listener is made on each call so that it carries the new file name.
            var listener = new LoodsmanDocumentChangeListener(_loodsman, _lockObject, _currentFileName, this);
            _signatureHandler.SetFactory(new Signatures.LoodsmanSignatureFactory(_user, _loodsman, listener, _loodsman.GetViewerSettings()));

            _signatureViewModel = previewModel.SignatureViewModel as SignatureViewModel;

            if (_signatureViewModel != null)
            {
                _signatureViewModel.SetIsReadOnly(readOnly);
            }

            var annotationModel = previewModel.AnnotationViewModel as AnnotationViewModel;

            if (annotationModel != null)
            {
                annotationModel.SetIsReadOnly(readOnly);
            }
        }

        public void Load(Stream stream)
        {
            // Clearing first leaves the handler holding only what this stream supplies.
            _signatureHandler.Clear();
            _signatureHandler.Load(stream);
        }

        public void SaveAnnotation()
        {
            // Throws if Reload has not yet created the annotation handler.
            _annotationHandler.Save();
        }
    }
}
