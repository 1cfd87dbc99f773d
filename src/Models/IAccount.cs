/*
 * Contract for finding users by name or by name and password, saving new logins and reading
 * education details.
 */
using System;
using System.Web;

namespace studentPortal.Models
{
   public interface IAccount
    {
        user getUserFromPwd(string username, string pwd);

        void SaveLogin(user u);
        user getUser(String username);
        educationAndexperience getEducation(String username);
  }
}
