/*
 * Wraps another IAnnotationModifier and brackets its SaveToDb and DeleteFromDb with ILoodsman
 * calls. Each call is preceded by StartSaveFile and followed by FinishSaveFile, or by
 * CancelSaveFile and a rethrow if an exception occurs, all under a lock object shared with the
 * caller. SaveToDb first moves onto the dispatcher thread with a blocking Invoke, while
 * DeleteFromDb runs on the caller's thread. The message methods throw NotImplementedException, and
 * the remaining two methods are empty and are not forwarded to the wrapped modifier.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Threading;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Annotations.Chat;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    public class LoodsmanAnnotationModifier : IAnnotationModifier
    {
        private readonly object _lockObject;
        private readonly ILoodsman _loodsman;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// The wrapped modifier that does the actual file work. The factory in this document passes
        /// an EmbeddedAnnotationModifier for the document path.
        /// </summary>
        private readonly IAnnotationModifier _saver;

        #region .ctor

        public LoodsmanAnnotationModifier(IAnnotationModifier embeddedModifier, object lockObject, ILoodsman loodsman, Dispatcher dispatcher)
        {
            _lockObject = lockObject;
            _loodsman = loodsman;
            _dispatcher = dispatcher;
            _saver = embeddedModifier;
        }

        #endregion

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
            _dispatcher.Invoke(new Action(() => SaveToDbInternal(annotations)));
        }

        public void SaveMessage(DAnnotationMessage annotationMessage)
        {
            throw new NotImplementedException();
        }

        public void DeleteMessage(Guid messageGuid)
        {
            throw new NotImplementedException();
        }

        private void SaveToDbInternal(IEnumerable<Annotation> annotations)
        {
            lock (_lockObject)
            {
                _loodsman.StartSaveFile();
                try
                {
                    // FinishSaveFile runs only if the wrapped call returns normally. "throw;"
                    // rethrows the original exception with its stack trace intact.
                    _saver.SaveToDb(annotations);
                }
                catch (Exception)
                {
                    _loodsman.CancelSaveFile();
                    throw;
                }
                _loodsman.FinishSaveFile();
            }
        }

        public void DeleteFromDb(Annotation annotation)
        {
            lock (_lockObject)
            {
                _loodsman.StartSaveFile();
                try
                {
                    _saver.DeleteFromDb(annotation);
                }
                catch (Exception)
                {
                    _loodsman.CancelSaveFile();
                    throw;
                }
                _loodsman.FinishSaveFile();
            }
        }

        public void DeleteAllMessagesFromAnnotation(Annotation annotation)
        {
        }

        public void CopyAnnotations(IEnumerable<Annotation> annotations)
        {
        }
    }
}
