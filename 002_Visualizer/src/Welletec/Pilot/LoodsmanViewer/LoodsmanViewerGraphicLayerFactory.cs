using System.IO;
using Welletec.Pilot.XpsRender.GraphicLayer;
using Welletec.Pilot.XpsRender.Tools;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    /// <summary>
    /// The renderer's graphic-layer factory for one file. Copies the incoming stream into its own
    /// MemoryStream in the constructor, so the caller's stream may be closed afterwards.
    /// </summary>
    internal class LoodsmanViewerGraphicLayerFactory : IGraphicLayerFactory
    {
        private readonly string _fileName;
        private readonly ILoodsman _loodsman;
        private readonly bool _readOnly;

        #region Settings

        readonly MemoryStream _fileStream = new MemoryStream();

        #endregion

        public LoodsmanViewerGraphicLayerFactory(string fileName, Stream fileStream, ILoodsman loodsman, bool readOnly)
        {
            IoUtils.CopyStream(fileStream, _fileStream);

            _fileName = fileName;
            _loodsman = loodsman;
            _readOnly = readOnly;
        }
    }
}
