using System.IO;
using System.Windows.Threading;
using Welletec.Pilot.XpsRender.Viewer;
using Visualizer.Tools;
using IFullScreenDataAdapter = Visualizer.Tools.IFullScreenDataAdapter;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс обработки сообщений для ViewerControl (остался от старого взаимодействия с viewer)
    /// после рарботки viewer'а с независимой архитектурой наличие данного интерфейса под сомнением
    /// </summary>
    public interface IModelWorker
    {
        /// <summary>
        /// Opens a file into the given preview model and external viewer.
        /// </summary>
        void LoadFile(string filePath, bool readOnly, IPreviewModel previewModel, IExternalViewerModel externalViewer);
        void Load(Stream stream);

        /// <summary>
        /// Reloads the current file in the given external viewer.
        /// </summary>
        void Reload(IExternalViewerModel externalViewer);
            
        void Clear(IExternalViewerModel externalViewer);

        void SaveAnnotation();

        Dispatcher GetDispatcher();

        /// <summary>
        /// Sets up the annotation and signature factories for the file. The readOnly flag controls
        /// annotation editing.
        /// </summary>
        void SetFactoriesForModels(IPreviewModel previewModel, string filePath, bool readOnly);

        ILoodsman LoodsmanHandler { get; }

        ILoodsmanApi LoodsmanApiHandler { get; }

        /// <summary>
        /// Set by MakeFullscreenDataAdapter.
        /// </summary>
        IFullScreenDataAdapter FullScreenDataAdapter { get; }

        void MakeFullscreenDataAdapter();

        IUserExternal UserExternal { get; }

        /// <summary>
        /// GetSignature takes an index below this count.
        /// </summary>
        int GetSignatureCount();

        ISignature GetSignature(int index);
    }
}
