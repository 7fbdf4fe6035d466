namespace Core.Notifications
{
    /// <summary>
    /// A "new" badge for one item (id) in a category, shown until read.
    /// </summary>
    public class Notification
    {
        public string id;
        public string category;

        public Notification(string id, string category)
        {
            this.id = id;
            this.category = category;
        }
    }
}
