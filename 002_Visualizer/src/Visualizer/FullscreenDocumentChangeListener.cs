/*
 * Routes the base listener's save notifications to a full screen data adapter instead of the
 * Loodsman interface, and tags each one with the master model's current document index. Each hook
 * reads CurrentDocIndex when it runs. Start, finish and cancel therefore reach the adapter for
 * whichever document is shown at that moment.
 */
using Welletec.Pilot.LoodsmanViewer.ViewerModel;

namespace Visualizer
{
    public class FullscreenDocumentChangeListener : LoodsmanDocumentChangeListener
    {
        private readonly ExternalViewerComparableMasterModel _masterModel;
        private readonly Tools.IFullScreenDataAdapter _fullScreenDataAdapter;

        public FullscreenDocumentChangeListener(Tools.ILoodsman loodsman,
            Tools.IFullScreenDataAdapter fullScreenDataAdapter,
            object locker, string fileName, ISignatureLoader loader, ExternalViewerComparableMasterModel masterModel)
            : base(loodsman, locker, fileName, loader)
        {
            _masterModel = masterModel;
            _fullScreenDataAdapter = fullScreenDataAdapter;
        }

        protected override void StartSaveFile()
        {
            var index = _masterModel.CurrentDocIndex;
            _fullScreenDataAdapter.StartSaveFile(index);
        }

        /// <summary>
        /// Marks the document signed before finishing the save. The current file is reloaded only
        /// when its content changed, so a signature-only save leaves the open file as it is.
        /// </summary>
        protected override void FinishSignaturesSaving(bool isContentChanged)
        {
            var index = _masterModel.CurrentDocIndex;
            _fullScreenDataAdapter.OnDocumentSigned(index);
            _fullScreenDataAdapter.FinishSaveFile(index);
            if (isContentChanged)
            {
                _masterModel.ReloadCurrentFile();
            }
        }

        protected override void FinishDefinitionsSaving()
        {
            var index = _masterModel.CurrentDocIndex;
            _fullScreenDataAdapter.FinishSaveFile(index);
        }

        protected override void CancelSaveFile()
        {
            var index = _masterModel.CurrentDocIndex;
            _fullScreenDataAdapter.CancelSaveFile(index);
        }
    }
}
