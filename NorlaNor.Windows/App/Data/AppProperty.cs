/*
 * Entity row holding one named application property as a string value.
 */
namespace NorlaNor.Windows.App.Data
{
    public class AppProperty
    {
        public int ID { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
    }
}
