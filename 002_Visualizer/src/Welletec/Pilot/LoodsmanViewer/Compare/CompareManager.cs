/*
 * Coordinates a two-document comparison. Adapters are collected as they arrive; adding the second
 * puts each into comparison mode with zoom and scroll sync handlers. In auto mode a
 * BackgroundWorker then runs CompareWorker.Compare over the list, and on completion every
 * document's EndComparison hides its progress. The same list is handed to CompareWorker for
 * syncing, so removing or clearing entries changes which documents follow a scroll or zoom.
 * Turning IsAuto off clears adorners; turning it on starts an auto comparison.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Welletec.Pilot.DocumentComparer;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public class CompareManager : ICompareManager
    {
        /// <summary>
        /// Comparison starts only when Add makes the count exactly 2. Add does not check for
        /// duplicates, and a third document does not start it.
        /// </summary>
        private readonly List<IComparableRenderAdapter> _documentsInComparing;
        private readonly ExceptionInvoker _exceptionInvoker;
        private readonly BackgroundWorker _compareBackgroundWorker;
        private readonly CompareWorker _compareWorker;
        private bool _isAuto;

        public bool IsAuto
        {
            get { return _isAuto; }
            set
            {
                // The setter acts on every assignment, even when the value is unchanged: false
                // removes adorners, true starts an auto comparison.
                _isAuto = value;
                if (!_isAuto)
                {
                    RemoveAdornersFromDocs();
                }
                else
                {
                    StartAutoCompare();
                }
            }
        }

        public CompareManager(IPageAnalyser pageAnalyser)
        {
            _exceptionInvoker = new ExceptionInvoker();
            // Cancellation support is needed because ExitFromCompareMode calls CancelAsync, which
            // throws on a worker that does not support it.
            _compareBackgroundWorker = new BackgroundWorker
                                           {
                                               WorkerSupportsCancellation = true
                                           };
            _documentsInComparing = new List<IComparableRenderAdapter>(2);
            _compareBackgroundWorker.DoWork += (sender, args) => Compare();
            _compareBackgroundWorker.RunWorkerCompleted += (sender, args) => EndCompareProcess();
            _compareWorker = new CompareWorker(pageAnalyser);
        }

        ~CompareManager()
        {
            _compareBackgroundWorker.Dispose();
        }

        public void AddToCompare(IComparableRenderAdapter xpsComparable)
        {
            _documentsInComparing.Add(xpsComparable);
            if (_documentsInComparing.Count == 2)
            {
                StartCompareProcess();
            }
        }

        public void RemoveFromCompare(IComparableRenderAdapter xpsComparable)
        {
            // Adorners are removed from every document in the list, not only the one leaving,
            // before its handlers are detached.
            if (_documentsInComparing.Contains(xpsComparable))
            {
                RemoveAdornersFromDocs();
                xpsComparable.ZoomChangedSync -= SynchronizeZoom;
                xpsComparable.ScrollViewer.ScrollChanged -= SynchronizeScroll;
                _documentsInComparing.Remove(xpsComparable);
            }
        }

        public void StartCompareProcess()
        {
            foreach (var document in _documentsInComparing)
            {
                document.EnableComparisionMode();
                // A document that stayed in comparison already has these handlers.
                document.ZoomChangedSync -= SynchronizeZoom;
                document.ScrollViewer.ScrollChanged -= SynchronizeScroll;
                document.ZoomChangedSync += SynchronizeZoom;
                document.ScrollViewer.ScrollChanged += SynchronizeScroll;
                // Navigation is always reset; the blocking progress shows only in auto mode.
                document.StartComparison(IsAuto, true);
            }
            // RunWorkerAsync throws if the worker is still busy, so a compare is not started again
            // before the last one completes.
            if (IsAuto && !_compareBackgroundWorker.IsBusy)
            {
                _compareBackgroundWorker.RunWorkerAsync();
            }
        }

        public void RemoveAdornersFromDocs()
        {
            foreach (var document in _documentsInComparing)
            {
                document.RemoveDiffAdorner();
            }
        }

        public void ExitFromCompareMode()
        {
            // CancelAsync only requests a stop, so EndCompareProcess is called directly to end
            // each document's comparison at once.
            _compareBackgroundWorker.CancelAsync();
            EndCompareProcess();
            foreach (var document in _documentsInComparing)
            {
                document.DisableComparisionMode();
                document.RemoveDiffAdorner();
                document.ScrollViewer.ScrollChanged -= SynchronizeScroll;
                document.ZoomChangedSync -= SynchronizeZoom;
            }
            // Emptied so the next two AddToCompare calls start a fresh comparison.
            _documentsInComparing.Clear();
        }

        public bool IsInCompare(IComparableRenderAdapter xpsComparable)
        {
            return _documentsInComparing.Contains(xpsComparable);
        }

        public bool IsBusy { get { return _compareBackgroundWorker.IsBusy; } }

        public void SavePreferences()
        {
        }

        public bool WaitingForDocument()
        {
            return false;
        }

        /// <summary>
        /// Unlike StartCompareProcess, this neither enables comparison mode nor attaches sync
        /// handlers; it shows progress and runs the worker.
        /// </summary>
        private void StartAutoCompare()
        {
            foreach (var document in _documentsInComparing)
            {
                document.StartComparison(true, true);
            }
            // A comparison that is still running is left to complete.
            if (!_compareBackgroundWorker.IsBusy)
                _compareBackgroundWorker.RunWorkerAsync();
        }

        private void EndCompareProcess()
        {
            foreach (var document in _documentsInComparing)
            {
                document.EndComparison();
            }
        }

        private void SynchronizeScroll(object sender, ScrollChangedEventArgs e)
        {
            _compareWorker.SynchronizeScroll(sender as ScrollViewer, _documentsInComparing);
        }

        private void SynchronizeZoom(object sender, ZoomChangedDirectionWatcherEventArgs e)
        {
            // The adapter raises ZoomChangedSync with itself as sender, so the cast yields the
            // document whose zoom changed.
            _compareWorker.SynchronizeZoom(sender as IComparableRenderAdapter, _documentsInComparing, e);
        }

        private void Compare()
        {
            _compareWorker.Compare(_documentsInComparing, _compareBackgroundWorker, _exceptionInvoker, false);
        }
    }
}
