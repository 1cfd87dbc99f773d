/*
 * A group record with owner, description and post count; creationTime is kept as text, not a date.
 */
namespace studentPortal.Models
{
    public class group
    {
        public int groupId { get; set; }
        public string groupName { get; set; }
        public string owner { get; set; }
        public string creationTime { get; set; }
        public int noOfPost { get; set; }
        public string desc { get; set; }
    }
}
