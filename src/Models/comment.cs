/*
 * A comment on a post: postId links the post, and like and unlike hold counts.
 */
namespace studentPortal.Models
{
    public class comment
    {
        public int cId { get; set; }
        public int postId { get; set; }
        public string username { get; set; }
        public string comment1 { get; set; }
        public int like { get; set; }
        public int unlike { get; set; }
    }
}
