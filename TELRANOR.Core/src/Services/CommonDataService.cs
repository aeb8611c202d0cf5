/*
 * Passes each error-log entry straight to one static CommonRepository and returns its boolean
 * result unchanged, with no validation or retry here.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class CommonDataService
    {
        static CommonRepository commonRepository = new CommonRepository();
        public bool SaveErrorLog(string securityKey, string error, string errorOn, string functionName)
        {
            return commonRepository.SaveErrorLog(securityKey, error, errorOn, functionName);
        }
    }
}
