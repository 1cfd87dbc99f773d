/*
 * Checks profile editing for a signed-in user and the behaviour with no session, reading the
 * stored picture path from the database to tell the old picture from the new one.
 */
using Xunit;

namespace studentPortal.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void ASignedInUserEditsProfileEducationAndPicture()
        {
            var browser = new Browser();
            string username = browser.SignUp();
            string page = browser.Get("User/ProfilePage");
            Assert.Contains("<h2>" + username + "</h2>", page);
            Assert.Contains("value=\"Ada\"", page);
            Assert.Contains("value=\"Not Set\"", page);

            Assert.Equal("true", browser.Post("User/UpdateProfile", "f", "Grace", "n", "1"));
            // UpdateProfile is expected to refuse a GET; Browser.Read calls
            // EnsureSuccessStatusCode, so the failing status surfaces as an exception.
            Assert.ThrowsAny<System.Exception>(() => browser.Get("User/UpdateProfile?f=Eve&n=1"));
            Assert.Equal("true", browser.Get("User/UpdateEducation?f=Physics&n=14"));
            string picture = (string)Browser.Sql("SELECT path FROM \"user\" WHERE username = @p0", username);
            // A picture named run.aspx is expected to be refused, so the page still shows the old
            // picture path.
            Assert.Contains("src=\"" + picture, browser.Post("User/ProfilePic", "file", "run.aspx"));
            page = browser.Post("User/ProfilePic", "file", Browser.Picture);
            Assert.Equal("/User/ProfilePage", browser.Address);
            // This page is also expected to show the name and education saved by the earlier
            // edits.
            Assert.Contains("value=\"Grace\"", page);
            Assert.Contains("value=\"Physics\"", page);
            Assert.Matches("src=\"../Images/\\w{32}\\.png\"", page);
            Assert.DoesNotContain(picture, page);
        }

        [Fact]
        public void WithoutASessionTheProfileSendsToSignInAndEditsAnswerFalse()
        {
            var browser = new Browser();
            browser.Get("User/ProfilePage");
            Assert.Equal("/Account/signin", browser.Address);
            // Without a session, UpdateProfile answers "false" rather than redirecting.
            Assert.Equal("false", browser.Post("User/UpdateProfile", "f", "Grace", "n", "1"));
        }
    }
}
