/*
 * Entity Framework context over the local database, exposing tables for app properties,
 * categories, translation history and translations.
 */
using System.Data.Entity;

namespace NorlaNor.Windows.App.Data
{
    public class LocalDataStore : DbContext
    {
        /// <summary>
        /// "name=LocalDataStore" makes Entity Framework read the connection string of that name
        /// from the application configuration.
        /// </summary>
        public LocalDataStore()
            : base("name=LocalDataStore")
        {
        }
    
        /// <summary>
        /// Throwing here blocks Code First model building, so this context only works with a model
        /// defined outside code and referenced through its connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new System.Data.Entity.Infrastructure.UnintentionalCodeFirstException();
        }

        /// <summary>
        /// Initialize object with given connection string.
        /// </summary>
        /// <param name="connectionString"></param>
        public LocalDataStore(string connectionString)
            : base(connectionString)
        {

        }
    
        public DbSet<AppProperty> AppProperties { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<TranslateHistory> TranslateHistories { get; set; }
        public DbSet<Translation> Translations { get; set; }
    }
}
