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

            Assert.Equal("true", browser.Get("User/UpdateProfile?f=Grace&n=1"));
            Assert.Equal("true", browser.Get("User/UpdateEducation?f=Physics&n=14"));
            string picture = Browser.Unique("picture") + ".png";
            page = browser.Post("User/ProfilePic", "file", picture);
            Assert.Equal("/User/ProfilePage", browser.Address);
            Assert.Contains("value=\"Grace\"", page);
            Assert.Contains("value=\"Physics\"", page);
            Assert.Contains("src=\"../Images/" + picture + "\"", page);
        }

        [Fact]
        public void WithoutASessionTheProfileSendsToSignInAndEditsAnswerFalse()
        {
            var browser = new Browser();
            browser.Get("User/ProfilePage");
            Assert.Equal("/Account/signin", browser.Address);
            Assert.Equal("false", browser.Get("User/UpdateProfile?f=Grace&n=1"));
        }
    }
}
