/*
 * Plain-value contract over the full-screen file list. It covers file count, start index, file
 * paths and info, per-file version history, save start, finish and cancel, a signing notice and
 * refresh. Files and versions are addressed by integer index.
 */
using Welletec.Pilot.LoodsmanViewer.History;
using Welletec.Pilot.LoodsmanViewer.Tools;

namespace Visualizer.Tools
{
    public interface IFullScreenDataAdapter
    {
        int GetFileCount();
        int GetFileStartIndex();
        string GetFile(int index);
        FileItem GetFileInfo(int index);
        int GetHistoryCount(int index);
        HistoryItem GetHistoryInfo(int index, int indexHistory);
        string GetHistoryFile(int index, int indexHistory);
        bool StartSaveFile(int index);
        void FinishSaveFile(int index);
        void CancelSaveFile(int index);
        void OnDocumentSigned(int index);
        void Refresh();
    }
}
