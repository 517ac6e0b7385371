/*
 * Entity for a translation category. Translations starts as an empty set, so a new instance has a
 * non-null collection before anything is added.
 */
using System.Collections.Generic;

namespace NorlaNor.Windows.App.Data
{
    public class Category
    {
        public Category()
        {
            this.Translations = new HashSet<Translation>();
        }

        public int ID { get; set; }
        public string CategoryName { get; set; }
    
        public virtual ICollection<Translation> Translations { get; set; }
    }
}
