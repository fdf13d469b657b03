using System;
using System.Collections.ObjectModel;
using System.Linq;
using Welletec.Pilot.VisualElements.Tools;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.History
{
    /// <summary>
    /// The versions of one full-screen document, read from the host. Choosing a version opens it,
    /// read-only, in the viewer model that the history belongs to.
    /// </summary>
    public class HistoryViewModel : PropertyChangedBase
    {
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        private readonly IExternalViewerModel _viewer;
        private int _documentIndex;
        private string _currentFilePath;
        private HistoryItem _selectedItem;

        public HistoryViewModel(IFullScreenDataAdapter fullScreenDataAdapter, IExternalViewerModel viewer)
        {
            _fullScreenDataAdapter = fullScreenDataAdapter;
            _viewer = viewer;
            Items = new ObservableCollection<HistoryItem>();
        }

        public ObservableCollection<HistoryItem> Items { get; private set; }

        public HistoryItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                if (value != null)
                {
                    _viewer.OpenFile(GetFile(value), true);
                }
            }
        }

        public void ReceiveHistory(int documentIndex)
        {
            _documentIndex = documentIndex;
            Items.Clear();
            var count = _fullScreenDataAdapter.GetHistoryCount(documentIndex);
            for (var indexHistory = 0; indexHistory < count; indexHistory++)
            {
                Items.Add(_fullScreenDataAdapter.GetHistoryInfo(documentIndex, indexHistory));
            }
        }

        public void SetCurrentVersion(string filePath)
        {
            _currentFilePath = filePath;
        }

        /// <summary>
        /// The file of the version made just before the one shown, or string.Empty when there is
        /// none. A file that is none of the versions is the document itself, newer than them all.
        /// </summary>
        public string GetPreviousVersion()
        {
            var current = Items.FirstOrDefault(item => string.Equals(GetFile(item), _currentFilePath, StringComparison.OrdinalIgnoreCase));
            var previous = Items.Where(item => current == null || item.ChangeDate < current.ChangeDate)
                .OrderByDescending(item => item.ChangeDate)
                .FirstOrDefault();
            return previous == null ? string.Empty : GetFile(previous);
        }

        /// <summary>
        /// The title of the history tab, whose header is this model.
        /// </summary>
        public override string ToString()
        {
            return "История версий";
        }

        private string GetFile(HistoryItem item)
        {
            return _fullScreenDataAdapter.GetHistoryFile(_documentIndex, item.Index);
        }
    }
}
