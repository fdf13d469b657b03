using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    /// <summary>
    /// Подписка на события
    /// </summary>
    [Guid("45987FC6-2B4F-4EFB-ABA5-31681804C637")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFullScreenData
    {
        /// <summary>
        /// Метод для получения описания последней ошибки
        /// </summary>
        /// <returns>описание ошибки</returns>
        string GetLastError();

        /// <summary>
        /// Метод для получения количества файлов для просмотра
        /// </summary>
        /// <returns>количество файлов для просмотра</returns>
        int GetFileCount();

        /// <summary>
        /// Метод для получения индекса первого файла для просмотра
        /// </summary>
        /// <returns>индекс первого файла для просмотра</returns>
        int GetFileStartIndex();

        /// <summary>
        /// Метод для получения имени файла для просмотра 
        /// </summary>
        /// <param name="index">индекс файла</param>
        /// <param name="fileName">имя файла</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetFile(int index, out string fileName);

        /// <summary>
        /// Метод для получения информации о файле
        /// </summary>
        /// <param name="index">индекс файла</param>
        /// <param name="title">имя файла</param>
        /// <param name="readOnly">true - файл только для чтения, false - для записи</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetFileInfo(int index, out string title, out bool readOnly);

        /// <summary>
        /// Метод для получения количества версий файла
        /// </summary>
        /// <param name="index">индекс файла</param>
        /// <param name="count">количество версий</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetHistoryCount(int index, out int count);

        /// <summary>
        /// Метод для получения информации о версиях файла
        /// </summary>
        /// <param name="index">индекс файла</param>
        /// <param name="indexHistory">индекс версии</param>
        /// <param name="date">дата создания версии</param>
        /// <param name="reason">причина создания версии</param>
        /// <param name="userName">имя/фио</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetHistoryInfo(int index, int indexHistory, out string userName, out DateTime date, out string reason);

        /// <summary>
        /// Метод для получения имени файла для версии
        /// </summary>
        /// <param name="index">индекс файла</param>
        /// <param name="indexHistory">индекс версии</param>
        /// <param name="fileName">имя файла</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetHistoryFile(int index, int indexHistory, out string fileName);

        /// <summary>
        /// Save protocol: StartSaveFile comes first, then FinishSaveFile or CancelSaveFile for the
        /// same index. wasChanged reports whether the host sees a change.
        /// </summary>
        bool StartSaveFile(int index, out bool wasChanged);

        bool FinishSaveFile(int index);

        bool CancelSaveFile(int index);

        /// <summary>
        /// Asks the host to reload the file list. False means failure, and the reason comes from
        /// GetLastError.
        /// </summary>
        bool Refresh();

        /// <summary>
        /// Tells the host that the file at the given index was signed.
        /// </summary>
        bool OnDocumentSigned(int index);
    }
}
