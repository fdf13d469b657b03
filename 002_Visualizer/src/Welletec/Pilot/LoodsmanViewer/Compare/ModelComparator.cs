/*
 * Registers a document's render with a compare manager once the document has loaded. The
 * constructor subscribes to OnDocumentLoaded, and the first load unsubscribes and adds a new
 * ComparableRenderAdapter to the manager. Before making a new adapter, CreateComparableRender
 * removes the earlier one from the manager and disposes it. Clear unsubscribes and removes and
 * disposes the current adapter. CompareManagerHolder keeps one static CompareManager shared by all
 * holders until ClearManager drops it.
 */
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.DocumentComparer.UI;
using Welletec.Pilot.XpsRender.Viewer;
using System;
using System.Windows.Threading;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public class ModelComparator : IModelComparator
    {
        private readonly IXpsRenderViewModel _renderViewModel;
        private readonly Dispatcher _dispatcher;
        public ICompareManager CompareManager { get; private set; }
        public IComparableRenderAdapter ComparableRender { get; private set; }
        public ModelComparator(ICompareManager compareManager, IXpsRenderViewModel renderViewModel, Dispatcher dispatcher)
        {
            CompareManager = compareManager;
            _renderViewModel = renderViewModel;
            _dispatcher = dispatcher;
            SubscribeInternalEvents();
        }

        private void SubscribeInternalEvents()
        {
            _renderViewModel.OnDocumentLoaded += OnDocumentLoaded;
        }

        private void UnsubscribeInternalEvents()
        {
            _renderViewModel.OnDocumentLoaded -= OnDocumentLoaded;
        }

        private void OnDocumentLoaded(object sender, EventArgs e)
        {
            // Unsubscribing first makes registration happen only once per subscription, so later
            // loads of the view model do not add another adapter.
            _renderViewModel.OnDocumentLoaded -= OnDocumentLoaded;
            CompareManager.AddToCompare(CreateComparableRender());
        }

        public IComparableRenderAdapter CreateComparableRender()
        {
            // ComparableRender is null on the first call, so there is nothing to remove at that
            // point.
            if (ComparableRender != null)
            {
                CompareManager.RemoveFromCompare(ComparableRender);
                ComparableRender.Dispose();
            }

            return ComparableRender = new ComparableRenderAdapter(
                _renderViewModel, new DifferenceDrawerFactory(true), _dispatcher);
        }

        public void OnExitCompareMode()
        {
        }

        public void Clear()
        {
            UnsubscribeInternalEvents();

            CompareManager.RemoveFromCompare(ComparableRender);

            if (ComparableRender != null)
            {
                ComparableRender.Dispose();
            }
        }
    }

    public class CompareManagerHolder
    {
        private static CompareManager _compareManager;

        /// <summary>
        /// Creates the manager only when none exists, so every holder constructed afterwards
        /// returns the same instance.
        /// </summary>
        public CompareManagerHolder()
        {
            if (_compareManager == null)
            {
                _compareManager = new CompareManager(new PageAnalyser());
            }
        }

        public CompareManager GetCompareManagerInstance()
        {
            return _compareManager;
        }

        /// <summary>
        /// After this, GetCompareManagerInstance returns null until another holder is constructed,
        /// which then creates a new manager.
        /// </summary>
        public void ClearManager()
        {
            _compareManager = null;
        }
    }
}
