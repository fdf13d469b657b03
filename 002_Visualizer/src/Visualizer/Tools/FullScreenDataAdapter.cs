/*
 * Turns the COM-style IFullScreenData, whose calls return a bool with results in out parameters,
 * into plain return values for the viewer. Each bool result is handed to LoodsmanAdapter.ApiCheck
 * together with the wrapped object. The out values are then returned directly or packed into
 * FileItem and HistoryItem. GetFileCount and GetFileStartIndex pass straight through without a
 * check, since the external methods return the value itself.
 */
using Welletec.Pilot.LoodsmanViewer.History;
using Welletec.Pilot.LoodsmanViewer.Tools;

namespace Visualizer.Tools
{
    public class FullScreenDataAdapter : IFullScreenDataAdapter
    {
        private readonly IFullScreenData _fullScreenDataExternal;

        public FullScreenDataAdapter(IFullScreenData fullScreenDataExternal)
        {
            // The wrapped object is not checked for null, and every member calls through it.
            _fullScreenDataExternal = fullScreenDataExternal;
        }

        public int GetFileCount()
        {
            return _fullScreenDataExternal.GetFileCount();
        }

        public int GetFileStartIndex()
        {
            return _fullScreenDataExternal.GetFileStartIndex();
        }

        /// <summary>
        /// Like every indexed call here, the index is forwarded as given, with no range check
        /// beforehand.
        /// </summary>
        public string GetFile(int index)
        {
            string fileName;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetFile(index, out fileName), _fullScreenDataExternal);

            return fileName;
        }

        public FileItem GetFileInfo(int index)
        {
            string title;
            bool isReadOnly;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetFileInfo(index, out title, out isReadOnly),
                                     _fullScreenDataExternal);

            // Only Title and IsReadOnly are filled from the external call.
            return new FileItem
                {
                    Title = title,
                    IsReadOnly = isReadOnly
                };
        }

        public int GetHistoryCount(int index)
        {
            int count;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetHistoryCount(index, out count), _fullScreenDataExternal);

            return count;
        }

        public HistoryItem GetHistoryInfo(int index, int indexHistory)
        {
            string userName;
            System.DateTime date;
            string reason;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetHistoryInfo(index, indexHistory, out userName, out date, out reason),
                                     _fullScreenDataExternal);

            // Index holds the version index, not the file index: GetHistoryInfo(2, 0) yields Index
            // 0.
            return new HistoryItem
                {
                    ChangeDate = date,
                    Reason = reason,
                    Index = indexHistory,
                    UserName = userName
                };
        }

        public string GetHistoryFile(int index, int indexHistory)
        {
            string fileName;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.GetHistoryFile(index, indexHistory, out fileName),
                                     _fullScreenDataExternal);

            return fileName;
        }

        /// <summary>
        /// The return value is the wasChanged out value; the success flag goes only to ApiCheck.
        /// </summary>
        public bool StartSaveFile(int index)
        {
            bool isChanged;
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.StartSaveFile(index, out isChanged), _fullScreenDataExternal);

            return isChanged;
        }

        public void FinishSaveFile(int index)
        {
            // FinishSaveFile, CancelSaveFile, OnDocumentSigned and Refresh return nothing;
            // ApiCheck alone deals with their bool result.
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.FinishSaveFile(index), _fullScreenDataExternal);
        }

        public void CancelSaveFile(int index)
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.CancelSaveFile(index), _fullScreenDataExternal);
        }

        public void OnDocumentSigned(int index)
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.OnDocumentSigned(index), _fullScreenDataExternal);
        }

        public void Refresh()
        {
            LoodsmanAdapter.ApiCheck(_fullScreenDataExternal.Refresh(), _fullScreenDataExternal);
        }
    }
}
