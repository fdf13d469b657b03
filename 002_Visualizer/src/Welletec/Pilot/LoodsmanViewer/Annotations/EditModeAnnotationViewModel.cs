/*
 * An annotation view model for edit mode that reports no annotation display. Load does nothing,
 * and HasAnnotations and AnnotationsVisible are always false. IsAnnotationServiceStarted reports
 * true even though nothing is started here. The base class receives a new AnnotationHandler, an
 * EmptyLoadingChanger and XpsRenderType.RenderType.
 */
using System.Windows;
using System.Windows.Controls;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    class EditModeAnnotationViewModel : AnnotationViewModel
    {
        #region Init

        public EditModeAnnotationViewModel() : base(new AnnotationHandler(), new EmptyLoadingChanger(), XpsRenderType.RenderType)
        {
        }

        #endregion

        public override void Load(IDocumentViewer documentViewer, IAnnotationProxy annotationProxy)
        {
        }

        public override bool HasAnnotations
        {
            get { return false; }
        }

        public override bool AnnotationsVisible
        {
            get { return false; }
        }

        public override bool IsAnnotationServiceStarted
        {
            get { return true; }
        }
    }
}
