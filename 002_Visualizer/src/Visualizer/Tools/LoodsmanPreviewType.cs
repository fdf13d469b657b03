/*
 * Enumerates preview modes; EmptyPreview, being zero, is the default value.
 */
namespace Visualizer.Tools
{
    public enum LoodsmanPreviewType
    {
        EmptyPreview,
        NormalPreview,
        FullscreenMasterPreview,
        FullscreenSlavePreview,
    }
}
