/*
 * Profile details for one username, stored as free text; SaveLogin sets the five detail fields to
 * "Not Set".
 */
namespace studentPortal.Models
{
    public class educationAndexperience
    {
        public int Id { get; set; }
        public string username { get; set; }
        public string degree { get; set; }
        public string experties { get; set; }
        public string qualification { get; set; }
        public string workPlace { get; set; }
        public string experience { get; set; }
    }
}
