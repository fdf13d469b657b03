using System.Runtime.InteropServices;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    /// <summary>
    /// Интерфейс для добавления штампа и штрих-кода к документу
    /// </summary>
    [Guid("7B4847E3-9AFC-47C3-BBA5-251A1257B319")]
    public interface IXpsTextBlockAndBarcode : IHYCrossPlatformInterface
    {
        /// <summary>
        /// Метод для получения описания последней ошибки
        /// </summary>
        string GetLastError();

        /// <summary>
        /// Метод для добавления штампа и штрих-кода к документу
        /// </summary>
        /// <param name="filePath">имя файла с документом</param>
        /// <param name="textBlock">текст штампа</param>
        /// <param name="barCode">текст штрих-кода</param>
        bool AddTextBlockAndBarcode(string filePath, string textBlock, string barCode);

        /// <summary>
        /// Метод для объединения штампа и штрих-кода с xps документом
        /// </summary>
        /// <param name="sourceXpsFileName">имя файла с документом</param>
        /// <param name="destXpsFileName">имя файла назначения</param>
        bool MergeTextBlockAndBarcode(string sourceXpsFileName, string destXpsFileName);

        /// <summary>
        /// Replaces the existing stamp and barcode with new descriptions.
        /// </summary>
        bool UpdateTextBlockAndBarcode(string filePath, string textLabelsDescription, string barcodeTextDescription);
    }
}
