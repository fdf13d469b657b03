/*
 * Wraps a WPF Annotation in the XpsRender AnnotationInfo and exposes its user name, text and date
 * through IAnnotation as Login, Text and Date. Each getter reads the wrapped object on every call;
 * this class keeps no copies.
 */
using System;
using System.Windows.Annotations;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Annotations.Chat;

namespace Visualizer
{
    public sealed class AnnotationInfo : IAnnotation
    {
        private readonly Welletec.Pilot.XpsRender.Annotations.AnnotationInfo _annotationInfo;

        public AnnotationInfo(Annotation annotation)
        {
            _annotationInfo = new Welletec.Pilot.XpsRender.Annotations.AnnotationInfo(annotation);
        }
        public string Login
        {
            get { return _annotationInfo.UserName; }
        }

        public string Text
        {
            get { return _annotationInfo.AnnotationText; }
        }

        public DateTime Date
        {
            get { return _annotationInfo.AnnotationDate; }
        }
    }
}
