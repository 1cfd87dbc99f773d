/*
 * Handles sign-in, sign-up and sign-out through the injected IAccount service. The "username"
 * session entry marks a signed-in user: validateSignin sets it, signin and signup redirect to the
 * profile page while it is set, and logout clears the whole session.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace studentPortal.Controllers
{
    using Models;
    public class AccountController : Controller
    {
        private IAccount ac;
        public AccountController(IAccount ac1)
        {
            ac = ac1;
        }
        // GET: Account
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult signin()
        {
           if(Session["username"] != null)
            {
                return Redirect("../User/ProfilePage");
            }
            return View();
        }
        
        public JsonResult validateSignin(String u, String p)
        {
            try
            {
               // When no user matches, or when the lookup throws, the catch returns the same null
               // JSON, so the caller sees a single failure value.
               user u1= ac.getUserFromPwd(u, p);
                if(u1 == null)
                {
                    return Json(null, JsonRequestBehavior.AllowGet);
                }
                Session["username"] = u;
                return Json(u1, JsonRequestBehavior.AllowGet);
            }
            catch
            {
                return Json(null,JsonRequestBehavior.AllowGet);
            }
        }
        public ActionResult signup()
        {
            if (Session["username"] != null)
            {
                return Redirect("../User/ProfilePage");
            }
            return View();
        }
        public JsonResult Availability(String u)
        {
            try 
            {
               user u1 =  ac.getUser(u);
                // True means the name is already taken. Only InvalidOperationException is mapped
                // to false; other exceptions propagate.
                if(u1 != null)
                {
                    return Json(true, JsonRequestBehavior.AllowGet);
                }
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            catch (InvalidOperationException)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }
        [HttpPost]
        public ActionResult validateSignup(user u)
        {
            HttpPostedFileBase file = Request.Files[0];
            String fileName = Path.GetFileName(file.FileName);
            // The type is judged only from the file name's extension, so photo.png passes and
            // notes.txt sends the user back to signup.
            if (!MimeMapping.GetMimeMapping(fileName).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
            {
                return Redirect("../Account/signup");
            }
            // The file is named with a 32-hex-digit GUID plus the original extension, so two
            // uploads both called a.png do not overwrite each other.
            String path = "../Images/" + Guid.NewGuid().ToString("N") + Path.GetExtension(fileName);
            file.SaveAs(Server.MapPath(path));
            u.path = path;
            u.joinDate = DateTime.Now.ToString();
            ac.SaveLogin(u);            
            return Redirect("../Account/signin");
        }

        public ActionResult logout()
        {
            Session.RemoveAll();
            return Redirect("../Account/signin");
        }
    }
}
