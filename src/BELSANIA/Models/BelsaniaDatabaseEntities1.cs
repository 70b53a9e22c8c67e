/*
 * Entity Framework context, opened through the connection string named BelsaniaDatabaseEntities1,
 * that exposes users, hotels, comments and reservations as queryable sets.
 */
namespace BELSANIA.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class BelsaniaDatabaseEntities1 : DbContext
    {
        public BelsaniaDatabaseEntities1()
            : base("name=BelsaniaDatabaseEntities1")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Entity Framework from building a model from these classes, so
            // the mapping must come with the named connection.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Hotel> Hotels { get; set; }
        public virtual DbSet<Comment> Comments { get; set; }
        public virtual DbSet<Reservation> Reservations { get; set; }
    }
}
