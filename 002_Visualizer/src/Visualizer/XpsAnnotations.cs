/*
 * A plugin that reads the annotations stored in a file and serves them by index as AnnotationInfo
 * wrappers. Open must run before the other methods, because the list is created only in
 * LoadAnnotationList. Each Open builds a new list, and Close empties the current one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Annotations;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using System.IO;
using Welletec.Pilot.XpsRender.Annotations;

namespace Visualizer
{
    [Plugin]
    public class XpsAnnotations : NonVisualPlugin, IXpsAnnotations, IHYCrossPlatformInterface
    {
        private List<AnnotationInfo> _annotationsList;

        public void Open(string fileName)
        {
            // FileShare.ReadWrite lets the file open even while other handles are reading or
            // writing it.
            using (var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var store = new AnnotationsStore(fileStream, FileAccess.Read))
            {
                LoadAnnotationList(store.GetAnnotations());
            }
        }

        public void Close()
        {
            _annotationsList.Clear();
        }
        
        public int GetAnnotationsCount()
        {
            return _annotationsList.Count();
        }

        /// <summary>
        /// An index outside 0 to count-1 throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public IAnnotation GetAnnotation(int index)
        {
            return _annotationsList[index];
        }

        /// <summary>
        /// Replaces the list each time it runs, so annotations from a previous Open are dropped
        /// rather than merged.
        /// </summary>
        private void LoadAnnotationList(IEnumerable<Annotation> annotations)
        {
            _annotationsList = new List<AnnotationInfo>();

            foreach (var annotation in annotations)
            {
                _annotationsList.Add(new AnnotationInfo(annotation));
            }
        }
    }
}
