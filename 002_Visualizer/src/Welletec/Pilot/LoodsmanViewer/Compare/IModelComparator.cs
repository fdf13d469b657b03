/*
 * A model that exposes a comparable render, creates one, and reacts to leaving compare mode.
 */
using Welletec.Pilot.DocumentComparer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    public interface IModelComparator
    {
        IComparableRenderAdapter ComparableRender { get; }
        IComparableRenderAdapter CreateComparableRender();
        void OnExitCompareMode();
    }
}
