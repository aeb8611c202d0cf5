/*
 * Plain data for one like on a post, recording who liked it, by candidate id and name, and when.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class PostLike
    {
        public string SecurityKey { get; set; }        
        public long PostId { get; set; }        
        public long LikeId { get; set; }        
        public long CandidateId { get; set; }   
        public DateTime CreateDate { get; set; }      
        public string CandidateName { get; set; }
       
    }
}
