/*
 * Internal viewer contract: load a file, clear, and add barcode labels to a file.
 */
namespace Visualizer
{
    internal interface ISimplifiedViewerControl
    {
        void LoadFile(string fileName);

        void Clear();

        void AddBarcodeLabels(string fileName, string textBlock, string barcode);
    }
}
