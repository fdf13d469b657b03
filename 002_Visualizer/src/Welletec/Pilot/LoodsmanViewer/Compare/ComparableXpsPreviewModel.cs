/*
 * Preview model for one document in a comparison. It extends XpsPreviewModel with a
 * ModelComparator over its render view model and a history tab loaded for the document index at
 * construction. It also keeps the selected tab index in a settings object. Settings are restored
 * and saved only when the model is not a slave. Info messages are shown and hidden through the
 * host app's dispatcher, and comparison membership is asked of the compare manager through the
 * comparator.
 */
using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.History;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using Welletec.Pilot.XpsRender.Printer;
using System.Windows.Controls;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public class ComparableXpsPreviewModel : XpsPreviewModel, IComparablePreviewModel
    {
        private readonly ModelComparator _comparator;
        private readonly Dispatcher _dispatcher;
        private readonly int _currentDocumentIndex;
        private HistoryViewModel _historyModel;
        /// <summary>
        /// When true, LoadSettings and SaveSettings do nothing, so only non-slave models read or
        /// write the stored tab index.
        /// </summary>
        private readonly bool _isSlave;

        /// <summary>
        /// Created at field initialisation, before any constructor body runs, so SelectedTabIndex
        /// can be read at once.
        /// </summary>
        private readonly FullscreenXpsPreviewSettings _xpsPreviewSettings = new FullscreenXpsPreviewSettings();

        public ComparableXpsPreviewModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler, IPrintDialogFactory printDialogFactory, IRenderHostApp hostApp, ICompareManager compareManager, IFullScreenDataAdapter fullScreenDataAdapter, IExternalViewerModel viewer, IToolbar toolbar, int documentIndex, bool isSlave = false)
            : base(annotationHandler,
                   signatureHandler,
                   printDialogFactory,
                   new Welletec.Pilot.Common.BaseAnnotationProxy(),
                   hostApp,
                   toolbar)
        {
            _isSlave = isSlave;
            _currentDocumentIndex = documentIndex;
            _dispatcher = hostApp.GetDispatcher();
            // _dispatcher must be set before this line because the comparator receives it.
            _comparator = new ModelComparator(compareManager, XpsRenderViewModel, _dispatcher);
            // Runs after _currentDocumentIndex is assigned, since it loads history for that index.
            InitTabControl(fullScreenDataAdapter, viewer);
        }

        public override int SelectedTabIndex
        {
            get { return _xpsPreviewSettings.SelectedTabIndex; }
            set
            {
                // Negative values are stored as 0: -1 becomes 0, while 2 stays 2.
                _xpsPreviewSettings.SelectedTabIndex = value < 0 ? 0 : value;
                NotifyOfPropertyChange(() => SelectedTabIndex);
            }
        }

        public bool InCompare()
        {
            return _comparator.CompareManager.IsInCompare(_comparator.ComparableRender);
        }

        /// <summary>
        /// True for any previous version other than the empty string.
        /// </summary>
        public bool HasPreviousVersion()
        {
            return !(_historyModel.GetPreviousVersion().Equals(string.Empty));
        }

        public void ReloadHistory(int index)
        {
            _historyModel.ReceiveHistory(index);
        }

        private void InitTabControl(IFullScreenDataAdapter fullScreenDataAdapter, IExternalViewerModel viewer)
        {
            _historyModel = new HistoryViewModel(fullScreenDataAdapter, viewer);
            _historyModel.ReceiveHistory(_currentDocumentIndex);
            // The history view model itself serves as the tab header and as the view's
            // DataContext.
            var tab = new TabItem
                          {
                              Header = _historyModel,
                              Content = new HistoryView { DataContext = _historyModel }
                          };
            AddTab(tab);
        }

        public override void LoadSettings()
        {
            if (!_isSlave)
            {
                SettingsSerializer.Current.Restore(_xpsPreviewSettings);
            }
        }

        public override void SaveSettings()
        {
            if (!_isSlave)
            {
                SettingsSerializer.Current.Save(_xpsPreviewSettings);
            }
        }

        public override void Clear(bool isClose = false)
        {
            // The comparator is cleared before the base model clears the document.
            _comparator.Clear();
            base.Clear(isClose);
        }

        public string GetPreviousVersion()
        {
            return _historyModel.GetPreviousVersion();
        }

        public void ShowInfo(string message)
        {
            // Unlike the adapter's result messages, this text is centred and gets no foreground
            // colour of its own.
            _dispatcher.BeginInvoke(new System.Action(() =>
            {
                var info = new Welletec.Pilot.DocumentComparer.UI.CompareInfoTextBlock
                               {
                                   Text = message,
                                   HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                               };
                info.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "AUIDCompareResultTxb");
                info.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
                info.Init();
                XpsRenderViewModel.ShowInfo(info);
            }));
        }

        public void HideInfo()
        {
            _dispatcher.BeginInvoke(new System.Action(() => XpsRenderViewModel.HideInfo()));
        }

        public void SetCurrentVersion(string filePath)
        {
            _historyModel.SetCurrentVersion(filePath);
        }

        /// <summary>
        /// Explicit implementation that exposes the base class's render view model through the
        /// interface.
        /// </summary>
        XpsRenderViewModel IComparablePreviewModel.XpsRenderViewModel
        {
            get { return XpsRenderViewModel; }
        }
    }
}
