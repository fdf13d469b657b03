using System.Runtime.InteropServices;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс конструктора для построения XPS файла
    /// </summary>
    [Guid("95176B24-61A2-4904-B8FB-711A88CBE3AB")]
    public interface IXpsConstructor : IHYCrossPlatformInterface
    {
        /// <summary>
        /// Метод для создания Xps файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        void Create(string fileName);

        /// <summary>
        /// Метод для добавления страниц (pgs) в Xps файл
        /// </summary>
        /// <param name="image">имя картинки для pgs файла</param>
        void AddPage(string image);
        
        /// <summary>
        /// Метод для закрытия и сохранения имеющегося Xps файла
        /// </summary>
        void Close();
    }
}
