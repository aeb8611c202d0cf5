/*
 * Forwards content lookups to one static ContentRepository shared by all instances: child titles
 * under a parent id, content for a title and candidate, and the daily tonic for a date and
 * language.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class ContentDataService
    {
        static ContentRepository contentRepository = new ContentRepository();
        /// <summary>
        /// Unlike the other lookups here, this call takes no security key.
        /// </summary>
        public List<ContentTitle> GetChildTitles(long parentId)
        {
            return contentRepository.GetChildTitles(parentId);
        }

        public Content GetContentById(string securityKey,long titleId, long candidateId)
        {
            return contentRepository.GetContentById(securityKey,titleId, candidateId);
        }

        /// <summary>
        /// The date stays a string and is not parsed here, so its format must suit the repository.
        /// </summary>
        public DailyBrainTonic GetDBT(string securityKey, string date, int languageId)
        {
            return contentRepository.GetDBT(securityKey, date, languageId);
        }
    }
}
