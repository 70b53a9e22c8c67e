namespace BELSANIA.Models
{
    /// <summary>
    /// A booking of a Hotel by a User. checkin and checkout are plain strings, so no date rules
    /// apply here.
    /// </summary>
    public class Reservation
    {
        public int Id { get; set; }
        public int cid { get; set; }
        public int hid { get; set; }
        public string name { get; set; }
        public string checkin { get; set; }
        public string checkout { get; set; }
        public int children { get; set; }
        public int adults { get; set; }
        public string message { get; set; }
    
        public virtual Hotel Hotel { get; set; }
        public virtual User User { get; set; }
    }
}
