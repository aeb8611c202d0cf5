/*
 * Plain category record holding a numeric id and a display name for support tickets.
 */
using System;
namespace TELRANOR.Core.Model
{
    public class SupportTicketCategory
    {
        #region properties
        public Int64 Category_Id { get; set; }
        public string Category_Name { get; set; }
        #endregion
    }
}
