/*
 * Checks that a signed-in user can create groups and post into them, and that each result shows up
 * on the rendered pages. After each post, Browser.Address holds the redirected group page, and the
 * new group's id is read from it.
 */
using System.Text.RegularExpressions;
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
            // A second group with the same name is accepted; the page that comes back shows the
            // new description.
            Assert.Contains("A second group of that name", browser.Post("Group/SaveGroup", "groupName", name, "desc", "A second group of that name"));
            var visitor = new Browser();
            // A browser with no session is sent to sign-in instead of creating a group.
            visitor.Post("Group/SaveGroup", "groupName", name, "desc", "");
            Assert.Equal("/Account/signin", visitor.Address);
        }

        [Fact]
        public void TextImageAndDocumentPostsAppearOnTheGroupPage()
        {
            var browser = new Browser();
            browser.SignUp();
            browser.Post("Group/SaveGroup", "groupName", Browser.Unique("group"), "desc", "");
            string id = browser.Address.Substring("/Group/Group?id=".Length);
            // This run.aspx document is expected to be refused, so of the four posts only the
            // other three are counted below.
            browser.Post("User/createPost", "groupId", id, "type", "document", "text", "", "file", "run.aspx");
            browser.Post("User/createPost", "groupId", id, "type", "text", "text", "Hello group");
            browser.Post("User/createPost", "groupId", id, "type", "image", "text", "A picture", "file", Browser.Picture);
            string page = browser.Post("User/createPost", "groupId", id, "type", "document", "text", "", "file", "notes.pdf");
            Assert.Equal("/Group/Group?id=" + id, browser.Address);
            Assert.Contains("; 3 posts", page);
            Assert.Contains("<p>Hello group</p>", page);
            // Uploaded documents are expected to be stored under Documents with a 32-character
            // name that keeps the original extension.
            Assert.Matches("<a href=\"../Documents/\\w{32}\\.pdf\">", page);
            // The image src is relative to the site root; fetching it must return the four posted
            // bytes.
            Assert.Equal(4, browser.Get(Regex.Match(page, "<img src=\"../(Images/\\w{32}\\.png)\"").Groups[1].Value).Length);
        }
    }
}
