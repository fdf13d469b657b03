/*
 * Host callback contract returning plain values: change and signing notices, signer list, window
 * handle, save steps, last error and display settings.
 */
namespace Visualizer.Tools
{
    public interface ILoodsman
    {
        void OnDocumentChanged();

        void OnDocumentSigned(bool isContentChanged);

        IUserCollectionHolder GetUsersForSignatureDefinitions();

        int GetWindowHandle();

        void StartSaveFile();

        void FinishSaveFile();

        void CancelSaveFile();

        string GetLastError();

        TShowSignMode GetViewerSettings();
    }
}
