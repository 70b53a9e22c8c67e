/*
 * Hotel entity whose data annotations drive MVC validation of hotel forms, and which carries the
 * hotel's comments and reservations.
 */
namespace BELSANIA.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class Hotel
    {
        /// <summary>
        /// Both collections start empty, so items can be added to a new Hotel without null checks.
        /// </summary>
        public Hotel()
        {
            this.Comments = new HashSet<Comment>();
            this.Reservations = new HashSet<Reservation>();
        }
    
        public int Id { get; set; }
        [Required(ErrorMessage = "Please Enter the Hotel Name")]
        [RegularExpression("^[a-zA-Z''-\'\\s]{1,40}$", ErrorMessage = "Numbers and special characters are not allowed in the last name.")]
        public string name { get; set; }
        [Required(ErrorMessage = "Please Enter the Description")]
        public string description { get; set; }
        [Required(ErrorMessage = "Please Enter the Price Range")]
        public string MaxPrice { get; set; }
        [Required(ErrorMessage = "Please Enter the City")]
        public string city { get; set; }
        [Required(ErrorMessage = "Please Enter the Address")]
        public string address { get; set; }
        [Required(ErrorMessage = "Please Enter the Phone Number")]
        public string phoneNumber { get; set; }
        [Required(ErrorMessage = "Please Enter the faxNo")]
        public string faxNo { get; set; }
        [Required(ErrorMessage = "Please Enter the Rating")]
        public int adminRating { get; set; }
        public string picturePath { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual ICollection<Reservation> Reservations { get; set; }
    }
}
