/*
 * Tests for writing a text stamp and a barcode into an XPS package and reading them back. Each
 * test makes its own empty package through TestFiles, drives XpsTextBlockAndBarcode or a Loodsman
 * importer or modifier, then reads the package back with TestFiles.ReadBarcodeLabels to compare.
 * Boolean results are checked with the plugin's GetLastError as the assertion message, so a
 * failure shows the reported text. The modifier tests pass a TestHost, and its recorded call names
 * show whether a save was started, finished or cancelled.
 */
using System.IO;
using System.Xml.Linq;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Xunit;

namespace Visualizer.Tests
{
    public class BarcodeLabelsTests
    {
        /// <summary>
        /// Stamp XML with one TextBlock that already names a font. Tests compare it as an exact
        /// string after a round trip, so its spacing and attribute order matter.
        /// </summary>
        private const string Labels = "<TextLabels><TextBlock FontFamily=\"Times\" Text=\"Утверждено\" /></TextLabels>";

        [Fact]
        public void AddedStampAndBarcodeAreReadBackFromThePackage()
        {
            var path = TestFiles.CreatePackage();
            var plugin = new XpsTextBlockAndBarcode();

            Assert.True(plugin.AddTextBlockAndBarcode(path, Labels, "<Barcode>4600</Barcode>"), plugin.GetLastError());

            var read = TestFiles.ReadBarcodeLabels(path);
            Assert.Equal(Labels, read.TextLabels);
            // The barcode is parsed as XML and only its text value is compared, so the check holds
            // however the stored element is formatted.
            Assert.Equal("4600", XElement.Parse(read.Barcode).Value);
        }

        [Fact]
        public void BarcodeThatIsNotXmlAndEmptyLabelsLeaveTheDocumentAsItWas()
        {
            var path = TestFiles.CreatePackage();
            var plugin = new XpsTextBlockAndBarcode();
            plugin.AddTextBlockAndBarcode(path, Labels, "<Barcode>4600</Barcode>");

            // This second call passes empty labels and a barcode that is not XML. The test expects
            // true, yet both values from the first call should read back unchanged.
            Assert.True(plugin.AddTextBlockAndBarcode(path, string.Empty, "4700"), plugin.GetLastError());

            var read = TestFiles.ReadBarcodeLabels(path);
            Assert.Equal(Labels, read.TextLabels);
            Assert.Equal("4600", XElement.Parse(read.Barcode).Value);
        }

        [Fact]
        public void MissingFileGivesFalseAndTheError()
        {
            var plugin = new XpsTextBlockAndBarcode();

            // NewPath only makes a name and no file, so both calls meet a missing package. After
            // two failures GetLastError is still expected to be non-empty.
            Assert.False(plugin.AddTextBlockAndBarcode(TestFiles.NewPath(), Labels, "<Barcode>4600</Barcode>"));
            Assert.False(plugin.UpdateTextBlockAndBarcode(TestFiles.NewPath(), Labels, "<Barcode>4600</Barcode>"));
            Assert.NotEmpty(plugin.GetLastError());
        }

        [Fact]
        public void MergeGivesTheDestinationAndReportsAMissingSource()
        {
            var path = TestFiles.CreatePackage();
            var destination = TestFiles.NewPath();
            var plugin = new XpsTextBlockAndBarcode();
            plugin.AddTextBlockAndBarcode(path, Labels, "<Barcode>4600</Barcode>");

            // The destination is a fresh path with no file, and the merge is expected to create it
            // carrying the source's labels.
            Assert.True(plugin.MergeTextBlockAndBarcode(path, destination), plugin.GetLastError());
            Assert.Equal(Labels, TestFiles.ReadBarcodeLabels(destination).TextLabels);
            // A missing source with the same destination should give false and an error text.
            Assert.False(plugin.MergeTextBlockAndBarcode(TestFiles.NewPath(), destination));
            Assert.NotEmpty(plugin.GetLastError());
        }

        [Fact]
        public void UpdateSavesTheLabelsWithArialWhereNoFontIsSet()
        {
            var path = TestFiles.CreatePackage();
            var plugin = new XpsTextBlockAndBarcode();

            // The first block has no FontFamily and the second sets Times. After the update the
            // first should hold Arial and the second keep Times, in document order.
            Assert.True(plugin.UpdateTextBlockAndBarcode(path, "<TextLabels><TextBlock Text=\"A\" /><TextBlock FontFamily=\"Times\" /></TextLabels>", "<Barcode>4600</Barcode>"), plugin.GetLastError());

            var blocks = XElement.Parse(TestFiles.ReadBarcodeLabels(path).TextLabels).Elements("TextBlock");
            Assert.Equal(new[] { "Arial", "Times" }, System.Linq.Enumerable.Select(blocks, block => (string)block.Attribute("FontFamily")));
        }

        [Fact]
        public void LoadAsyncGivesLabelsThatAreNotXmlUnchanged()
        {
            BarcodeLabelsEventArgs loaded = null;
            // The labels here are plain text, not XML, and are expected back exactly as given,
            // with an empty barcode.
            var importer = new LoodsmanCreateModelBarcodeLabelsImporter("Утверждено", null);
            importer.OnLoaded += (sender, args) => loaded = args;

            // The assertions read loaded right after LoadAsync returns, so the event is expected
            // to have fired by then.
            importer.LoadAsync();

            Assert.Equal("Утверждено", loaded.TextLabels);
            Assert.Equal(string.Empty, loaded.Barcode);
        }

        [Fact]
        public void LoadAsyncReportsAReadErrorThroughTheEvent()
        {
            BarcodeLabelsEventArgs loaded = null;
            // Three bytes are not a readable package, so the load error should arrive in the event
            // arguments rather than as an exception.
            var importer = new LoodsmanBarcodeLabelsImporter(new MemoryStream(new byte[] { 1, 2, 3 }));
            importer.OnLoaded += (sender, args) => loaded = args;

            importer.LoadAsync();

            Assert.NotNull(loaded.Error);
        }

        [Fact]
        public void ReadOnlyUpdateChangesNothing()
        {
            var path = TestFiles.CreatePackage();
            var host = new TestHost();

            // The last argument, true, makes the modifier read-only. The package keeps empty
            // labels and the host sees no calls at all.
            new LoodsmanBarcodeLabelsModifier(path, host, null, true).Update(Labels, "<Barcode>4600</Barcode>");

            Assert.Equal(string.Empty, TestFiles.ReadBarcodeLabels(path).TextLabels);
            Assert.Empty(host.Calls);
        }

        [Fact]
        public void SaveIsStartedAndFinishedByTheHostAndCancelledOnFailure()
        {
            var host = new TestHost();
            // A successful save is expected to place the write between Start and Finish.
            new LoodsmanBarcodeLabelsModifier(TestFiles.CreatePackage(), host, null, false).SaveBarcode("<Barcode>4600</Barcode>");
            Assert.Equal(new[] { "Start", "Finish" }, host.Calls);

            // Calls is cleared so that the failure case is checked on its own.
            host.Calls.Clear();
            var missing = new LoodsmanBarcodeLabelsModifier(TestFiles.NewPath(), host, null, false);
            // The package is missing, so SaveLabels throws an IOException after Start, and the
            // host gets Cancel instead of Finish.
            Assert.ThrowsAny<IOException>(() => missing.SaveLabels(Labels));
            Assert.Equal(new[] { "Start", "Cancel" }, host.Calls);
        }
    }
}
