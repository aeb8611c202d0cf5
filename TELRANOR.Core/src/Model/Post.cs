/*
 * Plain post data with no behavior: identifiers, a PostCategory value, title, text, a video file
 * name, and nested lists of comments, images and likes.
 */
using static TELRANOR.Core.Enum.Lists;

using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{   
    public class Post
    {
        public string SecurityKey { get; set; }        
        public long PostId { get; set; }
        public long CandidateId { get; set; }
        public DateTime CreateDate { get; set; }
        public  PostCategory PostCategoryId { get; set; }
        public long InstituteId { get; set; }        
        public string Title { get; set; }
        public string Discription { get; set; }
        public string VideoFileName { get; set; }        
        public List<PostComment> lstComments { get; set; }        
        public List<PostImage> lstImages { get; set; }        
        public List<PostLike> lstLikes { get; set; }
        /// <summary>
        /// TotalLikes and TotalComments are stored fields, not computed from lstLikes or
        /// lstComments, so they can differ from the list counts.
        /// </summary>
        public int TotalLikes { get; set; }
        public int TotalComments { get; set; }
        public string PostedBy { get; set; }
        public string Category { get; set; }
    }
}
