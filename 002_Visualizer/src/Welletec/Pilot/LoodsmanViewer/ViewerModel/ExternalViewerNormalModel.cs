/*
 * Model for the normal, non-fullscreen viewer. It builds an XpsPreviewModel in InitModel and adds
 * a fullscreen toolbar command. Loading, clearing, reloading and annotation saving are handed to
 * an IModelWorker. It also acts as the render host app, supplying annotation and signature
 * factories and the worker's dispatcher. OpenFile closes the current document, saving its
 * annotations when one is loaded, and remembers the path and read-only flag that ReloadCurrentFile
 * and ToggleFullscreen reuse.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using ExternalViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.Theme;
using Welletec.Pilot.VisualElements.Controls;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using Microsoft.Practices.Prism.Commands;
using Visualizer;
using Visualizer.Signatures;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    internal class ExternalViewerNormalModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        #region fields

        private readonly IModelWorker _modelWorker;
        private readonly IToolbar _toolbar;

        #endregion

        #region .ctor

        public ExternalViewerNormalModel(IModelWorker modelWorker, IToolbar toolbar)
        {
            _toolbar = toolbar;
            _modelWorker = modelWorker;
            _modelWorker.Reload(this);
        }

        #endregion

        #region Properties

        public XpsRenderType AppType
        {
            get { return XpsRenderType.LoodsmanViewer; }
        }

        public ICommand ToggleNavigationCommand { get; private set; }

        public string ToggleHintText { get; private set; }

        #endregion

        #region IExternalViewerModel Members


        public void InitToolbar()
        {
            // FullScreenCommand stays null until this runs; InitModel adds it to the render
            // toolbar right after calling _toolbar.InitToolbar(this).
            FullScreenCommand = new DelegateCommand(ToggleFullscreen)
            {
                Hint = LocalizationResources.Fullscreen,
                Icon = Icons.Instance.FullScreenIcon,
            };
        }

        public void InitModel(IUser user, AnnotationHandler annotationHandler, SignatureHandler signatureHandler, PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {
            // The annotation proxy gets _readOnly as it is at this call; a bool is passed by
            // value, so later OpenFile calls do not change it.
            XpsPreviewModel = new XpsPreviewModel(annotationHandler,
                                                  signatureHandler,
                                                  printerDialogFactory,
                                                  new LoodsmanAnnotationProxy(user, _readOnly),
                                                  this,
                                                  new Toolbar());
            _toolbar.InitToolbar(this);
            XpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(new ToolbarItem(FullScreenCommand), true);
        }

        public IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman,
                                                       Dispatcher dispatcher)
        {
            return new LoodsmanAnnotationFactory(user, filepath, lockObject, loodsman, dispatcher);
        }

        public ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman,
                                                     Dispatcher dispatcher)
        {
            // The listener gets this model along with the file path and lock object.
            var documentChangeListener = new LoodsmanDocumentChangeListener(loodsman, lockObject, filepath, this);
            return new LoodsmanSignatureFactory(user, loodsman, documentChangeListener,
                                                loodsman.GetViewerSettings());
        }

        public void ReloadCurrentFile()
        {
            // Reopens with the last path and read-only flag passed to OpenFile.
            OpenFile(_filePath, _readOnly);
        }

        #endregion

        private string _filePath;
        private bool _readOnly;

        private XpsPreviewModel _xpsPreviewModel;

        public DelegateCommand FullScreenCommand { get; private set; }

        public XpsPreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }

        public IPreviewModel Preview
        {
            get { return XpsPreviewModel; }
        }

        public event System.EventHandler<System.EventArgs> SaveTabSizes;

        public void Load(Stream stream)
        {
            _modelWorker.Load(stream);
        }

        public void Clear()
        {
            _modelWorker.Clear(this);
        }

        private void ToggleFullscreen()
        {
            // The host window handle is read first; it becomes the fullscreen window's owner
            // below.
            var loodsmanWindowHandle = new IntPtr(_modelWorker.LoodsmanHandler.GetWindowHandle());
            // Annotations are saved, and SaveTabSizes is raised if anyone subscribes, before the
            // fullscreen adapter is made.
            SaveAnnotations();
            if (SaveTabSizes != null)
            {
                SaveTabSizes(this, EventArgs.Empty);
            }
            _modelWorker.MakeFullscreenDataAdapter();
            var fullScreen = new FullscreenExternalViewer(_modelWorker.FullScreenDataAdapter) {WindowStartupLocation = WindowStartupLocation.CenterOwner};
            // Setting the Win32 owner lets WindowStartupLocation.CenterOwner centre the window on
            // the host window.
            var wih = new WindowInteropHelper(fullScreen) {Owner = loodsmanWindowHandle};
            var vm = fullScreen.DataContext as FullscreenExternalViewerModel;
            // If the window's DataContext is not the expected model, nothing is shown and no file
            // is opened.
            if (vm == null)
            {
                return;
            }
            vm.InitLeftSide(_modelWorker.LoodsmanApiHandler, _modelWorker.UserExternal);
            vm.InitRightSide(_modelWorker.LoodsmanApiHandler, _modelWorker.UserExternal);
            fullScreen.Show();
            // The file opens after the window is shown, with the same path and flag as this
            // viewer.
            vm.OpenFile(_filePath, _readOnly);
        }

        private void CloseCurrent()
        {
            // XpsPreviewModel must already have been set by InitModel; with no render view model,
            // nothing is saved or reloaded.
            if (_xpsPreviewModel.XpsRenderViewModel == null)
            {
                return;
            }
            // Annotations are saved only when a document is loaded; the worker reloads either way.
            if (XpsPreviewModel.XpsRenderViewModel.Document != null)
            {
                _modelWorker.SaveAnnotation();
            }
            _modelWorker.Reload(this);
        }

        #region IExternalViewerModel Members

        public void OpenFile(string filePath, bool readOnly)
        {
            // _readOnly is stored before CloseCurrent but _filePath only after it, so while
            // closing the field still holds the previous path.
            _readOnly = readOnly;
            CloseCurrent();
            _filePath = filePath;
            _modelWorker.LoadFile(filePath, readOnly, XpsPreviewModel, this);
        }

        public void Reload()
        {
            _modelWorker.Reload(this);
        }

        public void ReloadHistory(int index)
        {
        }

        public void SaveAnnotations()
        {
            _modelWorker.SaveAnnotation();
        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        public void ReloadHistory()
        {
        }

        public Dispatcher GetDispatcher()
        {
            return _modelWorker.GetDispatcher();
        }

        #endregion
    }
}
