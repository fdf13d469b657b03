using System.Runtime.InteropServices;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для внешнего PGSView, основного вьювера для работы с pgs
    /// </summary>
    [Guid("94124407-ABD5-490C-A278-5615BD122E04")]
    public interface IExternalViewerApi : IHYCrossPlatformInterface
    {
        /// <summary>
        /// Bool-returning members report failure through false, with the details in GetLastError.
        /// </summary>
        string GetLastError();

        /// <summary>
        /// Метод для инициализации объекта
        /// </summary>
        bool Initialize(ILoodsmanApi handler, IUserExternal user);

        /// <summary>
        /// Метод для загрузки в контрол файла
        /// </summary>
        bool LoadFile(string fileName, bool readOnly);

        /// <summary>
        /// Метод для очистки контрола
        /// </summary>
        bool Clear();

        /// <summary>
        /// Метод для получения количества подписей в файле
        /// </summary>
        bool GetSignatureCount(out int res);

        /// <summary>
        /// Index ranges from 0 to the count from GetSignatureCount minus 1.
        /// </summary>
        bool GetSignature(int index, out ISignature res);
    }
}
