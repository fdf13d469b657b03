/*
 * Drives the full-screen primary pane of a document comparison view. It walks a list of files
 * supplied by the full-screen data adapter, opens each one through the model worker, and hosts a
 * comparable preview model whose toolbar gets navigation, compare, auto-compare, preview-picker
 * and exit buttons. The constructor reads the adapter and start index, InitToolbar must build the
 * commands before InitModel turns them into buttons, and OpenFile needs the preview model that
 * InitModel creates. Compare and navigation actions do not load the second pane themselves; they
 * raise OnToggleCompareMode and OnDocChange with the previous version path for a subscriber to act
 * on.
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
using Welletec.Pilot.Theme;
using Microsoft.Practices.Prism.Commands;
using Visualizer;
using Visualizer.Signatures;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    public class ExternalViewerComparableMasterModel: PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        #region Fields

        /// <summary>
        /// Toolbar passed in by the caller; InitModel calls its InitToolbar with this object.
        /// </summary>
        private readonly IToolbar _toolbar;
        private readonly IModelWorker _modelWorker;
        /// <summary>
        /// Path of the file on display, reused by ReloadCurrentFile and ExitFromCompareMode; it
        /// stays set even when it is empty or PDF-like.
        /// </summary>
        private string _currentFileName;
        /// <summary>
        /// Flipped only by ToggleCompareMode; InitModel reads it to decide whether the compare
        /// button starts checked and the auto-compare button is added.
        /// </summary>
        private bool _isCompareMode;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        private bool _isReadOnly;

        private DelegateCommand _autoCompareCommand;
        private DelegateCommand _manualCompareCommand;
        private DelegateCommand _fullScreenCommand;
        private DelegateCommand _previousDocCommand;
        private DelegateCommand _nextDocCommand;
        private DelegateCommand _showDocumentsPreview;

        /// <summary>
        /// Zero-based position in the adapter's file list; navigation changes it through
        /// CurrentDocIndex so the buttons refresh.
        /// </summary>
        private int _currentDocIndex;
        private IComparablePreviewModel _xpsPreviewModel;

        private ToolbarItem _comparableToolbarItem;
        /// <summary>
        /// Created the first time compare mode is entered and kept afterwards; it is null until
        /// then, which is why OpenFile and LoadFileWithIndexDelta test it before use.
        /// </summary>
        private ToolbarItem _autoCompareModeToolbarItem;

        /// <summary>
        /// Lives as long as this model; the same instance feeds the preview model,
        /// ToggleAutoCompareMode, ToggleCompareMode and ExitFromCompareMode, and ToggleFullscreen
        /// clears it.
        /// </summary>
        private readonly CompareManagerHolder _compareManagerHolder = new CompareManagerHolder();

        #endregion //Fields

        public IPreviewModel Preview { get { return XpsPreviewModel; } }

        public XpsRenderType AppType { get { return XpsRenderType.Comparable; } }

        public ICommand ToggleNavigationCommand { get; private set; }

        public string ToggleHintText { get; private set; }

        public EventHandler OnExitFullscreenMode { get; set; }

        public EventHandler<PreviousVersionEventArgs> OnToggleCompareMode { get; set; }

        public EventHandler<PreviousVersionEventArgs> OnDocChange { get; set; }

        public EventHandler OnShowPreview { get; set; }

        public int CurrentDocIndex
        {
            get { return _currentDocIndex; }
            // Re-queries CanLoadPreviousDoc and CanLoadNextDoc, so both commands must already
            // exist when the index is set through this property.
            set
            {
                _currentDocIndex = value;
                _previousDocCommand.RaiseCanExecuteChanged();
                _nextDocCommand.RaiseCanExecuteChanged();
            }
        }

        public IComparablePreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set
            {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }

        public string CurrentFileName
        {
            get { return _currentFileName; }
        }

        #region Constructor

        public ExternalViewerComparableMasterModel(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder,IToolbar toolbar)
        {
            _toolbar = toolbar;
            _modelWorker = modelWorker;
            _fullScreenDataAdapter = fullScreenDataAdapterHolder.GetFullScreenDataAdapter();
            // Starts on the adapter's chosen file rather than 0; the field is written directly, so
            // no command is touched before InitToolbar has built them.
            _currentDocIndex = _fullScreenDataAdapter.GetFileStartIndex();
            // Hands this model to the worker right away, before InitModel has built a preview
            // model.
            _modelWorker.Reload(this);
        }

        public Dispatcher GetDispatcher()
        {
            return _modelWorker.GetDispatcher();
        }

        #endregion //Constructor

        /// <summary>
        /// Builds the preview model with the shared compare manager and the current index, then
        /// adds the buttons in a fixed order. The full-screen button goes last, so the auto-compare
        /// button that ToggleCompareMode later inserts with AddToolbarButtonPrelast lands just
        /// before it.
        /// </summary>
        public void InitModel(IUser user, AnnotationHandler annotationHandler, SignatureHandler signatureHandler,
            PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {


            XpsPreviewModel = new ComparableXpsPreviewModel(annotationHandler, signatureHandler, printerDialogFactory, this,
                _compareManagerHolder.GetCompareManagerInstance(), _fullScreenDataAdapter, this, new Toolbar(),_currentDocIndex,false);
            _toolbar.InitToolbar(this);
            // Precondition: this class's InitToolbar must have assigned the command fields by this
            // point, because every button added below reads one of them.
            _comparableToolbarItem = new ToolbarItem { Command = _manualCompareCommand };
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(
                _comparableToolbarItem, true);
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(
                new ToolbarItem(_nextDocCommand), false);
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(
                new ToolbarItem(_previousDocCommand), false);
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(
                new ToolbarItem(_showDocumentsPreview), false);
            // If compare mode is already on when the preview is rebuilt, the existing auto-compare
            // item is added again and the compare button is shown checked.
            if (_isCompareMode == true)
            {
                _comparableToolbarItem.IsChecked = true;
                _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(
                _autoCompareModeToolbarItem, true);
            }
            _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButton(
                new ToolbarItem(_fullScreenCommand), true);
           
        }

        public IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject,
            ILoodsman loodsman, Dispatcher dispatcher)
        {
            // Passes this model as the last argument, where the secondary pane passes null.
            return new LoodsmanAnnotationFactoryFullscreen(user, filepath, lockObject, loodsman, dispatcher, _fullScreenDataAdapter, this);
        }

        public ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman,
            Dispatcher dispatcher)
        {
            // Uses the full-screen change listener, which gets the adapter and this model; the
            // secondary and empty models use the plain document listener instead.
            var documentChangeListener = new FullscreenDocumentChangeListener(loodsman, _fullScreenDataAdapter, lockObject, filepath, this, this);
            return new LoodsmanSignatureFactory(user, loodsman, documentChangeListener, loodsman.GetViewerSettings());
        }

        public void ReloadCurrentFile()
        {
            // Reopens with the stored read-only flag, so the path goes through OpenFile's empty
            // and PDF checks again.
            OpenFile(_currentFileName, _isReadOnly);
        }

        public event EventHandler<EventArgs> SaveTabSizes;

        public void ReloadHistory(int index)
        {
            _xpsPreviewModel.ReloadHistory(index);
        }

        public void Clear()
        {
            // Subscribers are notified before the worker is cleared.
            if(SaveTabSizes!=null)
                SaveTabSizes(this, EventArgs.Empty);
            _modelWorker.Clear(this);
        }

        public void SaveAnnotations()
        {
            _modelWorker.SaveAnnotation();
        }

        /// <summary>
        /// Creates all six commands. The navigation commands carry CanExecute checks tied to
        /// CurrentDocIndex, while the three compare-related ones use CanCompare, which always
        /// returns true.
        /// </summary>
        public void InitToolbar()
        {
            _previousDocCommand = new DelegateCommand(LoadPreviousDoc, CanLoadPreviousDoc)
            {
                Hint = "Предыдущий документ",
                Icon = Icons.Instance.LeftArrow
            };
            _nextDocCommand = new DelegateCommand(LoadNextDoc, CanLoadNextDoc)
            {
                Hint = "Следующий документ",
                Icon = Icons.Instance.RightArrow
            };
            _fullScreenCommand = new DelegateCommand(ToggleFullscreen)
            {
                Hint = LocalizationResources.ExitFullscreen,
                Icon = Icons.Instance.FullScreenExitIcon
            };
            _autoCompareCommand = new DelegateCommand(ToggleAutoCompareMode, CanCompare)
            {
                Hint = "Авто сравнение",
                Icon = Icons.Instance.CompareModeAuto
            };
            _manualCompareCommand = new DelegateCommand(ToggleCompareMode, CanCompare)
            {
                Hint = "Сравнение версий документа",
                Icon = Icons.Instance.CompareMode
            };
            _showDocumentsPreview = new DelegateCommand(CommandForPreview, CanCompare)
            {
                Hint="Выбрать документ для просмотра",
                Icon=Icons.Instance.CompareBrowse
            };
        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        /// <summary>
        /// Order matters: CloseCurrent saves annotations of the old document before
        /// _currentFileName and the preview's current version move to the new path. An empty or
        /// PDF-like path is never sent to the worker; instead the preview is cleared, shows the
        /// empty-path or PDF message, drops its blocking progress, and auto-compare is disabled.
        /// For example, "a.pdf" shows the PDF message and "" shows the other one.
        /// </summary>
        public void OpenFile(string filePath, bool readOnly)
        {
            CloseCurrent();
            _isReadOnly = readOnly;
            _xpsPreviewModel.AddUpdateMask(EUpdateFlag.IsStart);
            _currentFileName = filePath;
            _xpsPreviewModel.SetCurrentVersion(filePath);
            _xpsPreviewModel.HideInfo();
            if (string.IsNullOrEmpty(filePath) || FileExtensionHelper.IsPdfAlike(filePath))
            {
                _xpsPreviewModel.Clear(false);
                var text = "Невозможно открыть Pdf в данном режиме";
                if (string.IsNullOrEmpty(filePath))
                    text = "Нет файла";

                _xpsPreviewModel.ShowInfo(text);
                _xpsPreviewModel.XpsRenderViewModel.HideBlockingProgress();
                if(_autoCompareModeToolbarItem!=null)
                _autoCompareModeToolbarItem.IsEnabled = false;
            }
            else
            {
                _modelWorker.LoadFile(filePath, readOnly, XpsPreviewModel, this);
            }
        }

        /// <summary>
        /// Leaves compare mode in the shared manager, reloads the worker and reopens the current
        /// file read-only, whatever _isReadOnly holds.
        /// </summary>
        public void ExitFromCompareMode()
        {
            _compareManagerHolder.GetCompareManagerInstance().ExitFromCompareMode();
            _modelWorker.Reload(this);
            OpenFile(_currentFileName, true);
        }
        #region Private

        #region Commands

        private bool CanCompare()
        {
            return true;
        }

        /// <summary>
        /// Example: with 5 files, index 3 allows next (3 &lt; 4) and index 4 does not; with 0 files
        /// no index passes.
        /// </summary>
        private bool CanLoadNextDoc()
        {
            var numberOfFiles = _fullScreenDataAdapter.GetFileCount();
            return _currentDocIndex < numberOfFiles - 1;
        }

        private void LoadNextDoc()
        {
            LoadFileWithIndexDelta(1);
        }

        private bool CanLoadPreviousDoc()
        {
            return _currentDocIndex > 0;
        }

        private void LoadPreviousDoc()
        {
            LoadFileWithIndexDelta(-1);
        }

        private void CommandForPreview()
        {
            if(OnShowPreview!=null)OnShowPreview(this, EventArgs.Empty);
        }
        #endregion //Commands

        /// <summary>
        /// Saves annotations of the current file before the index moves, then takes the path and
        /// read-only flag from the adapter at the new index. The index stays in range through the
        /// commands' CanExecute checks. After OpenFile, the preview's previous version decides
        /// whether auto-compare is enabled, and the same path goes out through OnDocChange; an
        /// empty path disables it.
        /// </summary>
        private void LoadFileWithIndexDelta(int delta)
        {
            if(_modelWorker!=null)_modelWorker.SaveAnnotation();
            CurrentDocIndex += delta;
            _currentFileName = _fullScreenDataAdapter.GetFile(CurrentDocIndex);
            var file=_fullScreenDataAdapter.GetFileInfo(CurrentDocIndex);
            _isReadOnly = file.IsReadOnly;
            OpenFile(_currentFileName, _isReadOnly);
            var previousVersionFile = XpsPreviewModel.GetPreviousVersion();
            if(_autoCompareModeToolbarItem!=null)
            _autoCompareModeToolbarItem.IsEnabled = !string.IsNullOrEmpty(previousVersionFile);
            if (OnDocChange != null)
            {
                OnDocChange(this, new PreviousVersionEventArgs { FilePath = previousVersionFile });
            }
        }

        /// <summary>
        /// Returns early, without reloading the worker, while the preview has no render view model.
        /// Otherwise annotations are saved only when a document is loaded, and then the worker is
        /// reloaded. It reads _xpsPreviewModel, so InitModel must have run first.
        /// </summary>
        private void CloseCurrent()
        {
            if(_xpsPreviewModel.XpsRenderViewModel==null)
                return;
            if (XpsPreviewModel.XpsRenderViewModel.Document != null)
            {
               _modelWorker.SaveAnnotation();
            }
             _modelWorker.Reload(this);
        }

        /// <summary>
        /// Does nothing unless a handler is attached. Otherwise annotations are saved and the
        /// worker and compare manager are cleared, and only then is the handler told to leave full
        /// screen.
        /// </summary>
        private void ToggleFullscreen()
        {
            if (OnExitFullscreenMode != null)
            {
                SaveAnnotations();
                _modelWorker.Clear(this);
                _compareManagerHolder.ClearManager();
                OnExitFullscreenMode(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Flips the shared manager's IsAuto and mirrors it on the button; that button exists only
        /// once compare mode has been entered.
        /// </summary>
        private void ToggleAutoCompareMode()
        {
            var instance = _compareManagerHolder.GetCompareManagerInstance();
            instance.IsAuto = !instance.IsAuto;
            _autoCompareModeToolbarItem.IsChecked = instance.IsAuto;
        }

        /// <summary>
        /// Without a subscriber the mode is not flipped at all. Entering inserts the auto-compare
        /// button before the last one, enabled only when a previous version exists, hands that path
        /// to the subscriber and selects tab index 2. Leaving calls ExitFromCompareMode, which
        /// already reloads and reopens read-only; this branch then does both again and sends empty
        /// event args.
        /// </summary>
        private void ToggleCompareMode()
        {
            if(OnToggleCompareMode==null)
                return;
                _isCompareMode = !_isCompareMode;
                string previousVersionFile=XpsPreviewModel.GetPreviousVersion()  ;
                if (_isCompareMode == true)
                {
                    _autoCompareModeToolbarItem = new ToolbarItem { Command = _autoCompareCommand, IsEnabled = !string.IsNullOrEmpty(previousVersionFile) };
                    _xpsPreviewModel.XpsRenderViewModel.ToolbarManager.AddToolbarButtonPrelast(_autoCompareModeToolbarItem);
                    OnToggleCompareMode(this, new PreviousVersionEventArgs { FilePath = previousVersionFile });
                    XpsPreviewModel.SelectedTabIndex = 2;
                }
                else
                {
                    ExitFromCompareMode();
                    _modelWorker.Reload(this);
                    OpenFile(_currentFileName, true);
                    OnToggleCompareMode(this, new PreviousVersionEventArgs());
                    
                }
                // Both buttons are synced to the final state, for either branch.
                _comparableToolbarItem.IsChecked = _isCompareMode;
                var isAuto = _compareManagerHolder.GetCompareManagerInstance().IsAuto;
                _autoCompareModeToolbarItem.IsChecked = isAuto;
            
        }
        #endregion //Private

        public void Load(System.IO.Stream stream)
        {
            _modelWorker.Load(stream);
        }
    }
}
