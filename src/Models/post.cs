/*
 * A plain data class for one post row: the group that holds it, its owner, time, type, file path
 * and text, and its like and dislike counts.
 */
namespace studentPortal.Models
{
    public class post
    {
        public int postId { get; set; }
        public int groupId { get; set; }
        public string owner { get; set; }
        public string time { get; set; }
        public string type { get; set; }
        public string path { get; set; }
        public string text { get; set; }
        public int like { get; set; }
        public int dislike { get; set; }
    }
}
