using System;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для доступа к истории документа
    /// </summary>
    public interface IHistoryCollectionHolderExternal
    {
        string GetLastError();

        /// <summary>
        /// fileIndex selects the document and historyIndex selects a version within it.
        /// </summary>
        bool GetHistoryCount(int fileIndex, out int count);

        bool GetHistory(int fileIndex, int historyIndex, out IHistoryExternal historyItem);
    }

    /// <summary>
    /// Интерфейс для доступа к элементу истории документа
    /// </summary>
    public interface IHistoryExternal
    {
        /// <summary>
        /// Each getter reports success through its bool result rather than through an exception.
        /// </summary>
        bool GetFio(out string fio);

        bool GetDate(out DateTime date);

        bool GetReason(out string reason);

        bool GetFile(out string fileName);
    }
}
