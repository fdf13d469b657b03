// Stand-in for the XPS renderer and viewer library (assembly Welletec.Pilot.XpsRender), namespace
// Welletec.Pilot.XpsRender.Viewer: the preview and render models, the viewer controls and the
// toolbar, with the members that the project calls. Plain: values are kept, nothing is drawn.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using Welletec.Pilot.VisualElements.Controls;
using Welletec.Pilot.VisualElements.Tools;
using Welletec.Pilot.XpsRender.Adorners;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.GraphicLayer;
using Welletec.Pilot.XpsRender.Printer;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Tools;

namespace Welletec.Pilot.XpsRender.Viewer
{
    public class XpsPreview : UserControl
    {
        public void SaveSize()
        {
        }
    }

    public class XpsRenderView : UserControl
    {
        public IPreviewModel ViewModel { get; set; }
    }

    public enum RenderMode
    {
        Normal
    }

    /// <summary>
    /// The application that hosts a render model.
    /// </summary>
    public interface IRenderHostApp
    {
        Dispatcher GetDispatcher();
    }

    public interface IToolbarBehaviour
    {
        void InitToolbar();
    }

    public interface IToolbar
    {
        void InitToolbar(IToolbarBehaviour behaviour);
    }

    public class Toolbar : IToolbar
    {
        /// <summary>
        /// Lets the behaviour create its commands, as the toolbar is built.
        /// </summary>
        public void InitToolbar(IToolbarBehaviour behaviour)
        {
            behaviour.InitToolbar();
        }
    }

    public class ToolbarManager
    {
        public void AddToolbarButton(ToolbarItem item, bool isRightGroup)
        {
        }

        public void AddToolbarButtonPrelast(ToolbarItem item)
        {
        }
    }

    public class ZoomChangedDirectionWatcherEventArgs : EventArgs
    {
    }

    public interface IDocumentViewer
    {
        ScrollViewer DocumentScrollViewer { get; }

        int PageCount { get; }

        ReadOnlyCollection<DocumentPageView> PageViews { get; }

        int ViewPageNumber { get; }

        void UpdateTiles();

        ScrollBar GetVerticalScrollBar();

        ScrollBar GetHorizontalScrollBar();

        double GetDocumentHeight();

        double GetDocumentWidth();
    }

    public class DocumentViewerEx : DocumentViewer
    {
    }

    public interface IPreviewModel
    {
        string FilePath { get; set; }

        bool IsReadOnly { get; set; }

        int SelectedTabIndex { get; set; }

        ISignatureViewModel SignatureViewModel { get; set; }

        IAnnotationViewModel AnnotationViewModel { get; set; }

        void SetRotationSaver(IRotationSaver rotationSaver);

        void SetFactories(ISignatureFactory signatureFactory, IAnnotationFactory annotationFactory, IBarcodeLabelsFactory barcodeLabelsFactory, IGraphicLayerFactory graphicLayerFactory, string fileName);

        void AddUpdateMask(EUpdateFlag flag);

        void Show(Stream stream);

        void Clear(bool isClose);
    }

    public interface IXpsRenderViewModel
    {
        event EventHandler OnDocumentLoaded;

        event EventHandler OnPageViewLoaded;

        event EventHandler<ZoomChangedDirectionWatcherEventArgs> OnZoomChangedDirectionWatcher;

        IDocumentViewer DocumentViewer { get; }

        ScrollViewer ScrollViewer { get; }

        double Zoom { get; set; }

        bool IsRotationAllowed { get; set; }

        AdornerLayer GetAdornerLayer(AdornerLayerType type);

        void IncreaseZoom();

        void DecreaseZoom();

        void ShowBlockingProgress(string text);

        void HideBlockingProgress();

        void ResetNavigation();

        void ShowInfo(object info);

        void HideInfo();

        MemoryStream GetXpsStreamCopy();
    }

