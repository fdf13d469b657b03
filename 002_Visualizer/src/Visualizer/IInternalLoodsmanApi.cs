using System;
using System.Runtime.InteropServices;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для обратного доступа вдвижку
    /// </summary>
    [Guid("E11B172A-6FC4-4F28-86B3-DFE625535645")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILoodsmanApi
    {
        /// <summary>
        /// Метод для получения описания последней ошибки
        /// </summary>
        /// <returns>описание ошибки</returns>
        string GetLastError();

        /// <summary>
        /// Bool results mean success. On false, the error text comes from GetLastError.
        /// </summary>
        bool OnDocumentChanged();

        /// <summary>
        /// isContentChanged tells the host whether document content was changed, beyond the
        /// signatures.
        /// </summary>
        bool OnDocumentSigned(bool isContentChanged);

        /// <summary>
        /// On failure the holder may be null, as EmptyLoodsmanApi shows.
        /// </summary>
        bool GetUsersForSignatureDefinitions(out IUserCollectionHolderExternal userCollectionHolder);

        /// <summary>
        /// Метод для заполнения дескриптора окна
        /// </summary>
        /// <param name="windowHandler">дескриптор окна</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetWindowHandle(out int windowHandler);

        /// <summary>
        /// May return null, as EmptyLoodsmanApi does.
        /// </summary>
        IFullScreenData GetFullScreenData();

        /// <summary>
        /// Starts a save and reports whether the document changed. It is followed by FinishSaveFile
        /// or CancelSaveFile.
        /// </summary>
        bool StartSaveFile(out bool WasChanged);

        bool FinishSaveFile();

        bool CancelSaveFile();

        bool GetViewerSettings(out TShowSignMode showSignUserMode);
    }

    /// <summary>
    /// Chooses how GetPersonTitleForSignature builds the signer name. Values that are not listed
    /// fall back to the certificate name.
    /// </summary>
    public enum TShowSignMode
    {
        ssumFromDefinition,
        ssumFromCertificate,
        ssumCompareName
    }
}
