using System.IO;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для подписей, при первом же запросе разберемся.
    /// </summary>
    public interface ISignatureLoader
    {
        /// <summary>
        /// Loads signatures from the document stream.
        /// </summary>
        void Load(Stream stream);
    }
}
