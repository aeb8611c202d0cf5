/*
 * Menu entry record whose only constructor sets id, name, image and role as strings. SecurityKey
 * is not set there and stays null until it is assigned.
 */
namespace TELRANOR.Core.Model
{
    public class TownMenu
    {
        #region properties
        public string SecurityKey { get; set; }
        public string MenuId { get; set; }
        public string MenuName { get; set; }
        public string MenuImage { get; set; }
        public string Role { get; set; }
        #endregion
        public TownMenu(string MenuId, string MenuName, string MenuImage, string Role)
        {
            this.MenuId = MenuId;
            this.MenuName = MenuName;
            this.MenuImage = MenuImage;
            this.Role = Role;
        }

    }
}
