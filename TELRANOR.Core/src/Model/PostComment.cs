/*
 * Plain data for one comment: the post it belongs to, its own id, the author's candidate id and
 * name, its text and its creation time.
 */
using System;

namespace TELRANOR.Core.Model
{   
    public class PostComment
    {        
        public string SecurityKey { get; set; }        
        public long  PostId { get; set; }        
        public long CommentId { get; set; }         
        public long CandidateId { get; set; }        
        public DateTime CreateDate { get; set; }        
        public string Comment { get; set; }      
        public string CandidateName { get; set; }
    }
}
