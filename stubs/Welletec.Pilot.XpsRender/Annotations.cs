// Stand-in for the XPS renderer and viewer library (assembly Welletec.Pilot.XpsRender), namespaces
// Welletec.Pilot.XpsRender.Annotations and .Annotations.Chat: the annotation handler, view model,
// manager and store, with the members that the project calls. Plain, except the store, which keeps
// annotations in a part of the package so that what is saved can be read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Documents;
using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.Annotations.Chat;
using Welletec.Pilot.XpsRender.Tools;
using Welletec.Pilot.XpsRender.Viewer;

namespace Welletec.Pilot.XpsRender.Annotations
{
    public interface IAnnotationProxy
    {
    }

    public interface IAnnotationFactory
    {
    }

    public interface IAnnotationManager
    {
    }

    public interface IAnnotationBuilder
    {
    }

    public interface IOnAnnotationLoadListener
    {
    }

    public interface IAnnotationViewModel
    {
    }

    public interface IAnnotationModifier
    {
        void SaveToDb(IEnumerable<Annotation> annotations);

        void DeleteFromDb(Annotation annotation);
    }

    public class AnnotationHandler
    {
        public AnnotationHandler()
        {
        }

        public AnnotationHandler(IAnnotationFactory factory)
        {
        }

        public void SetFactory(IAnnotationFactory factory)
        {
        }

        /// <summary>
        /// Saves the annotations changed in the shown document; none are shown here.
        /// </summary>
        public void Save()
        {
        }
    }

    public class AnnotationViewModel : IAnnotationViewModel
    {
        public AnnotationViewModel(AnnotationHandler annotationHandler, EmptyLoadingChanger loadingChanger, XpsRenderType renderType)
        {
        }

        public virtual bool HasAnnotations
        {
            get { return false; }
        }

        public virtual bool AnnotationsVisible
        {
            get { return false; }
        }

        public virtual bool IsAnnotationServiceStarted
        {
            get { return false; }
        }

        public virtual void Load(IDocumentViewer documentViewer, IAnnotationProxy annotationProxy)
        {
        }

        public void SetIsReadOnly(bool isReadOnly)
        {
        }
    }

    public class AnnotationServiceHelper
    {
        public AnnotationServiceHelper(DocumentViewerEx documentViewer, AdornerLayer adornerLayer)
        {
        }
    }

    public class AnnotationAdornerHelper
    {
        public AnnotationAdornerHelper(DocumentViewerEx documentViewer, AdornerLayer adornerLayer, IAnnotationProxy annotationProxy, bool isReadonly)
        {
        }
    }

    public class AnnotationManager : IAnnotationManager
    {
        public AnnotationManager(IDocumentViewer documentViewer, IAnnotationProxy annotationProxy, AnnotationServiceHelper serviceHelper, AnnotationAdornerHelper adornerHelper, IAnnotationChatManager chatManager)
        {
        }
    }

    public class EmbeddedAnnotationBuilder : IAnnotationBuilder
    {
        public EmbeddedAnnotationBuilder(IOnAnnotationLoadListener listener)
        {
        }
    }

    /// <summary>
    /// Saves annotations into the package file itself.
    /// </summary>
    public class EmbeddedAnnotationModifier : IAnnotationModifier
    {
        private readonly string _filePath;

        public EmbeddedAnnotationModifier(string filePath)
        {
            _filePath = filePath;
        }

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
            using (var package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
            using (var store = new AnnotationsStore(package))
            {
                foreach (var annotation in annotations)
                {
                    store.DeleteAnnotation(annotation);
                    store.AddAnnotation(annotation);
                }
            }
        }

        public void DeleteFromDb(Annotation annotation)
        {
            using (var package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
            using (var store = new AnnotationsStore(package))
            {
                store.DeleteAnnotation(annotation);
            }
        }
    }

    /// <summary>
    /// The annotations of a package, kept in its part /Annotations.xml.
    /// </summary>
    public sealed class AnnotationsStore : IDisposable
    {
        private readonly Package _ownPackage;
        private readonly Stream _stream;
        private readonly XmlStreamStore _store;

        /// <summary>
        /// Reads the annotations of a package stream; a package without them has none.
        /// </summary>
        public AnnotationsStore(Stream packageStream, FileAccess access)
            : this(Package.Open(packageStream, FileMode.Open, access), true)
        {
        }

        /// <summary>
        /// Opens the annotations of a package for changes, creating their part when it is missing.
        /// </summary>
        public AnnotationsStore(Package package)
            : this(package, false)
        {
        }

        /// <summary>
        /// A store opened for reading owns its package and creates no part.
        /// </summary>
        private AnnotationsStore(Package package, bool forReading)
        {
            _ownPackage = forReading ? package : null;
            _stream = GetStream(package, false) ?? (forReading ? new MemoryStream() : GetStream(package, true));
            _store = new XmlStreamStore(_stream) { AutoFlush = true };
        }

        private static Stream GetStream(Package package, bool create)
        {
            return XpsTools.GetStreamInPackage(package, "http://schemas.microsoft.com/xps/2005/06/annotations", "/Annotations.xml",
                "application/vnd.ms-package.annotations+xml", create);
        }

        public IList<Annotation> GetAnnotations()
        {
            return _store.GetAnnotations();
        }

        public Annotation GetAnnotation(Annotation annotation)
        {
            return _store.GetAnnotation(annotation.Id);
        }

        public void AddAnnotation(Annotation annotation)
        {
            _store.AddAnnotation(annotation);
        }

        public void DeleteAnnotation(Annotation annotation)
        {
            _store.DeleteAnnotation(annotation.Id);
        }

        public void Dispose()
        {
            _stream.Dispose();
            if (_ownPackage != null)
            {
                _ownPackage.Close();
            }
        }
    }

    /// <summary>
    /// The author, text and date of an annotation: its first author, the text of its contents and
    /// the time it was last changed.
    /// </summary>
    public class AnnotationInfo
    {
        private readonly Annotation _annotation;

        public AnnotationInfo(Annotation annotation)
        {
            _annotation = annotation;
        }

        public string UserName
        {
            get { return _annotation.Authors.FirstOrDefault(); }
        }

        public string AnnotationText
        {
            get
            {
                return string.Concat(_annotation.Cargos.SelectMany(cargo => cargo.Contents).Select(content => content.InnerText));
            }
        }

        public DateTime AnnotationDate
        {
            get { return _annotation.LastModificationTime; }
        }
    }
}

namespace Welletec.Pilot.XpsRender.Annotations.Chat
{
    public interface IAnnotationChatManager
    {
    }

    public interface IAnnotationChatBuilder
    {
    }

    public interface IAnnotationStatusHelper
    {
    }

    public class AnnotationChatModel
    {
    }

    public class DAnnotationMessage
    {
    }

    public class ChatAnnotationMessageSendArgs : EventArgs
    {
    }

    public class DefaultAnnotationStatusHelper : IAnnotationStatusHelper
    {
    }

    public class BaseAnnotationChatBuilder : IAnnotationChatBuilder
    {
    }
}
