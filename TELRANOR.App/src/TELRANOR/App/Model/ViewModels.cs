/*
 * Four plain settable fields of one notification; nothing here checks them, so strings may stay
 * null.
 */
namespace TELRANOR.Core.Models.ViewModels
{
    /// <summary>
    /// A message for App.OpenNotification.
    /// </summary>
    public class NotificationMessage
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public int NotificationOnID { get; set; }
        public string TilteColor { get; set; }
    }
}
