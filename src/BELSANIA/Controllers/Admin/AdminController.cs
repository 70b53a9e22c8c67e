/*
 * Serves the admin pages for managing hotels and user accounts, reading and saving through one
 * Entity Framework context per controller instance. Every action but getUsers first checks the
 * session's User, and redirects to Home's Index when there is none or its type is not "Admin".
 * Adding and editing a hotel take the posted fields plus any uploaded files, save each file under
 * Content/SiteImages, and store only the file name on the hotel. Deleting is two steps: a GET
 * action shows the record for confirmation, then a POST with an anti-forgery token removes it.
 * getUsers returns account rows as JSON, optionally narrowed by a username prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELSANIA.Models;

namespace BELSANIA.Controllers.Admin
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Every action works through this context, so entities loaded with Find are tracked by it
        /// and picked up by SaveChanges.
        /// </summary>
        BelsaniaDatabaseEntities1 db = new BelsaniaDatabaseEntities1();
        // GET: Admin
        public ActionResult Index()
        {
            // The null check must come first, because reading type from a missing session value
            // would throw.
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            
            return View();
        }
        
    
        public ActionResult AddHotel()
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
           
            return View();
        }

        /// <summary>
        /// With the default argument "All" the list holds only accounts of type "User"; any other
        /// value lists every account, admins included.
        /// </summary>
        public ActionResult BlockUnBlockUser(string All="All")
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (All == "All")
            {
                return View(db.Users.Where(x=>x.type=="User").ToList());
            }
            return View( db.Users.ToList());
        }
        [HttpPost]
        public ActionResult AddHotel(Models.Hotel hotel)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            // Id gets a fixed value, then ModelState is cleared and rebuilt from this object
            // alone, so binding errors are dropped and only the model's own validation rules
            // decide IsValid.
            hotel.Id = 1;
            ModelState.Clear();
            TryValidateModel(hotel);
            // The default picture stays when no file is posted.
            hotel.picturePath = "hotel3.jpg";
            if (ModelState.IsValid)
            {
                // Each named file is saved by its bare name, replacing any file of that name, and
                // the last file processed sets picturePath; with slots [a.jpg, empty] the second
                // slot resets the path to "hotel3.jpg".
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var file = Request.Files[i];

                    if (file.FileName != "")
                    {
                        // GetFileName keeps only the name part, so "C:\pics\a.jpg" becomes
                        // "a.jpg".
                        string fileName = Path.GetFileName(file.FileName);
                        file.SaveAs(Server.MapPath("~/Content/SiteImages/" + fileName));
                        hotel.picturePath = fileName;
                    }
                    else
                    {
                        hotel.picturePath = "hotel3.jpg";
                    }

                }

                
            
                // Only a valid hotel is added, followed by a redirect to Index; an invalid one
                // redisplays the form with its errors.
                db.Hotels.Add(hotel);
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            else
            {
                return View(hotel);
            }


        }
        /// <summary>
        /// The -1 default marks a request without an id and sends it back to Index; an id with no
        /// hotel gives the view a null model, since Find returns null.
        /// </summary>
        public ActionResult EditHotel(int id=-1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            return View(db.Hotels.Find(id));
        }
        [HttpPost]
        public ActionResult EditHotel(Models.Hotel hotel)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }

            // Keeps the picture path the form posted back and falls back to the default only when
            // it is null; unlike AddHotel, an empty file slot leaves the existing path.
            hotel.picturePath = hotel.picturePath ?? "hotel3.jpg";
            if (ModelState.IsValid)
            {
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var file = Request.Files[i];

                    if (file.FileName != "")
                    {
                        string fileName = Path.GetFileName(file.FileName);
                        file.SaveAs(Server.MapPath("~/Content/SiteImages/" + fileName));
                        hotel.picturePath = fileName;
                    }
                    else
                    {
                        hotel.picturePath = hotel.picturePath ?? "hotel3.jpg";
                    }

                }
                
                
                
                // Attaching the posted hotel as Modified makes SaveChanges update every column of
                // the row with this Id from the posted values.
                db.Entry(hotel).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Hotels","Hotel");
            }

            
            
            else {
                return View(hotel);
            }

        }

        /// <summary>
        /// Sets status to "Block" and saves; ActiveUser below does the same with "Active", and both
        /// return to the user list.
        /// </summary>
        public ActionResult BlockUser(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            User u = db.Users.Find(id);
            u.status = "Block";
            db.Entry(u).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("BlockUnBlockUser");
        }

        public ActionResult ActiveUser(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            User u = db.Users.Find(id);
            u.status = "Active";
            db.Entry(u).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();
            return RedirectToAction("BlockUnBlockUser");
        }

        public ActionResult Delete(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            return RedirectToAction("BlockUnBlockUser");
        }

        /// <summary>
        /// GET half of the two-step delete: it only shows the hotel, and ConfirmDeleteHotel removes
        /// it.
        /// </summary>
        public ActionResult DeleteHotel(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            
            return View(db.Hotels.Find(id));
        }

        /// <summary>
        /// GET half of the user delete: it only shows the account, and ConfirmDeleteUser removes
        /// it.
        /// </summary>
        public ActionResult DeleteUser(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }

            return View(db.Users.Find(id));
        }

        /// <summary>
        /// Runs only for a POST that carries the anti-forgery token issued with the confirmation
        /// form; after removing the hotel it goes to Hotel's Hotels list.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ConfirmDeleteHotel(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            Models.Hotel h = db.Hotels.Find(id);
            db.Hotels.Remove(h);
            db.SaveChanges();
            return RedirectToAction("Hotels", "Hotel");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ConfirmDeleteUser(int id = -1)
        {
            if (Session["User"] == null)
            { return RedirectToAction("Index", "Home"); }
            if (!((User)Session["User"]).type.Equals("Admin"))
            { return RedirectToAction("Index", "Home"); }
            if (id == -1)
            {
                return RedirectToAction("Index");
            }
            User u = db.Users.Find(id);
            db.Users.Remove(u);
            db.SaveChanges();
            return RedirectToAction("BlockUnBlockUser");
        }

        /// <summary>
        /// AllowGet lets plain GET requests receive this JSON. An empty "sea" value returns every
        /// account of type "User"; otherwise only those whose username starts with it, so "jo"
        /// matches "john" and "joan". Each row carries Id, names, email, username, status and type.
        /// </summary>
        public JsonResult getUsers()
        {
            var search = Request["sea"];
            if (search.Equals(""))
            {
                var result = db.Users.Select(a => new { a.Id, a.firstName, a.lastName,a.email,a.username,a.status,a.type}).Where(a => a.type == "User").ToArray();

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            else {
                var result = db.Users.Where(x => x.username.StartsWith(search)).Select(a => new { a.Id, a.firstName, a.lastName, a.email, a.username, a.status, a.type }).Where(a=>a.type=="User").ToArray();

                return Json(result, JsonRequestBehavior.AllowGet);
            }

        }
     
     
   
    }
}
