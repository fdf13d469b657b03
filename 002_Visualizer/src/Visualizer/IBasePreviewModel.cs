/*
 * Preview model contract: it exposes render, signature and annotation view models, loads a
 * document from a stream, clears it and takes a rotation saver.
 */
using System.IO;
using Welletec.Pilot.XpsRender.Annotations;
using Welletec.Pilot.XpsRender.External;
using Welletec.Pilot.XpsRender.Signatures;
using Welletec.Pilot.XpsRender.Viewer;

namespace Visualizer
{
    public interface IBasePreviewModel
    {
        ISignatureViewModel SignatureViewModel { get; }

        IAnnotationViewModel AnnotationViewModel { get; }

        XpsRenderViewModel XpsRenderViewModel { get; }

        void SetRotationSaver(IRotationSaver rotatorSaver);

        void Load(Stream stream);

        void Clear();
    }
}
