/*
 * Renders the home and about pages, and each loads every group into ViewBag.z, the same key
 * GroupController fills, so the views can list groups.
 */
using studentPortal.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace studentPortal.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            Database1Entities1 db = new Database1Entities1();
            List<group> groups = db.groups.ToList();
            ViewBag.z = groups;
            return View();
        }

        public ActionResult About()
        {
            Database1Entities1 db = new Database1Entities1();
            List<group> groups = db.groups.ToList();
            ViewBag.z = groups;
            return View();
        }
    }
}
