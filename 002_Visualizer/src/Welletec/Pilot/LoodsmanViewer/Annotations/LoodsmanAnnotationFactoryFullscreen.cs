using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Threading;
using Welletec.Pilot.Common;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.XpsRender;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.Annotations.Chat;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    /// <summary>
    /// Differs from the base factory only in GetModifier. The manager and the builders are
    /// inherited unchanged.
    /// </summary>
    internal class LoodsmanAnnotationFactoryFullscreen : LoodsmanAnnotationFactory
    {
        private readonly ExternalViewerComparableMasterModel _masterModel;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;

        public LoodsmanAnnotationFactoryFullscreen(IUser user, string filePath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher, IFullScreenDataAdapter fullScreenDataAdapter, ExternalViewerComparableMasterModel masterModel = null) 
            : base(user, filePath, lockObject, loodsman, dispatcher)
        {
            _masterModel = masterModel;
            _fullScreenDataAdapter = fullScreenDataAdapter;
        }

        /// <summary>
        /// Passes the stored path, lock, adapter, dispatcher and master model to the fullscreen
        /// modifier. ILoodsman is not involved on this path.
        /// </summary>
        public override IAnnotationModifier GetModifier()
        {
            return new LoodsmanAnnotationModifierFullscreen(_filePath, _lockObject, _fullScreenDataAdapter, _dispatcher, _masterModel);
        }
    }

    /// <summary>
    /// Writes annotations directly into the package file at _filePath and reports each save to
    /// IFullScreenDataAdapter under the master model's current document index. SaveToDb runs on the
    /// dispatcher thread. Both it and DeleteFromDb take the shared lock, call StartSaveFile, do the
    /// package work, and then call FinishSaveFile, or CancelSaveFile followed by a rethrow if an
    /// exception occurs. The message methods throw NotImplementedException, and the copy and
    /// delete-messages methods have empty bodies.
    /// </summary>
    internal class LoodsmanAnnotationModifierFullscreen : IAnnotationModifier
    {
        private readonly string _filePath;
        private readonly object _lockObject;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;
        private readonly Dispatcher _dispatcher;
        private readonly ExternalViewerComparableMasterModel _masterModel;

        #region .ctor

        /// <summary>
        /// A null or empty path throws ArgumentException with a localised message. The other
        /// arguments are stored without checks.
        /// </summary>
        public LoodsmanAnnotationModifierFullscreen(string filePath, object lockObject, IFullScreenDataAdapter fullScreenDataAdapter, Dispatcher dispatcher, ExternalViewerComparableMasterModel masterModel)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException(LocalizationResources.PathIsNullOrEmpty);
            _filePath = filePath;
            _lockObject = lockObject;
            _fullScreenDataAdapter = fullScreenDataAdapter;
            _dispatcher = dispatcher;
            _masterModel = masterModel;
        }

        #endregion

        public void SaveToDb(IEnumerable<Annotation> annotations)
        {
            // Dispatcher.Invoke blocks until the save finishes on the dispatcher thread, and an
            // exception from the save reaches this caller.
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

        /// <summary>
        /// The index is read once so Start and Finish, or Cancel on a failure, refer to the same
        /// document even if the current index changes mid-save. masterModel defaults to null in
        /// the factory and is dereferenced here.
        /// </summary>
        private void SaveToDbInternal(IEnumerable<Annotation> annotations)
        {
            lock (_lockObject)
            {
                int index = _masterModel.CurrentDocIndex;
                _fullScreenDataAdapter.StartSaveFile(index);
                try
                {
                    // FileMode.Open requires the file to exist. The store is disposed before the
                    // package, and disposing the package writes its changes back to the file.
                    using (Package package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
                    using (AnnotationsStore store = new AnnotationsStore(package))
                        foreach (Annotation annotation in annotations)
                        {
                            // An annotation the store already holds is deleted and added again,
                            // which replaces the stored copy; a new one is simply added. For
                            // example, saving A (new) and B (stored) adds A and replaces B. An
                            // empty collection still opens and closes the package and reports
                            // Start and Finish.
                            if (store.GetAnnotation(annotation) == null)
                            {
                                store.AddAnnotation(annotation);
                            }
                            else
                            {
                                store.DeleteAnnotation(annotation);
                                store.AddAnnotation(annotation);
                            }
                        }
                }
                catch (Exception)
                {
                    // Every StartSaveFile is paired with exactly one CancelSaveFile or
                    // FinishSaveFile. This also covers failures that occur while opening the
                    // package.
                    _fullScreenDataAdapter.CancelSaveFile(index);
                    throw;
                }
                // Reached only after the package has been disposed, so the file is closed by the
                // time the adapter hears that the save finished.
                _fullScreenDataAdapter.FinishSaveFile(index);
            }
        }

        /// <summary>
        /// Unlike SaveToDb, this runs on the caller's thread without going through the dispatcher.
        /// It reads the index from _masterModel in the same way.
        /// </summary>
        public void DeleteFromDb(Annotation annotation)
        {
            lock (_lockObject)
            {
                int index = _masterModel.CurrentDocIndex;
                _fullScreenDataAdapter.StartSaveFile(index);
                try
                {
                    using (Package package = Package.Open(_filePath, FileMode.Open, FileAccess.ReadWrite))
                    using (AnnotationsStore store = new AnnotationsStore(package))
                        store.DeleteAnnotation(annotation);
                }
                catch (Exception)
                {
                    _fullScreenDataAdapter.CancelSaveFile(index);
                    throw;
                }
                _fullScreenDataAdapter.FinishSaveFile(index);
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
