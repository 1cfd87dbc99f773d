/*
 * Shows a group together with its posts and creates new groups, opening a fresh Database1Entities1
 * context in each action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace studentPortal.Controllers
{
    using Models;
    public class GroupController : Controller
    {
        private IAccount ac;
        public GroupController(IAccount ac1)
        {
            ac = ac1;
        }
        // GET: Group
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Group(String id)
        {
            Database1Entities1 db = new Database1Entities1();
            int groupId;
            // A non-numeric id and an id with no matching group both yield null and then a 404;
            // for example, id "7" looks up groupId 7.
            group g = Int32.TryParse(id, out groupId) ? db.groups.Where(x => x.groupId == groupId).FirstOrDefault() : null;
            if (g == null)
                return HttpNotFound();
            List<group> groups = db.groups.ToList();
            List<post> posts = db.posts.Where(y => y.groupId == groupId).ToList();
            ViewBag.x = posts;
            // ViewBag.x holds this group's posts and ViewBag.z holds every group.
            ViewBag.z = groups;
            return View("Group", g);
        }
        public ActionResult CreateGroup()
        {
             return View("CreateGroup");
        }
        public ActionResult SaveGroup(group obj)
        {
            Database1Entities1 db = new Database1Entities1();
            // Creating a group requires a signed-in user, and the session name becomes the group's
            // owner.
            if (Session["username"] == null)
                return Redirect("../Account/signin");
            String owner = Session["username"].ToString();
            group g = new group();
            g.owner = owner;
            g.noOfPost = 0;
            g.groupName = obj.groupName;
            g.desc = obj.desc;
            g.creationTime = DateTime.Now.ToString();
            db.groups.Add(g);
            db.SaveChanges();
            // groupId is read after SaveChanges, so any key generated on insert is already present
            // in the redirect.
            return Redirect("../Group/Group?id="+g.groupId);
        }
    }
}
