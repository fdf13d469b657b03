/*
 * Wires the master viewer's events to the window once InitLeftSide has run. Until then
 * _masterModel is null, so OpenFile fails. The compare flag set on toggling is the only state the
 * handlers share, and OnDocChange reloads the slave only while it is set. A document picked from
 * the preview menu goes through OpenDocument, which moves the master to that index, opens the file
 * and then feeds the slave through OnDocChange.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    /// <summary>
    /// Joins the full-screen window to its viewers. The master steps through the host's documents;
    /// its events close the window, show or hide the slave with the previous version, and offer the
    /// documents to choose from.
    /// </summary>
    public class FullscreenExternalViewerModel
    {
        private readonly Window _window;
        private readonly Plugin _masterViewer;
        private readonly Plugin _slaveViewer;
        private readonly IFullScreenDataAdapterHolder _fullScreenDataAdapterHolder;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        private ExternalViewerComparableMasterModel _masterModel;
        /// <summary>
        /// False until the master first raises OnToggleCompareMode; OnDocChange reads it to decide
        /// whether the slave follows the master.
        /// </summary>
        private bool _isCompareMode;

        public FullscreenExternalViewerModel(Window window, Plugin masterViewer, Plugin slaveViewer, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder)
        {
            _window = window;
            _masterViewer = masterViewer;
            _slaveViewer = slaveViewer;
            _fullScreenDataAdapterHolder = fullScreenDataAdapterHolder;
            _fullScreenDataAdapter = fullScreenDataAdapterHolder.GetFullScreenDataAdapter();
        }

        public void InitLeftSide(ILoodsmanApi loodsmanApi, IUserExternal user)
        {
            _masterViewer.Initialize(loodsmanApi, user, _fullScreenDataAdapterHolder, LoodsmanPreviewType.FullscreenMasterPreview);
            // The cast assumes Initialize left an ExternalViewerComparableMasterModel as the
            // master's DataContext; any other type throws InvalidCastException.
            _masterModel = (ExternalViewerComparableMasterModel)_masterViewer.DataContext;
            _masterModel.OnExitFullscreenMode += (sender, e) => _window.Close();
            _masterModel.OnToggleCompareMode += OnToggleCompareMode;
            _masterModel.OnDocChange += OnDocChange;
            _masterModel.OnShowPreview += OnShowPreview;
        }

        public void InitRightSide(ILoodsmanApi loodsmanApi, IUserExternal user)
        {
            _slaveViewer.Initialize(loodsmanApi, user, _fullScreenDataAdapterHolder, LoodsmanPreviewType.FullscreenSlavePreview);
        }

        public void OpenFile(string filePath, bool readOnly)
        {
            _masterModel.OpenFile(filePath, readOnly);
        }

        /// <summary>
        /// Entering compare mode names the previous version (empty when there is none); leaving it
        /// names no file.
        /// </summary>
        private void OnToggleCompareMode(object sender, PreviousVersionEventArgs e)
        {
            // Only null leaves compare mode, so a previous version of string.Empty still shows the
            // slave and is passed on to it.
            _isCompareMode = e.FilePath != null;
            _slaveViewer.Visibility = _isCompareMode ? Visibility.Visible : Visibility.Collapsed;
            // The flag is set first, so entering compare mode loads the slave at once; on leaving,
            // the flag is already false and nothing is loaded.
            OnDocChange(sender, e);
        }

        private void OnDocChange(object sender, PreviousVersionEventArgs e)
        {
            if (_isCompareMode)
            {
                ((ExternalViewerComparableSlaveModel)_slaveViewer.DataContext).LoadPreviousVersion(e.FilePath, _masterModel.CurrentDocIndex);
            }
        }

        private void OnShowPreview(object sender, EventArgs e)
        {
            var menu = new ContextMenu();
            var fileCount = _fullScreenDataAdapter.GetFileCount();
            for (var index = 0; index < fileCount; index++)
            {
                // Each click handler captures this per-pass copy because the loop variable is
                // shared; with 3 files, capturing index would make every item open index 3.
                var documentIndex = index;
                var item = new MenuItem { Header = _fullScreenDataAdapter.GetFileInfo(index).Title };
                item.Click += (itemSender, args) => OpenDocument(documentIndex);
                menu.Items.Add(item);
            }
            menu.IsOpen = true;
        }

        private void OpenDocument(int index)
        {
            // Setting the index first means LoadPreviousVersion in OnDocChange gets the new
            // document's index, not the old one.
            _masterModel.CurrentDocIndex = index;
            _masterModel.OpenFile(_fullScreenDataAdapter.GetFile(index), _fullScreenDataAdapter.GetFileInfo(index).IsReadOnly);
            OnDocChange(this, new PreviousVersionEventArgs { FilePath = _masterModel.XpsPreviewModel.GetPreviousVersion() });
        }
    }
}
