/*
 * Contract for the model behind the external viewer. InitModel takes the user, the annotation and
 * signature handlers, the print dialog factory and the dispatcher; files are then opened, reloaded
 * or cleared, and annotations saved. The two factory getters build per-file annotation and
 * signature factories from the user, file path, a lock object, the ILoodsman handle and the
 * dispatcher.
 */
using System;
using System.Windows.Threading;

using Welletec.Pilot.Common;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;

using PrinterDialogFactory = Visualizer.Tools.PrinterDialogFactory;

namespace Visualizer
{
    public interface IExternalViewerModel
    {
        IPreviewModel Preview { get; }

        void Clear();

        void SaveAnnotations();

        void OpenFile(string filePath, bool readOnly);

        void InitModel(Tools.IUser user, AnnotationHandler annotationHandler, Welletec.Pilot.XpsRender.Signatures.SignatureHandler signatureHandler, PrinterDialogFactory printerDialogFactory, Dispatcher dispatcher);

        IAnnotationFactory GetAnnotationFactory(Tools.IUser user, string filepath, object lockObject, Tools.ILoodsman loodsman, Dispatcher dispatcher);

        ISignatureFactory GetSignatureFactory(Tools.IUser user, string filepath, object lockObject, Tools.ILoodsman loodsman, Dispatcher dispatcher);

        void ReloadCurrentFile();

        event EventHandler<EventArgs> SaveTabSizes;
    }
}
