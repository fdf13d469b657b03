/*
 * Viewer control contract: Initialize takes the host API, user, full-screen holder and preview
 * type; files are then loaded or cleared, and signatures read by index.
 */
using Welletec.Pilot.LoodsmanViewer;
using Visualizer.Tools;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для ViewerControl
    /// </summary>
    public interface IViewerControl
    {
        void Initialize(ILoodsmanApi loodsmanApi, IUserExternal user, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type);

        void LoadFile(string fileName, bool readOnly);

        void Clear();

        int GetSignatureCount();

        ISignature GetSignature(int index);
    }
}
