using System.Runtime.InteropServices;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для доступа к коллекции annotation
    /// </summary>
    [Guid("D92D916B-D455-44C9-888C-6A0D60CE470B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAnnotation
    {
        /// <summary>
        /// Login of the annotation's author.
        /// </summary>
        string Login { get; }

        string Text { get; }

        /// <summary>
        /// When the annotation was made.
        /// </summary>
        System.DateTime Date { get; }
    }
}
