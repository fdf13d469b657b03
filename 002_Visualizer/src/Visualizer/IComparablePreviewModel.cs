/*
 * Extends IPreviewModel with history reload by index, current version by file path and a showable
 * info message.
 */
using Welletec.Pilot.XpsRender.Viewer;

namespace Visualizer
{
    public interface IComparablePreviewModel : IPreviewModel
    {
        void ReloadHistory(int index);

        void SetCurrentVersion(string filePath);

        XpsRenderViewModel XpsRenderViewModel { get; }

        string GetPreviousVersion();

        void ShowInfo(string message);

        void HideInfo();
    }
}
