/*
 * Drives signup, sign-in and sign-out over HTTP through Browser, whose cookies carry a session
 * from one request to the next, and reads the database directly to check the rows that signup
 * writes. Every username comes from Browser.Unique, so runs do not collide with users left by
 * earlier runs.
 */
using Xunit;

namespace studentPortal.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SignUpWithAPictureThenSignInAndOut()
        {
            var browser = new Browser();
            string username = Browser.Unique("user");
            // The "file" field makes Browser send its four fixed bytes under the name picture.png.
            browser.Post("Account/validateSignup", "username", username, "pwd", "secret", "email", "a@b.c", "file", Browser.Picture);
            Assert.Equal("/Account/signin", browser.Address);
            // A successful signup is expected to also write an educationAndexperience row whose
            // degree is "Not Set".
            Assert.Equal("Not Set", Browser.Sql("SELECT degree FROM \"educationAndexperience\" WHERE username = @p0", username));
            string path = (string)Browser.Sql("SELECT path FROM \"user\" WHERE username = @p0", username);
            // The stored path starts with "../", and stripping it makes it relative to the site
            // root; a length of 4 shows the four posted bytes came back unchanged.
            Assert.Equal(4, browser.Get(path.Replace("../", "")).Length);
            // Availability answers "true" for a name that is already taken and "false" for a free
            // one.
            Assert.Equal("true", browser.Get("Account/Availability?u=" + username));
            Assert.Equal("false", browser.Get("Account/Availability?u=" + username + "x"));

            Assert.Contains("\"email\":\"a@b.c\"", browser.Get("Account/validateSignin?u=" + username + "&p=secret"));
            // With a live session, the signup page is expected to redirect to the profile.
            browser.Get("Account/signup");
            Assert.Equal("/User/ProfilePage", browser.Address);
            browser.Get("Account/logout");
            browser.Get("Account/signin");
            Assert.Equal("/Account/signin", browser.Address);
        }

        [Fact]
        public void AFileThatIsNotAnImageIsRefusedAsPicture()
        {
            string username = Browser.Unique("user");
            var browser = new Browser();
            browser.Post("Account/validateSignup", "username", username, "pwd", "secret", "file", "notes.txt");
            Assert.Equal("/Account/signup", browser.Address);
            // "false" here shows that the refused signup created no user row.
            Assert.Equal("false", browser.Get("Account/Availability?u=" + username));
        }

        [Fact]
        public void AWrongPasswordAnswersNullAndMakesNoSession()
        {
            var browser = new Browser();
            string username = browser.SignUp();
            // SignUp leaves the browser signed in, so it logs out before trying the wrong
            // password.
            browser.Get("Account/logout");
            Assert.Equal("", browser.Get("Account/validateSignin?u=" + username + "&p=wrong"));
            browser.Get("Account/signin");
            Assert.Equal("/Account/signin", browser.Address);
        }
    }
}
