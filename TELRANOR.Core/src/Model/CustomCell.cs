/*
 * Holds a single text value, Testo, with no other data or behaviour.
 */
namespace TELRANOR.Core.Model
{
    public class CustomCell
    {
        public string Testo { get; set; }
    }
}
