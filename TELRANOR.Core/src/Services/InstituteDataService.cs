/*
 * Holds one InstituteRepository in a static field shared by all instances.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class InstituteDataService
    {
        static InstituteRepository instituteRepository = new InstituteRepository();

    }
}
