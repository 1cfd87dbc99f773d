/*
 * Implements the account operations with a new context for each call, so every read or save stands
 * alone and returned entities outlive their context. SaveLogin creates the education row that
 * getEducation later expects to find.
 */
using System;
using System.Linq;
using System.Web;

namespace studentPortal.Models
{
    public class UserRepository : IAccount
    {
        public user getUserFromPwd(String username, String pwd)
        {
            using (var context = new Database1Entities1())
            {
                // First throws when no row matches both username and password, so a failed login
                // surfaces as an exception rather than null.
                return context.users.First(x => x.username.Equals(username) && x.pwd.Equals(pwd));
            }
        }

        public void SaveLogin(user u)
        {
            using (var context = new Database1Entities1())
            {

                // The user is saved before its education row, so if the second save fails the user
                // stays stored without one.
                context.users.Add(u);
                context.SaveChanges();
                educationAndexperience obj = new educationAndexperience();
                obj.username = u.username;
                obj.degree = obj.experties = obj.experience = obj.qualification = obj.workPlace = "Not Set";
                context.educationAndexperiences.Add(obj);
                context.SaveChanges();
            }
        }

        public user getUser(String username)
        {
            using (var context = new Database1Entities1())
            {
                return context.users.First(x => x.username.Equals(username));
            }
        }
        public educationAndexperience getEducation(String username)
        {
            using (var context = new Database1Entities1())
            {
                // Throws for any username that has no education row.
                return context.educationAndexperiences.First(x => x.username.Equals(username));
            }
        }
    }
}
