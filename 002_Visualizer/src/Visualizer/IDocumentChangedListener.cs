using System.Collections.Generic;
using System.IO;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender.Signatures;

namespace Visualizer
{
    /// <summary>
    /// Если меняется документ, мы посылаем все об этом ядру
    /// </summary>
    public interface IDocumentChangedListener
    {
        /// <summary>
        /// ContentChanged is true when the stream holds updated document content, and false when
        /// only the signature list changed.
        /// </summary>
        void OnSignaturesChanged(List<DigitalSignature> digitalSignatures, Stream stream, bool contentChanged);

        /// <summary>
        /// Sends the whole new list of signature requests to the core.
        /// </summary>
        void OnDefinitionChanged(List<XpsSignatureDefinition> signatureDefinitions);
    }
}
