/*
 * A plain data class for one user row, with every field a string, dates included: login name and
 * password, name, birth date, gender and contact details, account type, a question and answer
 * pair, picture path and join date.
 */
namespace studentPortal.Models
{
    public class user
    {
        public string username { get; set; }
        public string pwd { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string dob { get; set; }
        public string gender { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string type { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public string path { get; set; }
        public string joinDate { get; set; }
    }
}
