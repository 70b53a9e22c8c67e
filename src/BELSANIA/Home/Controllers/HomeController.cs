/*
 * Serves the public site pages, account sign-up, login, profile editing, a contact form sent over
 * SMTP, and JSON lookups used for password recovery. State is shared through the database context
 * and the "User" session entry. Login stores the matched User there, EditProfile and UpdateProfile
 * compare its Id with the requested id before acting, and Logout clears it. SignUp and Login
 * assign fields the form does not supply before clearing ModelState and calling TryValidateModel.
 * Because of this, the User annotations only reject the values the visitor actually entered. Most
 * views also receive ViewBag.Action.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.Mvc;
using BELSANIA.Models;

namespace BELSANIA.Home.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// The context is created with the controller, and every action below queries or saves
        /// through this one instance.
        /// </summary>
        private BelsaniaDatabaseEntities1 db = new BelsaniaDatabaseEntities1();
        [HttpGet]
        public ActionResult Index()
        {
            ViewBag.Action = "Index";
            return View();
        }

        
        public ActionResult Login()
        {
            ViewBag.Action = "Login";
            return View();
        }

        public ActionResult ForgetPassword()
        {
            ViewBag.Action = "Login";
            return View();
        }

        public ActionResult Hotels()
        {
            ViewBag.Action = "Hotels";
            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "";
            return View();
        }
        
        public ActionResult EditProfile(int id=-1)
        {
            // The default of -1 means no id was supplied. The request is also sent home unless a
            // session user exists with this exact Id, so a user can only open their own record.
            if (id == -1 || (Session["User"] as User)?.Id != id)
                return RedirectToAction("Index");
            ViewBag.Action = "Index";
            return View(db.Users.Find(id));
        }
       

        [HttpPost]
        public ActionResult SendMail()
        {
            try
            {
                MailMessage mail = new MailMessage();
                // The host comes from the SmtpHost app setting; port, credentials and SSL are set
                // on the client below before Send is called.
                SmtpClient SmtpServer = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["SmtpHost"]);

                mail.From = new MailAddress("info@hotelsite.example");
                mail.To.Add("info@hotelsite.example");
                // The subject combines the posted name and email1 fields, and the posted text
                // field becomes the body.
                mail.Subject = "Name: " + Request["name"] + " Email: " + Request["email1"];
                mail.Body = Request["text"];

                SmtpServer.Port = 587;
                SmtpServer.Credentials = new System.Net.NetworkCredential("info@hotelsite.example", "<SMTP_PASSWORD>");
                SmtpServer.EnableSsl = true;

              SmtpServer.Send(mail);
                ViewBag.Message = "Message Has been Send Successfully";
            }
            catch (Exception)
            {
                ViewBag.Message = "Message Has not been Send";
            }
            return View("Contact");
        }

        public ActionResult Logout()
        {
            ViewBag.Action = "Hotels";
            // Removing every session entry drops "User", so later Id checks in EditProfile and
            // UpdateProfile fail until the next login.
            Session.RemoveAll();
            return RedirectToAction("Index");
        }

        public ActionResult SignUp()
        {
            ViewBag.Action = "SignUp";
            return View();
        }
        [HttpPost]
        public ActionResult SignUp(User u)
        {
            ViewBag.Action = "SignUp";
            // New accounts always start with status Active and type User, whatever the form
            // posted.
            u.status = "Active";
            u.type = "User";
            u.Id = 1;
            // Clearing ModelState discards errors from model binding, so TryValidateModel checks
            // the object as it stands after the assignments above.
            ModelState.Clear();
            TryValidateModel(u);
            if (ModelState.IsValid)
            {
                // Each posted file input overwrites profilePic in turn, so the last input decides.
                // For example, if "a.jpg" is followed by an empty input, the result is
                // profile.jpg. With no file inputs, the posted profilePic is kept.
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    HttpPostedFileBase file = Request.Files[i];
                    if (file.FileName != "")
                    {
                        string fileName = Path.GetFileName(file.FileName);
                        // Only the base file name is kept, and the file is written under
                        // Content/SiteImages with that name.
                        file.SaveAs(Server.MapPath("~/Content/SiteImages/" + fileName));

                        u.profilePic = fileName;
                    }
                    else
                    {
                        u.profilePic = "profile.jpg";
                    }
                }
                db.Users.Add(u);
                db.SaveChanges();
                return RedirectToAction("Login");
            }
            return View(u);   
        }

        

        [HttpPost]
        public ActionResult UpdateProfile(User u)
        {
            ViewBag.Action = "SignUp";
            // With no session user the left side is null, which never equals u.Id, so anonymous
            // posts are redirected.
            if ((Session["User"] as User)?.Id != u.Id)
                return RedirectToAction("Index");
            // The type is copied from the session user so the posted form cannot change it.
            u.type = ((User)Session["User"]).type;
            // Unlike SignUp, the ModelState produced by binding is used as is, without
            // re-validation.
            if (ModelState.IsValid)
            {
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    HttpPostedFileBase file = Request.Files[i];
                    if (file.FileName != "")
                    {
                        string fileName = Path.GetFileName(file.FileName);
                        file.SaveAs(Server.MapPath("~/Content/SiteImages/" + fileName));

                        u.profilePic = fileName;
                    }
                    else if (u.profilePic == null)
                    {
                        u.profilePic = "profile.jpg";
                    }
                }
                // The session copy is replaced by the posted object, so later Id and type checks
                // read these values.
                Session["User"] = u;
                // Marking the entity Modified makes SaveChanges write every mapped column of the
                // row with this Id from the posted values.
                db.Entry(u).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
               
                return RedirectToAction("Index");
            }
            return View(u);
        }

        [HttpPost]
        public ActionResult Login(User u)
        {
            #region filling
            // Only username and password come from the login form. Fixed values fill the other
            // required fields and pass their regex and range rules, so validation can only fail on
            // those two.
            u.firstName = "Sample";
            u.lastName = "user";
            u.email = "user";
            u.secA = "asdasd";
            u.secQ = "aaa";
            u.age = 20;
            u.Id = 1;
            u.status = "asda";
            u.type = "asdasd";
            #endregion
            ModelState.Clear();
            TryValidateModel(u);
            if (!ModelState.IsValid)
            {
                
                return View(u);
            }
            // The username and password must both match exactly; the first matching row is used.
            var user = db.Users.Where(x => x.username == u.username && x.password == u.password).FirstOrDefault();
            if (user == null)   
            {
                ModelState.AddModelError("password", "User DoesNot Exist");
                return View(u);
            }
            // Only the exact status "Block" stops the login.
            if(user.status.Equals("Block"))
            {
                ModelState.AddModelError("password", "User is Blocked");
                return View(u);
            }
            // Type "User" goes to the home Index. Any other type is also stored in session but is
            // sent to the Admin controller's Index.
            if (user.type.Equals("User"))
            {
                Session["User"] = user;
                return RedirectToAction("Index");
            }
            Session["User"] = user;
            return RedirectToAction("Index", "Admin");
        }


        public JsonResult CheckUserName()
        {
            String userName = Request["UserName"];
            User u = db.Users.Where(x => x.username == userName).FirstOrDefault();
            // The result is "No" for an unknown user and also for an Admin account; otherwise the
            // stored secret question is returned for the next step.
            if (u == null  || u.type.Equals("Admin"))
            {
                return Json("No", JsonRequestBehavior.AllowGet);
            }
            return Json(u.secQ, JsonRequestBehavior.AllowGet);
        }

        public JsonResult checkEmail()
        {
            string email = Request["email"];
            // Returns true when some account already uses this email.
            if(db.Users.Where(x=>x.email == email).FirstOrDefault() == null)
                return Json(false, JsonRequestBehavior.AllowGet);

            return Json(true, JsonRequestBehavior.AllowGet);
        }

        public JsonResult CheckSecretAnswer()
        {
            string userName = Request["UserName"];
            string secQ = Request["secretQ"];
            string secA = Request["secretA"];

            User u = db.Users.FirstOrDefault(x => x.username.Equals(userName));
            if (u == null)
                return Json("No", JsonRequestBehavior.AllowGet);
            else if (u.secQ.Equals(secQ) && u.secA.Equals(secA))
                return Json(u.password, JsonRequestBehavior.AllowGet);

            return Json("No", JsonRequestBehavior.AllowGet);

        }
    }
}
