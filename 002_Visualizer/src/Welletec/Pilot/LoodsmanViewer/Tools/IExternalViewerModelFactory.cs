/*
 * Creates external viewer models, either from a model worker, adapter holder and preview type, or
 * empty.
 */
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Tools
{
    public interface IExternalViewerModelFactory
    {
        IExternalViewerModel GetDocumentView(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type);

        IExternalViewerModel GetEmptyDocumentView();
    }
}
