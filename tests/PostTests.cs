/*
 * Tests likes, comments and deletion on a post. xUnit builds a fresh instance of this class for
 * each test, so each one gets its own user, group and text post, made in the constructor.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace studentPortal.Tests
{
    public class PostTests
    {
        private readonly Browser browser = new Browser();
        private readonly string username, groupId, pid;

        // A new user who makes a group and posts into it.
        public PostTests()
        {
            username = browser.SignUp();
            browser.Post("Group/SaveGroup", "groupName", Browser.Unique("group"), "desc", "");
            groupId = browser.Address.Substring("/Group/Group?id=".Length);
            string page = browser.Post("User/createPost", "groupId", groupId, "type", "text", "text", "Hello group");
            // The post id is scraped from the "post?pid=" link in the group page that createPost
            // returns.
            pid = Regex.Match(page, "post\\?pid=(\\d+)").Groups[1].Value;
        }

        private long Count(string table, string column, string id)
        {
            // The table and column names go straight into the SQL text, so only fixed names are
            // passed; the id is parsed to int so it matches the integer column.
            return (long)Browser.Sql("SELECT count(*) FROM \"" + table + "\" WHERE \"" + column + "\" = @p0", int.Parse(id));
        }

        // Another signed-in user, who owns neither the post, its comments nor its group.
        private static Browser Stranger()
        {
            // Each call signs up a brand-new user, so the stranger never owns anything the test
            // made.
            var stranger = new Browser();
            stranger.SignUp();
            return stranger;
        }

        [Fact]
        public void LikeTakeBackAndDislikeAPost()
        {
            // The test expects userLike to answer 1 after a like, 9 once the like is taken back,
            // and 0 after a dislike.
            Assert.Equal("1", browser.Get("User/likes?pid=" + pid + "&op=pe"));
            Assert.Equal("1", browser.Get("User/userLike?id=" + pid));
            Assert.Equal("0", browser.Get("User/likes?pid=" + pid + "&op=back"));
            Assert.Equal("9", browser.Get("User/userLike?id=" + pid));
            Assert.Equal("1", browser.Get("User/unlikes?pid=" + pid + "&op=pe"));
            Assert.Equal("0", browser.Get("User/userLike?id=" + pid));
            Assert.Contains("<span class=\"like\">0</span> likes, <span class=\"dislike\">1</span> dislikes", browser.Get("User/post?pid=" + pid));
        }

        [Fact]
        public void CommentLikeItAndDeleteIt()
        {
            Assert.Equal("true", browser.Get("User/comment?pid=" + pid + "&cmnt=Nice+post"));
            string cid = Regex.Match(browser.Get("User/post?pid=" + pid), "commentLikes\\?cid=(\\d+)").Groups[1].Value;
            Assert.Equal("1", browser.Get("User/commentLikes?cid=" + cid + "&op=pe"));
            string page = browser.Get("User/post?pid=" + pid);
            Assert.Contains("<b>" + username + "</b> Nice post", page);
            // After the comment is liked, the post page is expected to mark it with data-state
            // "1".
            Assert.Contains("<div data-state=\"1\">", page);

            // The stranger's delete must answer "false" and leave the comment, so the owner's
            // delete can still succeed.
            Assert.Equal("false", Stranger().Get("User/deleteComment?pid=" + pid + "&cId=" + cid));
            Assert.Equal("true", browser.Get("User/deleteComment?pid=" + pid + "&cId=" + cid));
            Assert.DoesNotContain("Nice post", browser.Get("User/post?pid=" + pid));
            // Deleting a comment is expected to also delete its likes.
            Assert.Equal(0, Count("like", "cId", cid));
        }

        [Fact]
        public void DeletingAPostRemovesItsLikesAndCommentsAndLowersTheGroupsPosts()
        {
            browser.Get("User/likes?pid=" + pid + "&op=pe");
            browser.Get("User/comment?pid=" + pid + "&cmnt=Nice");
            string cid = Regex.Match(browser.Get("User/post?pid=" + pid), "commentLikes\\?cid=(\\d+)").Groups[1].Value;
            browser.Get("User/commentLikes?cid=" + cid + "&op=pe");

            Assert.Equal("false", Stranger().Get("User/deletePost?pid=" + pid));
            Assert.Equal("true", browser.Get("User/deletePost?pid=" + pid));
            // The four counts are summed, so a single leftover post, like, comment or comment like
            // makes the sum nonzero.
            Assert.Equal(0, Count("post", "postId", pid) + Count("like", "pId", pid) + Count("comment", "postId", pid) + Count("like", "cId", cid));
            Assert.Contains("; 0 posts", browser.Get("Group/Group?id=" + groupId));
        }

        [Fact]
        public void LikingWithoutASessionAnswersMinusFive()
        {
            // A fresh Browser has no cookies, so the like runs without a session.
            Assert.Equal("-5", new Browser().Get("User/likes?pid=" + pid + "&op=pe"));
        }
    }
}
