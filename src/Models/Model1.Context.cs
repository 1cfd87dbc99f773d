/*
 * Entity Framework context with one set per model table; the repository opens a short-lived
 * instance for each query or save.
 */
namespace studentPortal.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities1 : DbContext
    {
        public Database1Entities1()
            : base("name=Database1Entities1")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Code First from inferring the model by convention, so a mapped
            // model must be supplied some other way.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<user> users { get; set; }
        public DbSet<educationAndexperience> educationAndexperiences { get; set; }
        public DbSet<group> groups { get; set; }
        public DbSet<post> posts { get; set; }
        public DbSet<comment> comments { get; set; }
        public DbSet<like> likes { get; set; }
    }
}
