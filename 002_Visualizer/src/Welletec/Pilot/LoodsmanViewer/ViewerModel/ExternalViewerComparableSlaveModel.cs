/*
 * Drives the secondary full-screen pane that shows an earlier version next to the primary one. It
 * has no toolbar of its own: InitToolbar and ReloadCurrentFile do nothing, and InitModel builds a
 * comparable preview model with a new compare manager holder and opens it on tab index 2. Files
 * are always loaded read-only through the model worker, either by OpenFile or by
 * LoadPreviousVersion, which first moves the preview's history to a given index. Both need
 * InitModel to have created the preview model.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using Welletec.Pilot.Core;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.Compare;
using Welletec.Pilot.LoodsmanViewer.Signatures;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.VisualElements.Controls;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;
using Microsoft.Practices.Prism.Commands;
using Visualizer;
using Visualizer.Signatures;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    class ExternalViewerComparableSlaveModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        #region Fields

        private readonly IModelWorker _modelWorker;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;

        private IComparablePreviewModel _xpsPreviewModel;

        /// <summary>
        /// Passed to the preview model in InitModel and to ReloadHistory in LoadPreviousVersion.
        /// </summary>
        private int _currentDocumentIndex;

        #endregion //Fields

        public XpsRenderType AppType { get { return XpsRenderType.Comparable; } }
        public ICommand ToggleNavigationCommand { get; private set; }
        public string ToggleHintText { get; private set; }


        public IComparablePreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set
            {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }

        public IPreviewModel Preview { get { return XpsPreviewModel; } }


        #region Constructor

        /// <summary>
        /// The document index starts at 0 and is set later by LoadPreviousVersion.
        /// </summary>
        public ExternalViewerComparableSlaveModel(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder)
        {
            _fullScreenDataAdapter = fullScreenDataAdapterHolder.GetFullScreenDataAdapter();
            _modelWorker = modelWorker;
            // Hands this model to the worker before any preview model exists.
            _modelWorker.Reload(this);
        }

        #endregion //Constructor


      

        /// <summary>
        /// The holder is local, so this pane's compare manager is fetched here and not kept in a
        /// field. The last constructor argument is true here and false in the primary pane.
        /// </summary>
        public void InitModel(IUser user, AnnotationHandler annotationHandler, SignatureHandler signatureHandler,
            PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {

            var compareManagerHolder = new CompareManagerHolder();
            XpsPreviewModel = new ComparableXpsPreviewModel(annotationHandler, signatureHandler, printerDialogFactory, this,
                compareManagerHolder.GetCompareManagerInstance(), _fullScreenDataAdapter, this, new Toolbar(),_currentDocumentIndex,true);
            
            XpsPreviewModel.SelectedTabIndex = 2;
            
        }

        public IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject,
            ILoodsman loodsman, Dispatcher dispatcher)
        {
            // Passes null where the primary pane passes itself as the last argument.
            return new LoodsmanAnnotationFactoryFullscreen(user, filepath, lockObject, loodsman, dispatcher, _fullScreenDataAdapter, null);
        }

        public ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman,
            Dispatcher dispatcher)
        {
            // Plain document change listener, built without the full-screen adapter.
            var documentChangeListener = new LoodsmanDocumentChangeListener(loodsman, lockObject, filepath, this);
            return new LoodsmanSignatureFactory(user, loodsman, documentChangeListener, loodsman.GetViewerSettings());
        }

        public void ReloadCurrentFile()
        {
        }
        public event EventHandler<EventArgs> SaveTabSizes;
        public Dispatcher GetDispatcher()
        {
            return _modelWorker.GetDispatcher();
        }

        public void Clear()
        {
            if (SaveTabSizes != null)
                SaveTabSizes(this, EventArgs.Empty);
            _modelWorker.Clear(this);
        }

        public void InitToolbar()
        {
        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        public void SaveAnnotations()
        {
            _modelWorker.SaveAnnotation();
        }

        /// <summary>
        /// Ignores readOnly, because the worker always gets true. Unlike LoadPreviousVersion, the
        /// update mask is added before the path check, and the preview is not cleared for an empty
        /// or PDF-like path.
        /// </summary>
        public void OpenFile(string filePath, bool readOnly)
        {
            CloseCurrent();
            _xpsPreviewModel.AddUpdateMask(EUpdateFlag.IsStart);

            _xpsPreviewModel.SetCurrentVersion(filePath);
            _xpsPreviewModel.HideInfo();
            if (string.IsNullOrEmpty(filePath) || FileExtensionHelper.IsPdfAlike(filePath))
            {
                var text = "Невозможно открыть Pdf в данном режиме";
                if(string.IsNullOrEmpty(filePath))
                    text = "Нет файла";

                _xpsPreviewModel.ShowInfo(text);
                _xpsPreviewModel.XpsRenderViewModel.HideBlockingProgress();
            }
            else
            {
                _modelWorker.LoadFile(filePath, true,_xpsPreviewModel,this);
            }
        }

        /// <summary>
        /// The index is stored before CloseCurrent so that ReloadHistory uses it. An empty path
        /// gets its own no-earlier-version message and a PDF-like path gets the PDF message; in
        /// both cases the preview is cleared and nothing is loaded. The update mask is added only
        /// when a file is actually loaded. Example: LoadPreviousVersion("", 2) reloads history at
        /// 2, clears the preview and shows the message.
        /// </summary>
        public void LoadPreviousVersion(string filePath,int index)
        {
            _currentDocumentIndex = index;
            CloseCurrent();
            _xpsPreviewModel.ReloadHistory(_currentDocumentIndex);
            _xpsPreviewModel.SetCurrentVersion(filePath);
            _xpsPreviewModel.HideInfo();
            if (string.IsNullOrEmpty(filePath) || FileExtensionHelper.IsPdfAlike(filePath))
            {
                _xpsPreviewModel.Clear(false);
                var text = "Невозможно открыть Pdf в данном режиме";
                if (string.IsNullOrEmpty(filePath))
                    text = "Нет предыдущей версии";
                _xpsPreviewModel.ShowInfo(text);
                _xpsPreviewModel.XpsRenderViewModel.HideBlockingProgress();
            }
            else
            {
                _xpsPreviewModel.AddUpdateMask(EUpdateFlag.IsStart);
                _modelWorker.LoadFile(filePath, true, _xpsPreviewModel,this);
            }
        }

        public void Load(System.IO.Stream stream)
        {
            _modelWorker.Load(stream);
        }

        #region Private

        /// <summary>
        /// Reloads the worker first, whereas the primary pane reloads last and skips it when the
        /// render view model is null. Annotations are saved only when a document is loaded.
        /// </summary>
        private void CloseCurrent()
        {
            _modelWorker.Reload(this);
            if (_xpsPreviewModel.XpsRenderViewModel == null)
                return;
            if (XpsPreviewModel.XpsRenderViewModel.Document != null)
            {
                _modelWorker.SaveAnnotation();
            }
        }


        #endregion //Private

    }
}
