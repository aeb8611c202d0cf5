/*
 * Forwards ATL question reads and saves to one static ATLRepository and returns its results
 * unchanged, with no checks in this layer.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class ATLDataService
    {
        /// <summary>
        /// Static, so one ATLRepository is created at type initialization and shared by every
        /// ATLDataService instance.
        /// </summary>
        static ATLRepository atlRepository = new ATLRepository();
      
        public List<ATLQuestion> GetQuestionsByAdmissionId(string securityKey, long admissionId)
        {
            return atlRepository.GetQuestionsByAdmissionId(securityKey, admissionId);
        }

        public bool SaveATLQuestion(ATLQuestion question)
        {
            return atlRepository.SaveATLQuestion(question);
        }

    }
}
