/*
 * Entity for a hotel review holding a rating, the author's names, text and a date string, linked
 * to one Hotel and one User.
 */
namespace BELSANIA.Models
{
    public class Comment
    {
        public int Id { get; set; }
        public int hid { get; set; }
        public int cid { get; set; }
        public int rating { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string comment1 { get; set; }
        public string date { get; set; }
    
        public virtual Hotel Hotel { get; set; }
        public virtual User User { get; set; }
    }
}
