/*
 * Tests for the adapters that wrap the host's boolean-returning interfaces, and for the history
 * view model built on them. Local fakes stand in for the host: FullScreenData lists two documents
 * with fixed histories, Users and User hand out two users, and TestHost fails one named call. The
 * tests check that a false answer from the host becomes a LoodsmanException carrying the host's
 * GetLastError text. They also check that HistoryViewModel picks each previous version from the
 * listed history.
 */
using System;
using Welletec.Pilot.LoodsmanViewer.History;
using Visualizer.Tools;
using Xunit;

namespace Visualizer.Tests
{
    public class HostAdapterTests
    {
        /// <summary>
        /// Two documents: the first, doc0.xps, has two versions, listed newest first; the second
        /// has none. Only these two documents exist.
        /// </summary>
        private class FullScreenData : IFullScreenData
        {
            /// <summary>
            /// This text is the error for every lookup below that answers false, and the first test
            /// checks that it reaches the exception message.
            /// </summary>
            public string GetLastError() { return "no such document"; }
            public int GetFileCount() { return 2; }
            public int GetFileStartIndex() { return 0; }

            public bool GetFile(int index, out string fileName)
            {
                // A name is produced for any index, but only indexes 0 and 1 answer true. The
                // tests use index 5 to get false.
                fileName = "doc" + index + ".xps";
                return index < 2;
            }

            public bool GetFileInfo(int index, out string title, out bool readOnly)
            {
                title = "Документ " + index;
                readOnly = false;
                return index < 2;
            }

            public bool GetHistoryCount(int index, out int count)
            {
                // Document 0 has two history entries and document 1 has none. The answer is always
                // true, so an empty history is a count of zero, not a failure.
                count = index == 0 ? 2 : 0;
                return true;
            }

            public bool GetHistoryInfo(int index, int indexHistory, out string userName, out DateTime date, out string reason)
            {
                userName = "ivanov";
                // Entry 0 is dated 2021 and entry 1 is dated 2020, so the entries come newest
                // first.
                date = new DateTime(2021 - indexHistory, 1, 1);
                reason = "v" + indexHistory;
                return true;
            }

            public bool GetHistoryFile(int index, int indexHistory, out string fileName)
            {
                // History files follow the pattern doc, index, .v, entry, .xps. For example, index
                // 0 with entry 1 gives doc0.v1.xps, which the previous-version test expects.
                fileName = "doc" + index + ".v" + indexHistory + ".xps";
                return true;
            }

            /// <summary>
            /// The save, refresh and signing calls throw, so any test reaching them fails. The
            /// tests here need none of them.
            /// </summary>
            public bool StartSaveFile(int index, out bool wasChanged) { throw new NotSupportedException(); }
            public bool FinishSaveFile(int index) { throw new NotSupportedException(); }
            public bool CancelSaveFile(int index) { throw new NotSupportedException(); }
            public bool Refresh() { throw new NotSupportedException(); }
            public bool OnDocumentSigned(int index) { throw new NotSupportedException(); }
        }

        private class Users : IUserCollectionHolderExternal
        {
            public string GetLastError() { return "no such user"; }

            public bool GetCount(out int count)
            {
                count = 2;
                return true;
            }

            public bool GetUser(int index, out IUserExternal currentUser)
            {
                // Only users 0 and 1 exist. Any other index gives null and false, so the adapter
                // should raise the "no such user" text.
                currentUser = index < 2 ? new User("user" + index) : null;
                return currentUser != null;
            }
        }

        private class User : IUserExternal
        {
            private readonly string _login;

            public User(string login) { _login = login; }
            public string GetLastError() { return string.Empty; }
            public bool GetLogin(out string login) { login = _login; return true; }
            public bool GetFio(out string fio) { fio = "ФИО " + _login; return true; }
            public bool GetRole(out string role) { role = "Роль " + _login; return true; }
        }

        [Fact]
        public void FalseFromTheHostReachesTheCallerWithTheHostsErrorText()
        {
            // Only the host call named "Start" answers false, and this error text should be
            // carried into the exception.
            var host = new TestHost { Failing = "Start", ErrorText = "document is locked" };

            var adapterError = Assert.Throws<LoodsmanException>(() => new LoodsmanAdapter(host).StartSaveFile());
            // Index 5 is past the two documents, so GetFile answers false and the adapter should
            // throw with "no such document".
            var fullScreenError = Assert.Throws<LoodsmanException>(() => new FullScreenDataAdapter(new FullScreenData()).GetFile(5));

            Assert.Equal("document is locked", adapterError.Message);
            Assert.Equal("no such document", fullScreenError.Message);
        }

        [Fact]
        public void UserListHandsOutTheHostsUsers()
        {
            var users = new LoodsmanAdapter(new TestHost { Users = new Users() }).GetUsersForSignatureDefinitions();

            Assert.Equal(2, users.GetCount());
            var user = users.GetUser(1);
            // Login, full name and role of user 1 are compared in one array. The fake builds each
            // of them from the login "user1".
            Assert.Equal(new[] { "user1", "ФИО user1", "Роль user1" }, new[] { user.GetLogin(), user.GetFio(), user.GetRole() });
            // Index 2 is one past the count, so the call should throw with the host's error text.
            Assert.Equal("no such user", Assert.Throws<LoodsmanException>(() => users.GetUser(2)).Message);
        }

        [Fact]
        public void ViewerSettingsWithoutAHostFallBackToTheCertificate()
        {
            // EmptyLoodsmanApi stands for an absent host, and the adapter is expected to fall back
            // to taking the signer from the certificate.
            Assert.Equal(TShowSignMode.ssumFromCertificate, new LoodsmanAdapter(new EmptyLoodsmanApi()).GetViewerSettings());
        }

        [Fact]
        public void PreviousVersionIsTheOneMadeJustBeforeTheShownFile()
        {
            var history = new HistoryViewModel(new FullScreenDataAdapter(new FullScreenData()), null);
            // This loads the history of document 0: entry v0 dated 2021 and entry v1 dated 2020.
            history.ReceiveHistory(0);

            // Worked through: the current file doc0.xps gives the newest entry, doc0.v0.xps. From
            // v0 the answer is the next older entry, doc0.v1.xps. From v1, the oldest, the answer
            // is an empty string.
            history.SetCurrentVersion("doc0.xps");
            Assert.Equal("doc0.v0.xps", history.GetPreviousVersion());
            history.SetCurrentVersion("doc0.v0.xps");
            Assert.Equal("doc0.v1.xps", history.GetPreviousVersion());
            history.SetCurrentVersion("doc0.v1.xps");
            Assert.Equal(string.Empty, history.GetPreviousVersion());
        }

        [Fact]
        public void DocumentWithoutVersionsHasNoPreviousVersion()
        {
            var history = new HistoryViewModel(new FullScreenDataAdapter(new FullScreenData()), null);
            // Document 1 has a count of zero, so Items stays empty and there is no previous
            // version.
            history.ReceiveHistory(1);
            history.SetCurrentVersion("doc1.xps");

            Assert.Empty(history.Items);
            Assert.Equal(string.Empty, history.GetPreviousVersion());
        }
    }
}
