using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELSANIA.Models;

namespace BELSANIA.Controllers.Hotel
{
    public class HotelController : Controller
    {
        private BelsaniaDatabaseEntities1 db = new BelsaniaDatabaseEntities1();
        // GET: Hotel
        public ActionResult Hotels()
        {
            if(Request["search"]=="" || Request["search"]==null)
            return View(db.Hotels.ToList());
            else
            {
                string search = Request["search"];

              List<Models.Hotel> hot= db.Hotels.Where(x =>  x.city==search).ToList();
                return View(hot);


            }
            
        }
        public ActionResult Reservation(int id=1)
        {
            ViewBag.Comment =  null;
            List<Comment> comm = db.Comments.Where(x => x.hid == id).ToList();
            comm.Reverse();
            ViewBag.Comment = comm;
            ViewBag.Action = "Index";
            return View(db.Hotels.Find(id));
        }
        [HttpPost]
        public ActionResult Reserve()
        {
            Reservation u = new Reservation();
            u.cid = ((User)Session["User"]).Id;
            u.hid = int.Parse(Request["Id"]);
            
            u.name = Request["Name"];
            u.checkin = Request["Date1"];
            u.checkout = Request["Date2"];
            u.children = int.Parse(Request["Children"]);
            u.adults = int.Parse(Request["Adults"]);
            u.message = Request["Message"];

            db.Reservations.Add(u);
            db.SaveChanges();
            return RedirectToAction("Reservation", new { id = u.hid });

        }
        [HttpPost]
        public ActionResult Comment()
        {
            Comment u = new Comment();
            User user = (User)Session["User"];
            u.cid = user.Id;
            u.hid = int.Parse(Request["Id"]);
            u.firstName = user.firstName;
            u.lastName = user.lastName;
            u.comment1 = Request["com.comment1"];
            u.rating = int.Parse(Request["rating"]);
            u.date = DateTime.Today.ToString("MM/dd/yy");
            db.Comments.Add(u);
            db.SaveChanges();
            this.ViewBag.Action = "Index";
            return RedirectToAction("Reservation", new { id =u.hid } );
        }

        
    }
}
