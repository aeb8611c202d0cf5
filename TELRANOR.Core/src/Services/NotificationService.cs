/*
 * Reads client messages for the member identified by a security key through one static
 * NotificationRepository. One call returns all notifications and the other returns only the unseen
 * ones.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class NotificationService
    {
        static NotificationRepository notificationRepositary = new NotificationRepository();

        public List<ClientMsg> GetMemberNotification(string securityKey)
        {
            return notificationRepositary.GetMemberNotification(securityKey);
        }

        /// <summary>
        /// Nothing here marks messages as seen, so calling this twice gives whatever the repository
        /// returns each time.
        /// </summary>
        public List<ClientMsg> GetUnseenMemberNotification(string securityKey)
        {
            return notificationRepositary.GetUnseenMemberNotification(securityKey);
        }
    }
}
