namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Institute (society) record; only the id is set when sent with a school or director.
    /// </summary>
    public class Institute
    {
        public long InstituteId { get; set; }
    }
}
