using System.Runtime.InteropServices;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    /// <summary>
    /// Bool results mean success. On false, the error text comes from GetLastError.
    /// </summary>
    public interface IDocumentExternal
    {
        string GetLastError();

        bool GetDocumentsCount(out int count);

        /// <summary>
        /// Returns the index of the document selected first.
        /// </summary>
        bool GetDocunentSelectedIndex(out int startIndex);

        bool GetDocumentActualVersion(int index, out string fileName);

        bool GetDocumentInfo(int index, out string title, out bool readOnly);

        /// <summary>
        /// wasChanged reports whether the document changed since it was loaded.
        /// </summary>
        bool StartSaveDocument(int index, out bool wasChanged);

        /// <summary>
        /// Must follow StartSaveDocument for the same index, with CancelSaveDocument as the other
        /// way out.
        /// </summary>
        bool FinishSaveDocument(int index);

        bool CancelSaveDocument(int index);

        /// <summary>
        /// Unlike the other members, Refresh returns no success flag.
        /// </summary>
        void Refresh();
    }

    /// <summary>
    /// Интерфейс вьюверного объекта ПГС
    /// </summary>
    [Guid("258107AA-7D01-4F08-98D2-761F4DA4CE68")]
    public interface IExternalSimplifiedViewerApi : IHYCrossPlatformInterface
    {
        string GetLastError();

        /// <summary>
        /// Метод для загрузки в контрол файла
        /// </summary>
        bool LoadFile(string fileName);

        /// <summary>
        /// Метод для очистки контрола
        /// </summary>
        bool Clear();

        /// <summary>
        /// Метод для добавления штампа и штрихкода к документу
        /// </summary>
        /// <param name="fileName">имя файла</param>
        /// <param name="textBlock">текст штампа</param>
        /// <param name="barcode">текст штрихкода</param>
        bool AddTextBlockAndBarcode(string fileName, string textBlock, string barcode);
    }
}
