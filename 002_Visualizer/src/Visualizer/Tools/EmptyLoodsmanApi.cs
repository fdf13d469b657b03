using Visualizer.Tools;

namespace Visualizer.Tools
{
    public class EmptyLoodsmanApi : ILoodsmanApi
    {
        #region Implementation of ILoodsmanApi

        /// <summary>
        /// Метод для получения описания последней ошибки
        /// </summary>
        /// <returns>описание ошибки</returns>
        public string GetLastError()
        {
            return "ILoodsmanApi interface is not implemented.";
        }

        public bool OnDocumentChanged()
        {
            // Returns true so that change and signing notifications do not count as failures when
            // there is no host.
            return true;
        }

        public bool OnDocumentSigned(bool isContentChanged)
        {
            return true;
        }

        public bool GetUsersForSignatureDefinitions(out IUserCollectionHolderExternal userCollectionHolder)
        {
            userCollectionHolder = null;
            // Returns false with a null holder, so callers must check the flag before touching the
            // holder.
            return false;
        }

        /// <summary>
        /// Метод для заполнения дескриптора окна
        /// </summary>
        /// <param name="windowHandler">дескриптор окна</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        public bool GetWindowHandle(out int windowHandler)
        {
            windowHandler = 0;

            return false;
        }

        public IFullScreenData GetFullScreenData()
        {
            return null;
        }

        public bool StartSaveFile(out bool WasChanged)
        {
            WasChanged = false;

            return false;
        }

        public bool FinishSaveFile()
        {
            return false;
        }

        public bool CancelSaveFile()
        {
            return false;
        }

        public bool GetViewerSettings(out TShowSignMode showSignUserMode)
        {
            // Falls back to showing signer names from the certificate, even though the call
            // reports failure.
            showSignUserMode = TShowSignMode.ssumFromCertificate;

            return false;
        }

        /// <summary>
        ///  Метод для получения дополнительных параметров для модов
        /// </summary>
        /// <param name="textblock">текст для штампа</param>
        /// <param name="barcode">текст Баркода</param>
        public bool GetTextBlockAndBarcode(out string textblock, out string barcode)
        {
            textblock = "";
            barcode = "";

            // Returns true with empty strings, so a caller gets blank stamp and barcode text
            // instead of an error.
            return true;
        }

        #endregion
    }
}
