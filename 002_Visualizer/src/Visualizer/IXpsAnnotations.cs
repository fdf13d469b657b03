using System.Runtime.InteropServices;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для аннотаций, для блоковой обработки
    /// </summary>
    [Guid("34F01379-8674-4EFC-BA49-9E64D5FEB81A")]
    public interface IXpsAnnotations : IHYCrossPlatformInterface
    {
        /// <summary>
        /// Open must come before the counting and access methods, and Close releases the file.
        /// </summary>
        void Open(string fileName);

        void Close();

        /// <summary>
        /// Метод для получения количества аннотаций
        /// </summary>
        int GetAnnotationsCount();

        /// <summary>
        /// Метод для получения информации об аннотации
        /// </summary>
        IAnnotation GetAnnotation(int index);
    }
}
