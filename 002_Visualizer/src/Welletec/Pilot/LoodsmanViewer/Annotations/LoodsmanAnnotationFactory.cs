/*
 * Builds the annotation parts for one document. GetManager wires a LoodsmanAnnotationProxy, a
 * service helper and an adorner helper around the viewer's adorner layer into an AnnotationManager
 * with an inactive chat manager. GetModifier wraps an EmbeddedAnnotationModifier for the file in a
 * LoodsmanAnnotationModifier, which brackets each save with ILoodsman calls under the shared lock
 * object. The settings fields are protected so that the fullscreen subclass can build its own
 * modifier from them.
 */
using System.IO.Packaging;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Documents;
using System.Windows.Threading;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Annotations.Chat;
using Welletec.Pilot.XpsRender.Viewer;
using ExternalViewer.Annotations;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    internal class LoodsmanAnnotationFactory : IAnnotationFactory
    {
        private readonly IUser _user;

        #region Settings

        protected readonly string _filePath;
        protected readonly object _lockObject;
        protected readonly ILoodsman _loodsman;
        protected readonly Dispatcher _dispatcher;

        #endregion

        public LoodsmanAnnotationFactory(IUser user, string filePath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            _filePath = filePath;
            _user = user;
            _lockObject = lockObject;
            _loodsman = loodsman;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Every call creates a new proxy, helpers and manager; nothing is cached between calls.
        /// </summary>
        public IAnnotationManager GetManager(IDocumentViewer documentViewerEx, IAnnotationProxy annotationProxy, bool isReadonly)
        {
            var annotationFileProxy = new LoodsmanAnnotationProxy(_user, isReadonly);
            // The scroll viewer's content is cast directly to FrameworkElement, so content of any
            // other type throws InvalidCastException. Both helpers receive the viewer through "as
            // DocumentViewerEx", so they get null when the viewer is a different IDocumentViewer
            // implementation.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((FrameworkElement)documentViewerEx.DocumentScrollViewer.Content);
            var annotationServiceHelper = new AnnotationServiceHelper(documentViewerEx as DocumentViewerEx, adornerLayer);
            var annotationAdornerHelper = new AnnotationAdornerHelper(documentViewerEx as DocumentViewerEx, adornerLayer, annotationFileProxy, isReadonly);
            return new AnnotationManager(documentViewerEx, annotationFileProxy, annotationServiceHelper, annotationAdornerHelper,
                new AnnotationChatManager());
        }

        /// <summary>
        /// Virtual so that LoodsmanAnnotationFactoryFullscreen can replace the modifier. Every
        /// modifier built here shares _lockObject, so their saves and deletes on the file run one
        /// at a time.
        /// </summary>
        public virtual IAnnotationModifier GetModifier()
        {
            return new LoodsmanAnnotationModifier(new EmbeddedAnnotationModifier(_filePath), _lockObject, _loodsman, _dispatcher);
        }

        public IAnnotationBuilder GetBuilder(IOnAnnotationLoadListener listener)
        {
            return new EmbeddedAnnotationBuilder(listener);
        }

        public IAnnotationChatBuilder GetChatBuilder(IOnAnnotationLoadListener listener)
        {
            return new BaseAnnotationChatBuilder();
        }

        public void UpdateCurrentObject(IAnnotationBuilder annotationBuilder, IAnnotationChatBuilder annotationChatBuilder)
        {
        }
    }
}
