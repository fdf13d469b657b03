/*
 * Supplies a viewer model that does no work. It builds a plain XpsPreviewModel with fresh
 * annotation and signature handlers, no printer dialog factory and a base annotation proxy, and it
 * leaves the file, annotation, load and toolbar methods empty. The factory returns it for
 * unmatched preview types and for an empty view.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using Welletec.Pilot.Common;
using Welletec.Pilot.LoodsmanViewer.Annotations;
using Welletec.Pilot.LoodsmanViewer.Signatures;
using Welletec.Pilot.LoodsmanViewer.Tools;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;
using Visualizer;
using Visualizer.Signatures;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.ViewerModel
{
    class ExternalViewerEmptyModel : PropertyChangedBase, ISignatureLoader, IRenderHostApp, IExternalViewerModel, IToolbarBehaviour
    {
        #region Fields

        private readonly Dispatcher _dispatcher;

        private XpsPreviewModel _xpsPreviewModel;

        #endregion //Fields

        public XpsRenderType AppType { get { return XpsRenderType.Comparable; } }
        public ICommand ToggleNavigationCommand { get; private set; }
        public string ToggleHintText { get; private set; }


        public XpsPreviewModel XpsPreviewModel
        {
            get { return _xpsPreviewModel; }
            set
            {
                _xpsPreviewModel = value;
                NotifyOfPropertyChange(() => XpsPreviewModel);
            }
        }

        public IPreviewModel Preview { get { return XpsPreviewModel; } }


        #region Constructor

        public ExternalViewerEmptyModel()
        {
            // Built in the constructor because InitModel is empty, so Preview is available as soon
            // as the object exists; no printer dialog factory is given.
            XpsPreviewModel = new XpsPreviewModel(new AnnotationHandler(), new SignatureHandler(), null,
                new BaseAnnotationProxy(), this,
                new Toolbar());
        }

        #endregion //Constructor


        public Dispatcher GetDispatcher()
        {
            return _dispatcher;
        }

        public void InitModel(IUser user, AnnotationHandler annotationHandler, SignatureHandler signatureHandler,
            PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher)
        {
        }

        public IAnnotationFactory GetAnnotationFactory(IUser user, string filepath, object lockObject,
            ILoodsman loodsman, Dispatcher dispatcher)
        {
            // Uses the plain annotation factory rather than the full-screen one the comparable
            // models use.
            return new LoodsmanAnnotationFactory(user, filepath, lockObject, loodsman, dispatcher);
        }

        public ISignatureFactory GetSignatureFactory(IUser user, string filepath, object lockObject, ILoodsman loodsman,
            Dispatcher dispatcher)
        {
            // Same plain change listener as the secondary pane, with this model as host.
            var documentChangeListener = new LoodsmanDocumentChangeListener(loodsman, lockObject, filepath, this);
            return new LoodsmanSignatureFactory(user, loodsman, documentChangeListener, loodsman.GetViewerSettings());
        }

        public void ReloadCurrentFile()
        {
            
        }
        public event EventHandler<EventArgs> SaveTabSizes;
        #region ExternalRenderHost implementation

        public void SaveAnnotations()
        {
        }

        /// <summary>
        /// Accepts any path and opens nothing; the preview keeps the state it was built with.
        /// </summary>
        public void OpenFile(string filePath, bool readOnly)
        {
        }

        public void Reload()
        {
        }

        public void ReloadHistory(int index)
        {

        }

        public void RaiseToolbarButtonsCanExecute()
        {
        }

        public void ReloadHistory()
        {
        }

        public void InitToolbar()
        {
        }

        #endregion //ExternalRenderHost implementation

        public void Load(System.IO.Stream stream)
        {

        }

        /// <summary>
        /// Only notifies SaveTabSizes, since this model has no worker to clear.
        /// </summary>
        public void Clear()
        {
            if (SaveTabSizes != null)
                SaveTabSizes(this, EventArgs.Empty);
        }
    }
}
