/*
 * User account entity used by the sign-up, login, profile and recovery actions; the validation run
 * through ModelState and TryValidateModel checks these annotations.
 */
namespace BELSANIA.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class User
    {
        /// <summary>
        /// Both collections start empty, so a new User can take comments and reservations without
        /// null checks.
        /// </summary>
        public User()
        {
            this.Comments = new HashSet<Comment>();
            this.Reservations = new HashSet<Reservation>();
        }
    
        public int Id { get; set; }
        [Required(ErrorMessage = "Please Enter the First Name")]
        [RegularExpression("^[a-zA-Z''-\'\\s]{1,40}$", ErrorMessage = "Numbers and special characters are not allowed in the last name.")]
        public string firstName { get; set; }
        [Required(ErrorMessage = "Please Enter the Last Name")]
        [RegularExpression("^[a-zA-Z''-\'\\s]{1,40}$", ErrorMessage = "Numbers and special characters are not allowed in the last name.")]
        public string lastName { get; set; }
        [Required(ErrorMessage = "Please Enter the User Name")]
        public string username { get; set; }
        [Required(ErrorMessage = "Please Enter the Email Name")]
        [DataType(DataType.EmailAddress, ErrorMessage="This must be a valid email address")]
        public string email { get; set; }
        [Required(ErrorMessage = "Please Enter the Password Name")]
        public string password { get; set; }
        [Required(ErrorMessage = "Please Enter the Secret Question")]
        public string secQ { get; set; }
        [Required(ErrorMessage = "Please Enter the Secret Answer")]
        public string secA { get; set; }
        public string profilePic { get; set; }
        /// <summary>
        /// status and type have no annotations because the controller sets them; Login reads
        /// "Block" and "User" from them.
        /// </summary>
        public string status { get; set; }
        public string type { get; set; }
        [Required(ErrorMessage = "Please Enter Age")]
        [Range(1, 100, ErrorMessage = "This must not be greater than 100")]
        public Nullable<int> age { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual ICollection<Reservation> Reservations { get; set; }
    }
}
