/*
 * Returns the learning videos for an admission by forwarding the key and admission id to one
 * static LearningVideoRepository shared by all instances.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class LearningVideoDataService
    {
        static LearningVideoRepository learningVideoRepository = new LearningVideoRepository();

        public List<LearningVideo> GetLearningVideo(string securityKey, long admissionId)
        {
            return learningVideoRepository.GetLearningVideo(securityKey, admissionId);
        }

    }
}
