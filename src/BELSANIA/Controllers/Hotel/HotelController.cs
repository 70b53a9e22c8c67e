/*
 * Public hotel pages: a list filterable by city, a detail page with the hotel's comments, and POST
 * handlers that record a reservation or a comment for the session user. Both handlers read raw
 * form fields from Request, save the new row, and redirect to the detail page of the hotel the row
 * names, where the new entry shows.
 */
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
            // A missing or empty "search" lists every hotel; otherwise only hotels whose city
            // equals the value exactly.
            if(Request["search"]=="" || Request["search"]==null)
            return View(db.Hotels.ToList());
            else
            {
                string search = Request["search"];

                return View(db.Hotels.Where(x =>  x.city==search).ToList());


            }
            
        }
        public ActionResult Reservation(int id=1)
        {
            ViewBag.Comment =  null;
            // The comments are reversed in memory, so the view gets them in the opposite order to
            // the query's.
            List<Comment> comm = db.Comments.Where(x => x.hid == id).ToList();
            comm.Reverse();
            ViewBag.Comment = comm;
            ViewBag.Action = "Index";
            return View(db.Hotels.Find(id));
        }
        [HttpPost]
        public ActionResult Reserve()
        {
            Reservation reservation = new Reservation();
            // The customer id comes from the session user, so a user must be logged in. The counts
            // go through int.Parse, which throws on empty or non-numeric fields, and the dates are
            // stored as the posted strings.
            reservation.cid = ((User)Session["User"]).Id;
            reservation.hid = int.Parse(Request["Id"]);
            
            reservation.name = Request["Name"];
            reservation.checkin = Request["Date1"];
            reservation.checkout = Request["Date2"];
            reservation.children = int.Parse(Request["Children"]);
            reservation.adults = int.Parse(Request["Adults"]);
            reservation.message = Request["Message"];

            db.Reservations.Add(reservation);
            db.SaveChanges();
            return RedirectToAction("Reservation", new { id = reservation.hid });

        }
        [HttpPost]
        public ActionResult Comment()
        {
            Comment comment = new Comment();
            User user = (User)Session["User"];
            comment.cid = user.Id;
            comment.hid = int.Parse(Request["Id"]);
            comment.firstName = user.firstName;
            comment.lastName = user.lastName;
            comment.comment1 = Request["com.comment1"];
            comment.rating = int.Parse(Request["rating"]);
            // The date is stored as text in month/day/two-digit-year form, so sorting these
            // strings does not follow date order across years.
            comment.date = DateTime.Today.ToString("MM/dd/yy");
            db.Comments.Add(comment);
            db.SaveChanges();
            this.ViewBag.Action = "Index";
            return RedirectToAction("Reservation", new { id =comment.hid } );
        }

        
    }
}
