/*
 * Chooses the viewer model for a preview type: normal preview gets its own toolbar and no adapter
 * holder, the full-screen primary pane gets a toolbar and the holder, the secondary pane gets only
 * the holder, and any other type gets an empty model.
 */
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.XpsRender.Viewer;
using Visualizer;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    public class ExternalViewerModelFactory: IExternalViewerModelFactory
    {
        #region Implementation of IExternalViewerModelFactory

        /// <summary>
        /// Each call creates a new model and nothing is cached; the comparable models hand
        /// themselves to the worker in their constructors.
        /// </summary>
        public IExternalViewerModel GetDocumentView(IModelWorker modelWorker, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type)
        {
            switch (type)
            {
                case LoodsmanPreviewType.NormalPreview:
                    return new ExternalViewerNormalModel(modelWorker,
                        new Toolbar());
                case LoodsmanPreviewType.FullscreenMasterPreview:
                    return new ExternalViewerComparableMasterModel(modelWorker,
                        fullScreenDataAdapterHolder, new Toolbar());
                case LoodsmanPreviewType.FullscreenSlavePreview:
                    return new ExternalViewerComparableSlaveModel(modelWorker, fullScreenDataAdapterHolder);
                default:
                    return new ExternalViewerEmptyModel();
            }
        }

        /// <summary>
        /// Always a new empty model, with no worker or adapter.
        /// </summary>
        public IExternalViewerModel GetEmptyDocumentView()
        {
            return new ExternalViewerEmptyModel();
        }

        #endregion
    }
}