    /// <summary>
    /// The render model of one document.
    /// </summary>
    public class XpsRenderViewModel : PreviewModelBase, IXpsRenderViewModel
    {
        public XpsRenderViewModel(IPrintDialogFactory printDialogFactory, IAnnotationProxy annotationProxy, IRenderHostApp hostApp, IToolbar toolbar, RenderMode renderMode)
        {
            ToolbarManager = new ToolbarManager();
            IsRotationAllowed = true;
            Zoom = 1;
        }

        public event EventHandler OnDocumentLoaded;

        public event EventHandler OnPageViewLoaded;

        public event EventHandler<ZoomChangedDirectionWatcherEventArgs> OnZoomChangedDirectionWatcher;

        public ToolbarManager ToolbarManager { get; private set; }

        /// <summary>
        /// The shown document; null while none is shown.
        /// </summary>
        public FixedDocumentSequence Document { get; private set; }

        public IDocumentViewer DocumentViewer { get; private set; }

        public ScrollViewer ScrollViewer { get; private set; }

        public double Zoom { get; set; }

        public bool IsRotationAllowed { get; set; }

        public AdornerLayer GetAdornerLayer(AdornerLayerType type)
        {
            return null;
        }

        public void IncreaseZoom()
        {
        }

        public void DecreaseZoom()
        {
        }

        public void ShowBlockingProgress(string text)
        {
        }

        public void HideBlockingProgress()
        {
        }

        public void ResetNavigation()
        {
        }

        public void ShowInfo(object info)
        {
        }

        public void HideInfo()
        {
        }

        public MemoryStream GetXpsStreamCopy()
        {
            return new MemoryStream();
        }
    }

    /// <summary>
    /// The preview of one document: its render model, its annotation and signature view models
    /// and its side tabs.
    /// </summary>
    public class XpsPreviewModel : PreviewModelBase
    {
        public XpsPreviewModel(AnnotationHandler annotationHandler, SignatureHandler signatureHandler, IPrintDialogFactory printDialogFactory, IAnnotationProxy annotationProxy, IRenderHostApp hostApp, IToolbar toolbar)
        {
            XpsRenderViewModel = new XpsRenderViewModel(printDialogFactory, annotationProxy, hostApp, toolbar, RenderMode.Normal);
            AnnotationViewModel = new AnnotationViewModel(annotationHandler, new Common.EmptyLoadingChanger(), XpsRenderType.RenderType);
            SignatureViewModel = new SignatureViewModel(signatureHandler, new Common.EmptyLoadingChanger(), XpsRenderType.RenderType);
        }

        public XpsRenderViewModel XpsRenderViewModel { get; private set; }

        protected void AddTab(TabItem tab)
        {
        }

        public virtual void LoadSettings()
        {
        }

        public virtual void SaveSettings()
        {
        }
    }

    /// <summary>
    /// What the render and preview models share as preview models: the values they keep, and
    /// loading and showing, which draw nothing here.
    /// </summary>
    public abstract class PreviewModelBase : PropertyChangedBase, IPreviewModel
    {
        public string FilePath { get; set; }

        public bool IsReadOnly { get; set; }

        public virtual int SelectedTabIndex { get; set; }

        public ISignatureViewModel SignatureViewModel { get; set; }

        public IAnnotationViewModel AnnotationViewModel { get; set; }

        public void SetRotationSaver(IRotationSaver rotationSaver)
        {
        }

        public void SetFactories(ISignatureFactory signatureFactory, IAnnotationFactory annotationFactory, IBarcodeLabelsFactory barcodeLabelsFactory, IGraphicLayerFactory graphicLayerFactory, string fileName)
        {
        }

        public void AddUpdateMask(EUpdateFlag flag)
        {
        }

        /// <summary>
        /// Draws nothing; the signature view model reads the document's signatures.
        /// </summary>
        public void Show(Stream stream)
        {
            var signatureViewModel = SignatureViewModel as SignatureViewModel;
            if (signatureViewModel != null)
            {
                signatureViewModel.Load(stream);
            }
        }

        public virtual void Clear(bool isClose = false)
        {
        }
    }
}
