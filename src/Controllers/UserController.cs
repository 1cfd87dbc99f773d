/*
 * Serves a student portal's signed-in user actions over Entity Framework. These cover viewing and
 * editing a profile one field at a time, uploading a profile picture, creating group posts with
 * image, video or document attachments, comments, and like/dislike votes on posts and comments.
 * Most actions read the current username from Session["username"] and open their own
 * Database1Entities1 context, so requests share only the session and the database. A vote is a row
 * in likes with pId set for a post or cId set for a comment, and status 1 for like or 0 for
 * dislike. The voted post or comment keeps running counters that each vote action changes in the
 * same SaveChanges as the row.
 */
using studentPortal.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace studentPortal.Controllers
{
    /// <summary>
    /// MVC controller that reads the profile page through the injected IAccount and sends every
    /// write straight to a new entity context.
    /// </summary>
    public class UserController : Controller
    {
        /// <summary>
        /// Account service that ProfilePage uses to fetch the signed-in user and their education
        /// record.
        /// </summary>
        IAccount ac;

        /// <summary>
        /// Takes a parameter, so MVC can build this controller only when a dependency resolver
        /// supplies an IAccount.
        /// </summary>
        public UserController(IAccount ac1)
        {
            ac = ac1;
        }

      
        public ActionResult Index()
        {
            // Loads every group into ViewBag.z for the view; no session is required.
            Database1Entities1 f = new Database1Entities1();
            List<group> groups = f.groups.ToList();
            ViewBag.z=groups;

            return View();
        }

        //view profile page
        public ActionResult ProfilePage()
        {
            Database1Entities1 f = new Database1Entities1();
            // Without a session username the visitor is sent to the sign-in page through a URL
            // relative to the current one.
            if (Session["username"]!=null)
            {
                
                string un = Session["username"].ToString();
                user p = ac.getUser(un);
                // The education record goes to the view as ViewBag.x and the user as the model,
                // alongside the full group list.
                educationAndexperience des = ac.getEducation(un);
                List<group> groups = f.groups.ToList();
                ViewBag.z=groups;
                ViewBag.x = des;
                return View(p);
            }
            return Redirect("../Account/signin");

        }


        //for upload profile pic
        public ActionResult ProfilePic(user u)
        {

            try
            {
               // If there is no session, ToString on the null entry throws. A missing user (First)
               // or no uploaded file (Request.Files[0]) also throws, and every such case ends in
               // the same redirect back to the profile page.
               string username = Session["username"].ToString();
                Database1Entities1 f = new Database1Entities1();
                user p = f.users.First(x => x.username.Equals(username));
                var file = Request.Files[0];
                // GetMimeMapping looks only at the extension in the file name: "me.PNG" maps to
                // image/png and is accepted, while "me.aspx" is refused and nothing is stored.
                if (!MimeMapping.GetMimeMapping(file.FileName).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                    return Redirect("../User/ProfilePage");
                // The stored name is a new GUID in 32-digit "N" form plus the original extension,
                // so uploads never overwrite each other and no other part of the client's file
                // name is kept. For example, "my pic.jpg" becomes "../Images/<32 hex>.jpg".
                string path = "../Images/" + Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                file.SaveAs(Server.MapPath(path));
                // The user row keeps the relative path, not the mapped disk path.
                p.path = path;
                f.SaveChanges();
                return Redirect("../User/ProfilePage");
            }
            catch
            {
               
                return Redirect("../User/ProfilePage");
            }
        }


        //update profile
        [HttpPost]
        public JsonResult UpdateProfile(string f,string n)
        {

            // f is the new value and n a field code: 1 fname, 2 lname, 3 dob, 4 gender, 5 address,
            // 7 phone, 9 pwd, 10 email, 11 type, 12 question, 13 answer. Any other code changes
            // nothing but still saves and returns true.
            try
            {
                string username = Session["username"].ToString();
                Database1Entities1 s = new Database1Entities1();
                user p = s.users.First(x => x.username.Equals(username));
                // Codes are matched as exact strings, so "01" matches nothing. A null n throws
                // inside the try and yields false.
                if(n.Equals("1"))
                p.fname = f;
                else if(n.Equals("2"))
                p.lname = f;
                else if(n.Equals("3"))
                p.dob = f;
                else if(n.Equals("4"))
                p.gender = f;
                else if(n.Equals("5"))
                p.address = f;
                else if(n.Equals("10"))
                p.email = f;
                else if(n.Equals("6"))
                {
                    
                }
                else if(n.Equals("7"))
                p.phone = f;
                else if(n.Equals("9"))
                p.pwd = f;
                else if(n.Equals("11"))
                    p.type=f;
                else if(n.Equals("12"))
                    p.question = f;
                else if(n.Equals("13"))
                    p.answer = f;
                
                s.SaveChanges();
                // First throws when no user matches, so execution only reaches this point with a
                // non-null p; failures come back as false only through the catch.
                if (p != null)
                {
                    return Json(true, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(false, JsonRequestBehavior.AllowGet);
                }
            }
            catch
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }



        /// <summary>
        /// Same field-code scheme as UpdateProfile, but for the education row with codes 14 to 18.
        /// It has no HttpPost attribute, so GET requests reach it too.
        /// </summary>
        public JsonResult UpdateEducation(string f,string n)
        {

            try
            {
               string username = Session["username"].ToString();
                Database1Entities1 s = new Database1Entities1();
                // A user with no education row makes First throw, and the catch returns false.
                educationAndexperience p = s.educationAndexperiences.First(x => x.username.Equals(username));

                if(n.Equals("14"))
                p.degree = f;
                else if(n.Equals("15"))
                p.experties = f;
                else if(n.Equals("16"))
                p.qualification = f;
                else if(n.Equals("17"))
                    p.workPlace = f;
                else if (n.Equals("18"))
                    p.experience = f;
                
                s.SaveChanges();
                if (p != null)
                {
                    return Json(true, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(false, JsonRequestBehavior.AllowGet);
                }
            }
            catch
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        



        public ActionResult post(string pid)
        {
            // Parsed outside the try, so a non-numeric pid throws out of the action instead of
            // reaching the fallback below.
            int postId = int.Parse(pid);
            Database1Entities1 f = new Database1Entities1();
            try
            {
                //list of all users who commented on the post
                post p = f.posts.First(x => x.postId == postId);
                List<user> u = new List<user>();
                user us = new user();
                List<comment> c = f.comments.Where(x => x.postId == postId).ToList();
                List<group> z = f.groups.ToList();
                // Builds a list of distinct commenters with one user query per comment. Contains
                // compares references, and one context returns the same instance for the same key.
                // So comments by a, b, a give the list [a, b].
                for (int i = 0; i < c.Count;i++ )
                {
                    string commenter = c[i].username;
                    us = f.users.First(x => x.username.Equals(commenter));
                    if (!u.Contains(us))
                        u.Add(us);

                }
                // Cleared so that ViewBag.crnt stays null for a visitor who is not signed in.
                us = null;


                //list of likes made by current user
                List<like> li = new List<like>();
                if (Session["username"] != null)
                {
                    string un = Session["username"].ToString();
                    
                    // pId == null selects the viewer's votes on comments, not on posts, across
                    // every post.
                    li = f.likes.Where(x => x.username.Equals(un)&&x.pId==null).ToList();
                    us = f.users.First(x => x.username.Equals(un));
                }
                //owner of group

               string owner= f.groups.First(x => x.groupId == p.groupId).owner;
                // c holds the comments, crnt the viewer, us the commenters, z the groups, li the
                // viewer's comment votes and owner the group owner.
                ViewBag.c = c;
                ViewBag.crnt = us;
                ViewBag.us = u;
                ViewBag.z = z;
                ViewBag.li = li;
                ViewBag.owner =owner;
                
                return View(p);
            }
            catch
            { 
                // If any lookup above fails, such as a missing commenter or group, the post is
                // shown with none of the ViewBag entries set. A post that does not exist gives
                // 404.
                post p = f.posts.FirstOrDefault(x => x.postId == postId);
                if (p == null)
                    return HttpNotFound();
                return View(p);
            }
            
        }
        

        public ActionResult createPost(post p)
        {
            Database1Entities1 f = new Database1Entities1();
            // The counter is raised on the tracked group before the session check. Nothing is
            // persisted until the SaveChanges at the end, so an early redirect leaves the stored
            // count unchanged.
            group g = f.groups.First(x => x.groupId == p.groupId);
            g.noOfPost += 1;
            if (Session["username"] == null)
                return Redirect("../Account/signin");
            string username = Session["username"].ToString();
            p.owner = username;
            // Stored as text in the server's local time, formatted with the current culture.
            p.time = DateTime.Now.ToString();

            //an attachment must be of its post's type, so no page or file that the server runs is stored
            if (!p.type.Equals("text"))
            {
                string mime = MimeMapping.GetMimeMapping(Request.Files[0].FileName);
                // A document passes if its MIME type starts with one of the listed prefixes, where
                // "application/vnd." covers types such as .xlsx. Any other type must begin with
                // type plus "/": type "video" with "clip.mp4" gives video/mp4 and passes, while
                // "clip.aspx" does not. A null p.type throws.
                if (!(p.type.Equals("document") ? new[] { "application/pdf", "application/msword", "application/vnd.", "text/plain" }.Any(mime.StartsWith) : mime.StartsWith(p.type + "/")))
                    return Redirect("../Group/Group?id=" + p.groupId);
            }
            // Each attachment branch uses the same GUID naming as the profile picture but saves
            // into the folder for its type.
            if (p.type.Equals("image"))
            {
                var file = Request.Files[0];
                string path = "../Images/" + Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                file.SaveAs(Server.MapPath(path));
                p.path = path;
            }
            else if (p.type.Equals("video"))
            {
                var file = Request.Files[0];
                string path = "../Videos/" + Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                file.SaveAs(Server.MapPath(path));
                p.path = path;
            }
            else if (p.type.Equals("document"))
            {
                var file = Request.Files[0];
                    string path = "../Documents/" + Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                    file.SaveAs(Server.MapPath(path));
                    p.path = path;
                
            }
            


            f.posts.Add(p);
            // One SaveChanges commits the new post together with the group's raised noOfPost.
            f.SaveChanges();
            return Redirect("../Group/Group?id="+p.groupId);
        }


        //like
        public JsonResult likes(string pid,string op)
        {
            // op "pe" adds a like; any other op removes the user's like.
            try
            {
                Database1Entities1 f = new Database1Entities1();
                int pId = Int32.Parse(pid);
                 string username=Session["username"].ToString();
                post p = f.posts.First(x => x.postId == pId);
                if (p!=null)
                {
                    if (op.Equals("pe"))
                    {
                        // Any existing vote by this user on this post, like or dislike, blocks a
                        // new one with -1, so these actions never leave a user with two votes on
                        // one post.
                        if (f.likes.FirstOrDefault(x => x.pId == pId && x.username.Equals(username)) != null)
                            return Json(-1, JsonRequestBehavior.AllowGet);
                        p.like += 1;
                        like l = new like();
                        l.cId = null;
                        l.pId = pId;
                        l.username = username;
                        l.status = 1;
                        f.likes.Add(l);
                    }

                    else
                    {
                        // If no status-1 row exists, First throws and the catch returns -1. The
                        // decrement is never saved, because the context is dropped.
                        p.like -= 1;
                        like l = f.likes.First(x => x.pId == pId&&x.username.Equals(username)&&x.status == 1);
                        f.likes.Attach(l);
                        f.likes.Remove(l);
                    }

                    f.SaveChanges();
                    // Returns the new like count; for example, 4 likes become 5 after "pe".
                    return Json(p.like, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(-1, JsonRequestBehavior.AllowGet);
                }
            }

            catch
            {
                // Reading the session again separates failures: -5 means no session username and
                // -1 means any other failure.
                try
                {
                    string id = Session["username"].ToString();
                }
                catch
                {
                    return Json(-5, JsonRequestBehavior.AllowGet);
                }
                return Json(-1, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Mirror of likes for dislikes, using the dislike counter and status 0 rows.
        /// </summary>
        public JsonResult unlikes(string pid, string op)
        {
            try
            {
                Database1Entities1 f = new Database1Entities1();
                int pId = Int32.Parse(pid);
                string id =Session["username"].ToString();
                post p = f.posts.First(x => x.postId == pId);
                if (p != null)
                {
                    if (op.Equals("pe"))
                    {
                        // The duplicate check ignores status, so a post the user has already liked
                        // cannot also be disliked.
                        if (f.likes.FirstOrDefault(x => x.pId == pId && x.username.Equals(id)) != null)
                            return Json(-1, JsonRequestBehavior.AllowGet);
                        p.dislike += 1;
                        like l = new like();
                        l.cId = null;
                        l.pId = pId;
                        l.username = id;
                        l.status =0;

                        f.likes.Add(l);
                    }

                    else
                    {
                        p.dislike -= 1;
                        like l = f.likes.First(x => x.pId == pId && x.username.Equals(id) && x.status == 0);
                        f.likes.Attach(l);
                        f.likes.Remove(l);
                    }

                    f.SaveChanges();
                    return Json(p.dislike, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(-1, JsonRequestBehavior.AllowGet);
                }
            }

            catch
            {
                try
                {
                     string id = Session["username"].ToString();
                }
                catch
                {
                    return Json(-5, JsonRequestBehavior.AllowGet);
                }
                return Json(-1, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Returns the user's vote on the post: 1 for like, 0 for dislike. When there is no vote,
        /// or no session, First or ToString throws and the catch returns 9.
        /// </summary>
        public JsonResult userLike(string id, string status)
        {
            try
            {
                Database1Entities1 f = new Database1Entities1();
                int pId = Int32.Parse(id);
                string username = Session["username"].ToString();
                  like l = f.likes.First(x => x.pId == pId && x.username.Equals(username));
                if (l != null)
                {
                    return Json(l.status, JsonRequestBehavior.AllowGet);
                }
                else
                    return Json(9, JsonRequestBehavior.AllowGet);

            }
            catch
            {
                return Json(9, JsonRequestBehavior.AllowGet);
            }

        }

        public JsonResult comment(string pid,string cmnt)
        {
            comment c = new comment();
            Database1Entities1 f = new Database1Entities1();
            // Parsed before the session check, so a non-numeric pid throws even for a visitor who
            // is not signed in.
            int pId = Int32.Parse(pid);
            if (Session["username"] == null)
                return Json(false, JsonRequestBehavior.AllowGet);
             string id=Session["username"].ToString();
            c.username =id;
            c.postId = pId;
            c.comment1 = cmnt;
            // A new comment starts with both counters at zero; SaveChanges errors are not caught
            // here.
            c.like= 0;
            c.unlike = 0;
            f.comments.Add(c);
            f.SaveChanges();
            
            if (c != null)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }


        //delete comment with its likes

        public JsonResult deleteComment(string pid, string cId)
        {
            try
            {
                Database1Entities1 f = new Database1Entities1();
                int cid = Int32.Parse(cId);
                comment c = f.comments.First(x => x.cId == cid);

                //only its author or the owner of the post's group deletes a comment
                string id = Session["username"].ToString();
                int groupId = f.posts.First(x => x.postId == c.postId).groupId;
                if (!id.Equals(c.username) && !id.Equals(f.groups.First(x => x.groupId == groupId).owner))
                    return Json(false, JsonRequestBehavior.AllowGet);

                //deleting all likes of comment
                List<like> li = f.likes.Where(x => x.cId == cid).ToList();
                for (int i = 0; i < li.Count; i++)
                {
                    // The likes are marked for removal in this context, so they are deleted by the
                    // same SaveChanges as the comment or not at all.
                    f.likes.Attach(li[i]);
                    f.likes.Remove(li[i]);
                }

                f.comments.Attach(c);
                f.comments.Remove(c);
                f.SaveChanges();
                if (c != null)
                {
                    return Json(true, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(false, JsonRequestBehavior.AllowGet);
                }
            }
            catch
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }



        /// <summary>
        /// Same as likes but keyed on cId, with pId set to null on the new row so it counts as a
        /// comment vote.
        /// </summary>
        public JsonResult commentLikes(string cid, string op)
        {
            try
            {
                Database1Entities1 f = new Database1Entities1();
                int cId = Int32.Parse(cid);
                string id =Session["username"].ToString();
                comment c = f.comments.First(x => x.cId == cId);
                if (c != null)
                {
                    if (op.Equals("pe"))
                    {
                        // Any vote by the user on this comment blocks another one with -1,
                        // whatever its status.
                        if (f.likes.FirstOrDefault(x => x.cId == cId && x.username.Equals(id)) != null)
                            return Json(-1, JsonRequestBehavior.AllowGet);
                        c.like += 1;
                        like l = new like();
                        l.cId = cId;
                        l.pId = null;
                        l.username = id;
                        l.status = 1;
                        f.likes.Add(l);
                    }

                    else
                    {
                        c.like -= 1;
                        like l = f.likes.First(x => x.cId == cId && x.username.Equals(id) && x.status == 1);
                        f.likes.Attach(l);
                        f.likes.Remove(l);
                    }

                    f.SaveChanges();
                    return Json(c.like, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(-1, JsonRequestBehavior.AllowGet);
                }
            }

            catch
            {
                try
                {
                    string id=Session["username"].ToString();
                }
                catch
                {
                    return Json(-5, JsonRequestBehavior.AllowGet);
                }
                return Json(-1, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Mirror of commentLikes for dislikes, using unlike and status 0 rows.
        /// </summary>
        public JsonResult commentUnlikes(string cid,string op)
        {
            try
            {
                Database1Entities1 f = new Database1Entities1();
                int cId = Int32.Parse(cid);
                string id = Session["username"].ToString();
                comment c = f.comments.First(x => x.cId == cId);
                if (c != null)
                {
                    if (op.Equals("pe"))
                    {
                        if (f.likes.FirstOrDefault(x => x.cId == cId && x.username.Equals(id)) != null)
                            return Json(-1, JsonRequestBehavior.AllowGet);
                        c.unlike += 1;
                        like l = new like();
                        l.cId = cId;
                        l.pId = null;
                        l.username = id;
                        l.status = 0;
                        f.likes.Add(l);
                    }

                    else
                    {
                        c.unlike -= 1;
                        like l = f.likes.First(x => x.cId == cId && x.username.Equals(id) && x.status == 0);
                        f.likes.Attach(l);
                        f.likes.Remove(l);
                    }

                    f.SaveChanges();
                    return Json(c.unlike, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(-1, JsonRequestBehavior.AllowGet);
                }
            }

            catch
            {
                try
                {
                    string id = Session["username"].ToString();
                }
                catch
                {
                    return Json(-5, JsonRequestBehavior.AllowGet);
                }
                return Json(-1, JsonRequestBehavior.AllowGet);
            }
        }



        public JsonResult deletePost(string pid)
        {
            try
            {
                Database1Entities1 f = new Database1Entities1();

                int pId = Int32.Parse(pid);
                post p = f.posts.First(x => x.postId == pId);

                //deleting all likes of post
                List<like> l = f.likes.Where(x => x.pId == pId).ToList();
                // Removals here are only marked on the tracked entities. If the permission check
                // below returns false, none of them reach the database, because SaveChanges is
                // never called.
                for (int i = 0; i < l.Count; i++)
                {
                    f.likes.Attach(l[i]);
                    f.likes.Remove(l[i]);
                }

                //deleteting all likes of comments and all comments 
                List<comment> c = f.comments.Where(x => x.postId == pId).ToList();
                List<like> ll = new List<like>();
                // For each comment, the votes on it are marked for removal before the comment
                // itself, so the single SaveChanges deletes both together.
                for (int i = 0; i < c.Count; i++)
                {
                    int j = c[i].cId;
                    ll = f.likes.Where(x => x.cId == j).ToList();
                    for(int k=0;k<ll.Count;k++)
                    {
                        f.likes.Attach(ll[k]);
                        f.likes.Remove(ll[k]);

                    }
                    
                    
                    
                    f.comments.Attach(c[i]);
                    f.comments.Remove(c[i]);

                }
               
                
                //decrimeting no of post in group 

                group g = f.groups.First(x => x.groupId == p.groupId);

                //only its owner or the group's owner deletes a post
                string id = Session["username"].ToString();
                // A deleting user must be either the post's owner or the group's owner; anyone
                // else gets false.
                if (!id.Equals(p.owner) && !id.Equals(g.owner))
                    return Json(false, JsonRequestBehavior.AllowGet);
                g.noOfPost -= 1;


                //deleting the post in which likes and comments can not delete automatically 
                f.posts.Attach(p); 
                f.posts.Remove(p);
                
                // One SaveChanges removes the post, its votes, its comments and their votes, and
                // lowers noOfPost.
                f.SaveChanges();
                if (p != null)
                {
                    return Json(true, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    return Json(false, JsonRequestBehavior.AllowGet);
                }
            }
            catch
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }


    }



}
