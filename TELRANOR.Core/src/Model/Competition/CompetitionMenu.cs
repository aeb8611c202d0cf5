/*
 * Carries one menu entry of a competition. It has no behaviour and is filled by JSON
 * deserialization, for example as an element of CompetitionActivity.lstMenu.
 */
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TELRANOR.Core.Model.Competition
{
    public class CompetitionMenu
    {
        public string SecurityKey { get; set; }
        public long MenuId { get; set; }
        public string MenuName { get; set; }
        public string ImageName { get; set; }
        public string Role { get; set; }
        public string MenuKey { get; set; }
        public string Link { get; set; }
    }
}
