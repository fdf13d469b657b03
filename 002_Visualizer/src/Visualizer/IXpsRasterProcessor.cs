using System.Runtime.InteropServices;

namespace Visualizer
{
    /// <summary>
    /// A false result means failure, and the reason comes from GetLastError.
    /// </summary>
    [Guid("8B402E15-EF3D-4352-B2ED-6ACB5F283FDE")]
    public interface IXpsRasterProcessor
    {
        /// <summary>
        /// Метод для получения описания последней ошибки
        /// </summary>
        /// <returns>описание ошибки</returns>
        string GetLastError();

        /// <summary>
        /// Метод для преобразования Xps в растровое изображение
        /// </summary>
        /// <param name="xpsFileName">имя Xps-файла</param>
        /// <param name="imageFileName">имя растрового изображения</param>
        /// <param name="resolution">разрешение (dpi). если 0 - берется из Xps-файла, для метафайла передается ОБЯЗАТЕЛЬНО</param>
        /// <param name="isOriginalPreserved">признак того, что изображение растеризуется целиком или обрезается, как в Xps-файле</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool Resterize(string xpsFileName, string imageFileName, double resolution, bool isOriginalPreserved);

        /// <summary>
        /// Метод для создания превьюшки из Xps-файла
        /// </summary>
        /// <param name="xpsFileName">имя Xps-файла</param>
        /// <param name="thumbnailFileName">имя растрового изображения</param>
        /// <param name="width">ширина превьюшки (пикселы)</param>
        /// <param name="height">высота превьюшки (пикселы)</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool ExtractThumbnail(string xpsFileName, string thumbnailFileName, int width, int height);

        /// <summary>
        /// Метод для получения формата первой страницы Xps-файла
        /// </summary>
        /// <param name="filename">имя файла</param>
        /// <param name="format">формат страницы</param>
        /// <returns>true - успешное выполнение операции, false - ошибка</returns>
        bool GetFirstPageFormat(string filename, out string format);
    }
}
