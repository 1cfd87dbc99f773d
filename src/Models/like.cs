/*
 * A like by a username; pId and cId are both nullable, so either target may be absent.
 */
namespace studentPortal.Models
{
    using System;
    
    public class like
    {
        public int lId { get; set; }
        public Nullable<int> pId { get; set; }
        public Nullable<int> cId { get; set; }
        public string username { get; set; }
        public int status { get; set; }
    }
}
