/*
 * Tests for the wrappers that expose a viewer plugin to the host through boolean calls, and for
 * signing and rasterizing a package that carries a stamp. The local Viewer fake records the
 * preview type, fails every LoadFile with FileNotFoundException and reports two signatures. The
 * wrappers are expected to catch that exception, answer false and keep its message as the last
 * error, even after later calls succeed.
 */
using System.IO;
using Welletec.Pilot.LoodsmanViewer;
using Visualizer.Tools;
using Xunit;

namespace Visualizer.Tests
{
    public class PluginTests
    {
        private const string Labels = "<TextLabels><TextBlock FontFamily=\"Times\" Text=\"Утверждено\" /></TextLabels>";

        private class Viewer : IViewerControl, ISimplifiedViewerControl
        {
            /// <summary>
            /// Initialize writes this field so the test can see which preview type the wrapper
            /// passed on.
            /// </summary>
            public LoodsmanPreviewType Type;

            public void Initialize(ILoodsmanApi loodsmanApi, IUserExternal user, IFullScreenDataAdapterHolder fullScreenDataAdapterHolder, LoodsmanPreviewType type) { Type = type; }
            /// <summary>
            /// Both LoadFile overloads throw, which exercises the wrappers' failure path. The
            /// message names the file so it can be compared with GetLastError.
            /// </summary>
            public void LoadFile(string fileName, bool readOnly) { throw new FileNotFoundException("no file " + fileName); }
            public void LoadFile(string fileName) { throw new FileNotFoundException("no file " + fileName); }
            public void Clear() { }
            public int GetSignatureCount() { return 2; }
            public ISignature GetSignature(int index) { return null; }
            public void AddBarcodeLabels(string fileName, string textBlock, string barcode) { }
        }

        [Fact]
        public void ViewerWrapperReportsAFailureAndKeepsItsTextAfterLaterCalls()
        {
            var viewer = new Viewer();
            var wrapper = new ExternalViewerWrapper { PluginInstance = viewer };
            int count;

            // Initialize gets no preview type here, and the test expects the wrapper to pass
            // NormalPreview.
            Assert.True(wrapper.Initialize(new EmptyLoodsmanApi(), null));
            Assert.False(wrapper.LoadFile("a.xps", false));
            // This call succeeds after the failed load, yet the error text from LoadFile is still
            // expected at the end.
            Assert.True(wrapper.GetSignatureCount(out count));

            Assert.Equal(LoodsmanPreviewType.NormalPreview, viewer.Type);
            Assert.Equal(2, count);
            Assert.Equal("no file a.xps", wrapper.GetLastError());
        }

        [Fact]
        public void SimplifiedViewerWrapperReportsAFailure()
        {
            var wrapper = new SimplifiedViewerWrapper { PluginInstance = new Viewer() };

            // A null barcode is accepted. The fake AddBarcodeLabels does nothing, so only the
            // wrapper's true answer is checked.
            Assert.True(wrapper.AddTextBlockAndBarcode("a.xps", Labels, null));
            Assert.False(wrapper.LoadFile("a.xps"));
            Assert.Equal("no file a.xps", wrapper.GetLastError());
        }

        [Fact]
        public void SigningAsALoginKeepsTheStampAndBarcode()
        {
            var path = TestFiles.CreatePackage();
            new XpsTextBlockAndBarcode().AddTextBlockAndBarcode(path, Labels, "<Barcode>4600</Barcode>");
            var signatures = new XpsSignatures();

            signatures.Open(path, false);
            // Signing under a login is expected to keep the stamp written just before.
            signatures.SignAs("ivanov");
            signatures.Close();

            Assert.Equal(Labels, TestFiles.ReadBarcodeLabels(path).TextLabels);
        }

        [Fact]
        public void RasterizingReadsTheStampAndReportsAMissingFile()
        {
            var path = TestFiles.CreatePackage();
            new XpsTextBlockAndBarcode().AddTextBlockAndBarcode(path, Labels, "<Barcode>4600</Barcode>");
            var processor = new XpsRasterProcessor();

            // Page 0 is rendered to a PNG beside the package, with the processor's error text as
            // the assertion message.
            Assert.True(processor.Resterize(path, Path.ChangeExtension(path, ".png"), 0, true), processor.GetLastError());
            // A fresh path with no file should give false and a non-empty error.
            Assert.False(processor.Resterize(TestFiles.NewPath(), "page.png", 0, true));
            Assert.NotEmpty(processor.GetLastError());
        }
    }
}
