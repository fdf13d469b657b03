/*
 * Adapts one XPS render view model for side-by-side comparison. EnableComparisionMode attaches
 * page-load and zoom-direction handlers and locks rotation. A loaded page then gets its
 * differences redrawn, and zoom changes are re-raised as ZoomChangedSync. Differences are painted
 * by a drawer built once from three adorner layers, and each Draw replaces the drawer's adorner
 * factory. After painting has run, resizing either scroll bar redraws its difference marks until
 * RemoveDiffAdorner or Dispose detaches those handlers. Result messages are built and shown on the
 * dispatcher thread.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.DocumentComparer.UI;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Adorners;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public class ComparableRenderAdapter : IComparableRenderAdapter, IDisposable
    {
        /// <summary>
        /// Raised from the view model's zoom-direction event only while comparison mode is on, with
        /// this adapter, not the view model, as sender.
        /// </summary>
        public event EventHandler<ZoomChangedDirectionWatcherEventArgs> ZoomChangedSync;

        private readonly IXpsRenderViewModel _renderViewModel;
        private readonly IDifferenceDrawer _drawer;
        private readonly Dispatcher _dispatcher;

        public ComparableRenderAdapter(IXpsRenderViewModel xpsRenderViewModel, IDiffrenceDrawerFactory factory, Dispatcher dispatcher)
        {
            _renderViewModel = xpsRenderViewModel;
            _dispatcher = dispatcher;

            // The three layers go to the drawer in the order normal, XpsViewerError, UpperNormal;
            // what each layer holds is decided inside the drawer the factory returns.
            var normalAdornerLayer = _renderViewModel.GetAdornerLayer(AdornerLayerType.Normal);
            var normalUpperAdornerLayer = _renderViewModel.GetAdornerLayer(AdornerLayerType.XpsViewerError);
            var upperAdornerLayer = _renderViewModel.GetAdornerLayer(AdornerLayerType.UpperNormal);
            _drawer = factory.CreateDrawer(normalAdornerLayer, normalUpperAdornerLayer, upperAdornerLayer);
        }

        /// <summary>
        /// Read through the view model on every access rather than cached in a field.
        /// </summary>
        private IDocumentViewer Viewer
        {
            get { return _renderViewModel.DocumentViewer; }
        }

        public ScrollViewer ScrollViewer
        {
            get { return _renderViewModel.ScrollViewer; }
        }

        public double Zoom
        {
            get { return _renderViewModel.Zoom; }
            set { _renderViewModel.Zoom = value; }
        }

        public int PageCount
        {
            get { return Viewer.PageCount; }
        }

        public void EnableComparisionMode()
        {
            // A second Enable call, for a document that stayed in comparison, does not add the
            // handlers twice.
            _renderViewModel.OnPageViewLoaded -= OnPageViewLoaded;
            _renderViewModel.OnZoomChangedDirectionWatcher -= OnOnZoomChangedDirectionWatcher;
            _renderViewModel.OnPageViewLoaded += OnPageViewLoaded;
            _renderViewModel.OnZoomChangedDirectionWatcher += OnOnZoomChangedDirectionWatcher;
            _renderViewModel.IsRotationAllowed = false;
        }

        public void DisableComparisionMode()
        {
            _renderViewModel.OnPageViewLoaded -= OnPageViewLoaded;
            _renderViewModel.OnZoomChangedDirectionWatcher -= OnOnZoomChangedDirectionWatcher;
            _renderViewModel.IsRotationAllowed = true;
        }

        private void OnOnZoomChangedDirectionWatcher(object sender, ZoomChangedDirectionWatcherEventArgs routedEventArgs)
        {
            var handler = ZoomChangedSync;
            if (handler != null)
            {
                handler(this, routedEventArgs);
            }
        }

        public void OnDocumentShown()
        {
            // The drawer takes the zero-based index that OnPageViewLoaded passes from
            // DocumentPageView.PageNumber, so the viewer's page number is reduced by one, e.g. a
            // ViewPageNumber of 3 draws index 2.
            _drawer.Draw(Viewer.PageViews, Viewer.ViewPageNumber - 1);
            DrawDifferenceOnScrollBars();
            Viewer.UpdateTiles();
        }

        public void IncreaseZoom()
        {
            _renderViewModel.IncreaseZoom();
        }

        public void DecreaseZoom()
        {
            _renderViewModel.DecreaseZoom();
        }

        /// <summary>
        /// Redraws differences only for the page whose view just loaded; any sender that is not a
        /// DocumentPageView is ignored.
        /// </summary>
        private void OnPageViewLoaded(object sender, EventArgs eventArgs)
        {
            var pageView = sender as DocumentPageView;
            if (pageView == null)
            {
                return;
            }
            _drawer.Draw(Viewer.PageViews, pageView.PageNumber);
        }

        /// <summary>
        /// isAuto shows a blocking progress message and needHideNavigation resets navigation; the
        /// two are independent, so either, both or neither may happen.
        /// </summary>
        public void StartComparison(bool isAuto, bool needHideNavigation)
        {
            if (isAuto)
            {
                _renderViewModel.ShowBlockingProgress("Выполняется сравнение");
            }
            if (needHideNavigation)
            {
                _renderViewModel.ResetNavigation();
            }
        }

        public void EndComparison()
        {
            _renderViewModel.HideBlockingProgress();
        }

        /// <summary>
        /// Undoes what DrawInternal attached: the scroll bar resize handlers, then the drawn
        /// adorners, then the info message. Removing a handler that was never added has no effect,
        /// so this is harmless before any Draw.
        /// </summary>
        public void RemoveDiffAdorner()
        {
            Viewer.GetVerticalScrollBar().SizeChanged -= OnVerticalScrollSizeChanged;
            Viewer.GetHorizontalScrollBar().SizeChanged -= OnHorizontalScrollSizeChanged;
            _drawer.RemoveDiffAdorners();
            _renderViewModel.HideInfo();
        }

        /// <summary>
        /// Queues DrawInternal with BeginInvoke and returns at once, so drawing happens later on
        /// the dispatcher's thread, not on the caller's.
        /// </summary>
        public void Draw(IDiffAdornerFactory factory)
        {
            _dispatcher.BeginInvoke(new Action(() => DrawInternal(factory)));
        }

        /// <summary>
        /// Installs the factory's adorner factory, initialised with this viewer, then draws pages 0
        /// to ComparedPageCount - 1. A count of 3 draws pages 0, 1 and 2, and a count of 0 draws no
        /// page but still hooks the scroll bars.
        /// </summary>
        public void DrawInternal(IDiffAdornerFactory factory)
        {
            _drawer.SetFactory(factory.Init(Viewer));
            for (var i = 0; i < factory.ComparedPageCount; i++)
            {
                _drawer.Draw(Viewer.PageViews, i);
            }
            Viewer.GetVerticalScrollBar().SizeChanged += OnVerticalScrollSizeChanged;
            Viewer.GetHorizontalScrollBar().SizeChanged += OnHorizontalScrollSizeChanged;
            // SizeChanged fires only on later resizes, so the scroll bar marks are drawn once here
            // for the current sizes.
            DrawDifferenceOnScrollBars();
        }

        public System.IO.MemoryStream GetXpsStreamCopy()
        {
            return _renderViewModel.GetXpsStreamCopy();
        }

        public void ShowIdenticalInfo()
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                // Green, left-aligned text reporting that the documents match; it uses the same
                // automation id as the other result messages.
                var identicalInfo = new CompareInfoTextBlock
                {
                    Text = LocalizationResources.CompareAbsolutelyIdentical,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Foreground = new SolidColorBrush(Colors.Green),
                };
                identicalInfo.SetValue(AutomationProperties.AutomationIdProperty, "AUIDCompareResultTxb");
                identicalInfo.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
                identicalInfo.Init();
                _renderViewModel.ShowInfo(identicalInfo);
            }));
        }

        /// <summary>
        /// Same steps as ShowIdenticalInfo, with the absolutely-different text in red.
        /// </summary>
        public void ShowAbsolutelyDifferenttInfo()
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                var info = new CompareInfoTextBlock
                {
                    Text = LocalizationResources.CompareAbsolutelyDiffrent,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Foreground = new SolidColorBrush(Colors.Red),
                };
                info.SetValue(AutomationProperties.AutomationIdProperty, "AUIDCompareResultTxb");
                info.Resources.MergedDictionaries.Add(ApplicationGenericResources.Instance);
                info.Init();
                _renderViewModel.ShowInfo(info);
            }));
        }

        /// <summary>
        /// Sets the scroll bar's viewport to its new height before the marks are redrawn against
        /// the full document height.
        /// </summary>
        private void OnVerticalScrollSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var scrollBar = sender as ScrollBar;
            if (scrollBar != null)
            {
                scrollBar.ViewportSize = sizeChangedEventArgs.NewSize.Height;
                _drawer.DrawDifferenceOnVerticalScrollbar(scrollBar, Viewer.GetDocumentHeight());
            }
        }

        /// <summary>
        /// The horizontal counterpart, using the new width and the document width.
        /// </summary>
        private void OnHorizontalScrollSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var scrollBar = sender as ScrollBar;
            if (scrollBar != null)
            {
                scrollBar.ViewportSize = sizeChangedEventArgs.NewSize.Width;
                _drawer.DrawDifferenceOnHorizontalScrollbar(scrollBar, Viewer.GetDocumentWidth());
            }
        }

        private void DrawDifferenceOnScrollBars()
        {
            _drawer.DrawDifferenceOnVerticalScrollbar(Viewer.GetVerticalScrollBar(), Viewer.GetDocumentHeight());
            _drawer.DrawDifferenceOnHorizontalScrollbar(Viewer.GetHorizontalScrollBar(), Viewer.GetDocumentWidth());
        }

        public void Dispose()
        {
            // Turns off comparison mode and releases the scroll bar handlers that drawing added.
            DisableComparisionMode();
            Viewer.GetVerticalScrollBar().SizeChanged -= OnVerticalScrollSizeChanged;
            Viewer.GetHorizontalScrollBar().SizeChanged -= OnHorizontalScrollSizeChanged;
        }
    }
}
