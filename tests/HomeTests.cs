/*
 * Inserts a group row directly through SQL, using RETURNING to learn its id, then expects both the
 * home page and About to list it.
 */
using Xunit;

namespace studentPortal.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeAndAboutListTheGroupsInTheDatabase()
        {
            string name = Browser.Unique("group");
            int id = (int)Browser.Sql("INSERT INTO \"group\" (\"groupName\", owner, \"noOfPost\") VALUES (@p0, 'nobody', 0) RETURNING \"groupId\"", name);
            var browser = new Browser();
            Assert.Contains("<a href=\"/Group/Group?id=" + id + "\">" + name + "</a>", browser.Get(""));
            Assert.Contains(name, browser.Get("Home/About"));
        }
    }
}
