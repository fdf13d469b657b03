/*
 * Test doubles shared by the other test classes: TestHost stands in for the host on both of its
 * interfaces, and TestFiles makes and reads package files. Every call that goes through Answer
 * adds its name to Calls, so tests can check the order of Start, Finish and Cancel. The public
 * members used through ILoodsman ignore the answer, while the explicit ILoodsmanApi members return
 * it. Members the tests do not use throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using Welletec.Pilot.LoodsmanViewer.BarcodeLabels;
using Welletec.Pilot.XpsRender.BarcodeLabels;
using Welletec.Pilot.XpsRender.Tools;
using Visualizer.Tools;

namespace Visualizer.Tests
{
    /// <summary>
    /// The host's side in the tests: each save call is recorded by name, and a host call named in
    /// Failing answers false with ErrorText as its last error.
    /// </summary>
    internal class TestHost : ILoodsman, ILoodsmanApi
    {
        public readonly List<string> Calls = new List<string>();
        public string Failing = string.Empty;
        public string ErrorText = "host error";

        /// <summary>
        /// The call is recorded even when it fails, so a failing Start still appears in Calls
        /// before Cancel. Names are compared exactly, and the default empty Failing matches none of
        /// them.
        /// </summary>
        private bool Answer(string call)
        {
            Calls.Add(call);
            return call != Failing;
        }

        /// <summary>
        /// These versions drop the answer, so Failing changes the result only for callers of the
        /// ILoodsmanApi members.
        /// </summary>
        public void StartSaveFile() { Answer("Start"); }
        public void FinishSaveFile() { Answer("Finish"); }
        public void CancelSaveFile() { Answer("Cancel"); }
        public string GetLastError() { return ErrorText; }
        public void OnDocumentChanged() { throw new NotSupportedException(); }
        public void OnDocumentSigned(bool isContentChanged) { throw new NotSupportedException(); }
        public IUserCollectionHolder GetUsersForSignatureDefinitions() { throw new NotSupportedException(); }
        public int GetWindowHandle() { throw new NotSupportedException(); }
        public TShowSignMode GetViewerSettings() { throw new NotSupportedException(); }

        bool ILoodsmanApi.OnDocumentChanged() { return Answer("Changed"); }
        bool ILoodsmanApi.OnDocumentSigned(bool isContentChanged) { return Answer("Signed"); }
        /// <summary>
        /// The window handle is a fixed value for the tests.
        /// </summary>
        bool ILoodsmanApi.GetWindowHandle(out int windowHandler) { windowHandler = 42; return Answer("Handle"); }
        /// <summary>
        /// No full-screen data is offered.
        /// </summary>
        IFullScreenData ILoodsmanApi.GetFullScreenData() { return null; }
        bool ILoodsmanApi.StartSaveFile(out bool wasChanged) { wasChanged = true; return Answer("Start"); }
        bool ILoodsmanApi.FinishSaveFile() { return Answer("Finish"); }
        bool ILoodsmanApi.CancelSaveFile() { return Answer("Cancel"); }

        bool ILoodsmanApi.GetViewerSettings(out TShowSignMode showSignUserMode)
        {
            // This reports comparison by name, unlike the certificate fallback used when no host
            // is present.
            showSignUserMode = TShowSignMode.ssumCompareName;
            return Answer("Settings");
        }

        /// <summary>
        /// A test sets this to supply users; otherwise it stays null. The call still answers true
        /// unless "Users" is the failing name.
        /// </summary>
        public IUserCollectionHolderExternal Users;

        bool ILoodsmanApi.GetUsersForSignatureDefinitions(out IUserCollectionHolderExternal userCollectionHolder)
        {
            userCollectionHolder = Users;
            return Answer("Users");
        }
    }

    /// <summary>
    /// Package files for the tests, in a folder of their own, read back as the program reads them.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewPath()
        {
            // All test files share one folder under the temp directory, and each gets a fresh GUID
            // name so tests don't collide. Nothing here deletes them.
            var folder = Path.Combine(Path.GetTempPath(), "Visualizer.Tests");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid() + ".xps");
        }

        public static string CreatePackage()
        {
            var path = NewPath();
            // Opening with FileMode.Create and disposing at once leaves an empty package on disk.
            using (Package.Open(path, FileMode.Create))
            {
            }
            return path;
        }

        public static BarcodeLabelsEventArgs ReadBarcodeLabels(string path)
        {
            // The importer reads the stream from IoUtils.CreateMemoryStream over the open file.
            // Both streams are disposed once Load returns.
            using (var file = File.OpenRead(path))
            using (var copy = IoUtils.CreateMemoryStream(file))
            {
                return new LoodsmanBarcodeLabelsImporter(copy).Load();
            }
        }
    }
}
