/*
 * Tests for saving a rotated document through the host, for the login-to-id mapping, for reading a
 * signature's date and for deciding who may edit an annotation. RotatorSaver is run with and
 * without a host to show where a failed write goes: with a host it ends in Cancel, and without one
 * the IOException reaches the caller. The annotation tests use Utils.LoginToGuid, so the id a user
 * is checked against comes from the same mapping.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using ExternalViewer.Annotations;
using Welletec.Pilot.XpsRender.Signatures;
using Visualizer.Tools;
using Xunit;

namespace Visualizer.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// A fixed user with the login ivanov; the annotation tests derive the expected id from
        /// this login.
        /// </summary>
        private class User : IUser
        {
            public string GetLogin() { return "ivanov"; }
            public string GetFio() { return "Иванов Иван"; }
            public string GetRole() { return "Инженер"; }
        }

        [Fact]
        public void RotationIsSavedInsideTheHostSave()
        {
            var path = TestFiles.NewPath();
            var host = new TestHost();

            // The stream's three bytes are expected in the file, written between Start and Finish.
            new RotatorSaver(path, host).SaveRotation(new MemoryStream(new byte[] { 1, 2, 3 }));

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
            Assert.Equal(new[] { "Start", "Finish" }, host.Calls);
        }

        [Fact]
        public void FailedRotationIsCancelledWithAHostAndThrownWithout()
        {
            // The path lies under a folder that does not exist, so the write fails.
            var unwritable = Path.Combine(TestFiles.NewPath(), "missing", "file.xps");
            var host = new TestHost();

            // With a host, the failure is expected to end in Cancel and not reach the test.
            // Without a host, the IOException is thrown.
            new RotatorSaver(unwritable, host).SaveRotation(new MemoryStream());

            Assert.Equal(new[] { "Start", "Cancel" }, host.Calls);
            Assert.ThrowsAny<IOException>(() => new RotatorSaver(unwritable).SaveRotation(new MemoryStream()));
        }

        [Fact]
        public void LoginToGuidGivesOneIdPerLoginInItsFixedFrame()
        {
            // The same login gives the same id and different logins give different ids. The fixed
            // prefix and suffix mean only the middle groups vary.
            var id = Utils.LoginToGuid("ivanov");

            Assert.Equal(id, Utils.LoginToGuid("ivanov"));
            Assert.NotEqual(id, Utils.LoginToGuid("petrov"));
            Assert.StartsWith("ffffffff-", id.ToString());
            Assert.EndsWith("-0000-000000000000", id.ToString());
        }

        [Fact]
        public void SignatureTellsWhetherItHasADateAndGivesZeroForOneItCannotRead()
        {
            var signed = new Signature(new SignatureDisplayParams { SignDate = "2020-02-01T10:30:00" });
            // A date that cannot be parsed still counts as present but reads as DateTime.MinValue.
            // No date at all means HaveSignDate is false.
            var unreadable = new Signature(new SignatureDisplayParams { SignDate = "вчера" });
            var requested = new Signature(new SignatureDisplayParams());

            Assert.True(signed.HaveSignDate);
            Assert.Equal(new DateTime(2020, 2, 1, 10, 30, 0), signed.SignDate);
            Assert.True(unreadable.HaveSignDate);
            Assert.Equal(DateTime.MinValue, unreadable.SignDate);
            Assert.False(requested.HaveSignDate);
        }

        [Fact]
        public void AnnotationIsEditableOnlyByTheAuthorWhoseIdIsTheSecondEntry()
        {
            var proxy = new LoodsmanAnnotationProxy(new User(), false);
            var id = Utils.LoginToGuid("ivanov").ToString();

            // The rules traced here: the id must be the second entry and must match the id made
            // from the user's own login. The user's id as the only entry, or the plain login in
            // second place, is refused.
            Assert.True(proxy.CanUserEdit(new Collection<string> { "Иванов Иван", id }));
            Assert.False(proxy.CanUserEdit(new Collection<string> { "Петров Пётр", Utils.LoginToGuid("petrov").ToString() }));
            Assert.False(proxy.CanUserEdit(new Collection<string> { id }));
            Assert.False(proxy.CanUserEdit(new Collection<string> { "Иванов Иван", "ivanov" }));
            // The numeric overload answers true for this proxy and false for one built with true
            // as its second argument.
            Assert.True(proxy.CanUserEdit(0));
            Assert.False(new LoodsmanAnnotationProxy(new User(), true).CanUserEdit(0));
        }
    }
}
