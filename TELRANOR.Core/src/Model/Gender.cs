using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Gender id and name. The ids match TELRANOR.Core.Enum.Lists.Gender.
    /// </summary>
    public class Gender
    {
        public long GenderId { get; set; }
        public string GenderName { get; set; }

        /// <summary>
        /// Fixed list in display order: Male, Female, Transgender (ids 1, 2, 3 as in Lists.Gender).
        /// </summary>
        public List<Gender> GetGender()
        {
            List<Gender> lstGender = new List<Gender>();
            lstGender.Add(new Gender { GenderId = (long)Enum.Lists.Gender.Male, GenderName = "Male" });
            lstGender.Add(new Gender { GenderId = (long)Enum.Lists.Gender.Female, GenderName = "Female" });
            lstGender.Add(new Gender { GenderId = (long)Enum.Lists.Gender.Trans_Gender, GenderName = "Transgender" });
            return lstGender;
        }
    }
}
