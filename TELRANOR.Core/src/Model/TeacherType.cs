/*
 * Plain teacher type record with a numeric id, its type name and a security key field.
 */
using System;
namespace TELRANOR.Core.Model
{
    public class TeacherType
    {
        #region properties
        public string SecurityKey { get; set; }
        public long TeacherTypeId { get; set; }
        public String Type { get; set; }
        #endregion
    }
}
