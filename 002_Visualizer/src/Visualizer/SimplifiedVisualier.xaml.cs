/*
 * WPF plugin control that hosts an XPS render view and passes file, clear and barcode label
 * requests to a SimplifiedExternalViewerModel. The constructor sets the colour scheme, the
 * settings serializer and a Russian culture on the creating thread. It also attaches a handler
 * that shows unhandled dispatcher exceptions through a dialog service, and only then builds the
 * XAML tree and the view model.
 */
using System.Windows;
using System.Windows.Threading;
using Welletec.Pilot.Theme.ColorScheme;
using Welletec.Pilot.Themes;
using Welletec.Pilot.VisualElements.Tools;
using Proxy.Net;
using Proxy.Net.WPF;
using Visualizer.ExceptionDialog;

namespace Visualizer
{
    [Plugin, VisualPlugin]
    [Proxy.Net.CrossPlatform.NeedsManagedWrapper(typeof(SimplifiedViewerWrapper))]
    public partial class SimplifiedVisualier : VisualPlugin, ISimplifiedViewerControl
    {
        /// <summary>
        /// Static, so all instances share one service and each new control replaces it.
        /// </summary>
        private static IDialogService _dialogService;
        private SimplifiedExternalViewerModel _viewModel;
        public SimplifiedVisualier()
        {
            ColorScheme.Initialize(System.Windows.Media.Color.FromArgb(0xFF, 0x53, 0xB8, 0x72), ThemeNames.LightBlue);
            LayoutSerializer.SetApplicationSettingsSerializer(new SettingsSerializer(new SettingsStoreFactory(null), new System.Collections.Generic.List<System.Type>(), "ExternalViewer"));
            _dialogService = new DialogService();
            // Both cultures are set only on the thread that runs the constructor, which covers
            // formatting and UI resources.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ru");
            Dispatcher.UnhandledException += ShowException;
            // Released while the control is out of the tree, and taken again when it comes back.
            Unloaded += (sender, args) => Dispatcher.UnhandledException -= ShowException;
            Loaded += (sender, args) =>
            {
                // Removing before adding keeps exactly one subscription. The constructor has
                // already subscribed, so without the removal the first Loaded would attach the
                // handler a second time.
                Dispatcher.UnhandledException -= ShowException;
                Dispatcher.UnhandledException += ShowException;
            };
			// Must come before InitViewModel, since it creates the xpsRenderView element that the
			// view model is given.
			InitializeComponent();
            InitViewModel();
		}

        public void LoadFile(string fileName)
        {
            // Read from DataContext on each call rather than from the cached field; a context of
            // any other type makes the call do nothing.
            var viewModel = this.DataContext as SimplifiedExternalViewerModel;
            viewModel?.OpenFile(fileName);
        }

        public void Clear()
        {
            _viewModel.Clear();
        }

        public void AddBarcodeLabels(string fileName, string textBlock, string barcode)
        {
            _viewModel.AddBarcodeLabels(fileName, textBlock, barcode);
        }

        private void ShowException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            _dialogService.ShowException(e);
        }

        private void InitViewModel()
        {
            // A model already set as DataContext is kept; a new one is created and assigned only
            // when none of this type is present.
            _viewModel = this.DataContext as SimplifiedExternalViewerModel;

            if (_viewModel == null)
            {
                _viewModel = new SimplifiedExternalViewerModel(this.Dispatcher);
                this.DataContext = _viewModel;
            }

            // The render view is attached and initialised only once per model, so a reused model
            // keeps its existing view.
            if (_viewModel.XpsRenderView == null)
            {
                _viewModel.XpsRenderView = this.xpsRenderView;
                _viewModel.InitRenderView();
            }
        }
    }
}
