using Xunit;

namespace studentPortal.Tests
{
    public class GroupTests
    {
        [Fact]
        public void ASignedInUserCreatesAGroupThatEveryPageLists()
        {
            var browser = new Browser();
            string username = browser.SignUp();
            string name = Browser.Unique("group");
            string page = browser.Post("Group/SaveGroup", "groupName", name, "desc", "Waves and optics");
            Assert.StartsWith("/Group/Group?id=", browser.Address);
            Assert.Contains("<h2>" + name + "</h2>", page);
            Assert.Contains("Made by " + username, page);
            Assert.Contains("Waves and optics", page);
            Assert.Contains(">" + name + "</a>", browser.Get("User/ProfilePage"));
            Assert.Contains("A second group of that name", browser.Post("Group/SaveGroup", "groupName", name, "desc", "A second group of that name"));
        }

        [Fact]
        public void TextImageAndDocumentPostsAppearOnTheGroupPage()
        {
            var browser = new Browser();
            browser.SignUp();
            browser.Post("Group/SaveGroup", "groupName", Browser.Unique("group"), "desc", "");
            string id = browser.Address.Substring("/Group/Group?id=".Length);
            string image = Browser.Unique("image") + ".png", document = Browser.Unique("notes") + ".pdf";
            browser.Post("User/createPost", "groupId", id, "type", "text", "text", "Hello group");
            browser.Post("User/createPost", "groupId", id, "type", "image", "text", "A picture", "file", image);
            string page = browser.Post("User/createPost", "groupId", id, "type", "document", "text", "", "file", document);
            Assert.Equal("/Group/Group?id=" + id, browser.Address);
            Assert.Contains("; 3 posts", page);
            Assert.Contains("<p>Hello group</p>", page);
            Assert.Contains("<img src=\"../Images/" + image + "\"", page);
            Assert.Contains("<a href=\"../Documents/" + document + "\">", page);
            Assert.Equal(4, browser.Get("Images/" + image).Length);
        }
    }
}
