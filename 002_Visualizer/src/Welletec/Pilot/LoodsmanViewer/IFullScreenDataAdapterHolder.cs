/*
 * Supplies an IFullScreenDataAdapter on request.
 */
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer
{
    public interface IFullScreenDataAdapterHolder
    {
        IFullScreenDataAdapter GetFullScreenDataAdapter();
    }
}
