using System;

namespace Visualizer.Tools
{
    /// <summary>
    /// Typed view of the host's ILoodsmanApi: each bool-and-out call returns its value, and a false
    /// result becomes a LoodsmanException with the host's error text (ApiCheck).
    /// </summary>
    public class LoodsmanAdapter : ILoodsman
    {
        private readonly ILoodsmanApi _loodsmanApi;

        public LoodsmanAdapter(ILoodsmanApi loodsmanApi)
        {
            _loodsmanApi = loodsmanApi;
        }

        public static void ApiCheck(bool result, ILoodsmanApi source)
        {
            ApiCheck(result, source.GetLastError);
        }

        public static void ApiCheck(bool result, IFullScreenData source)
        {
            ApiCheck(result, source.GetLastError);
        }

        public static void ApiCheck(bool result, IUserExternal source)
        {
            ApiCheck(result, source.GetLastError);
        }

        public static void ApiCheck(bool result, IUserCollectionHolderExternal source)
        {
            ApiCheck(result, source.GetLastError);
        }

        /// <summary>
        /// The error text is asked for only when the call failed.
        /// </summary>
        private static void ApiCheck(bool result, Func<string> getLastError)
        {
            if (!result)
            {
                throw new LoodsmanException(getLastError());
            }
        }

        public void OnDocumentChanged()
        {
            ApiCheck(_loodsmanApi.OnDocumentChanged(), _loodsmanApi);
        }

        public void OnDocumentSigned(bool isContentChanged)
        {
            ApiCheck(_loodsmanApi.OnDocumentSigned(isContentChanged), _loodsmanApi);
        }

        public IUserCollectionHolder GetUsersForSignatureDefinitions()
        {
            IUserCollectionHolderExternal userCollectionHolder;
            ApiCheck(_loodsmanApi.GetUsersForSignatureDefinitions(out userCollectionHolder), _loodsmanApi);

            return new UserCollectionHolder(userCollectionHolder, _loodsmanApi);
        }

        public int GetWindowHandle()
        {
            int windowHandle;
            ApiCheck(_loodsmanApi.GetWindowHandle(out windowHandle), _loodsmanApi);

            return windowHandle;
        }

        public void StartSaveFile()
        {
            bool wasChanged;
            ApiCheck(_loodsmanApi.StartSaveFile(out wasChanged), _loodsmanApi);
        }

        public void FinishSaveFile()
        {
            ApiCheck(_loodsmanApi.FinishSaveFile(), _loodsmanApi);
        }

        public void CancelSaveFile()
        {
            ApiCheck(_loodsmanApi.CancelSaveFile(), _loodsmanApi);
        }

        public string GetLastError()
        {
            return _loodsmanApi.GetLastError();
        }

        public TShowSignMode GetViewerSettings()
        {
            TShowSignMode showSignUserMode;
            // The mode is used even when the call reports failure, since the host still fills in
            // its fallback (see EmptyLoodsmanApi).
            _loodsmanApi.GetViewerSettings(out showSignUserMode);

            return showSignUserMode;
        }
    }
}
