/*
 * Event payload carrying a title and a message string, with no logic.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
