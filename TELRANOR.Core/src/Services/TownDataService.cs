/*
 * Handles town features through a TownRepository: messages by town, villages by pincode and
 * language, citizens by town, and saving members, approving citizens and posting messages. Each
 * method forwards its arguments and returns the repository result unchanged.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class TownDataService
    {
        /// <summary>
        /// Unlike the other services, this is an instance field, so each TownDataService creates
        /// and uses its own TownRepository.
        /// </summary>
        TownRepository townRepository = new TownRepository();

        public List<TownMessage> GetMessageByTown(string securityKey, long townId)
        {
            return townRepository.GetMessageByTown(securityKey, townId);
        }

        public List<Village> GetTownbyPincode(string securityKey, string pincode, long languageId)
        {
            return townRepository.GetTownbyPincode(securityKey, pincode, languageId);
        }

        public List<TownMember> GetCitizenByTownId(string securityKey, long townId)
        {

            return townRepository.GetCitizenByTownId(securityKey, townId);
        }

        public bool SaveTownMember(TownMember townMember)
        {
            return townRepository.SaveTownMember(townMember);
        }

        /// <summary>
        /// Approval takes the whole TownMember, and only a boolean comes back.
        /// </summary>
        public bool ApproveCitizen(TownMember townMember)
        {
            return townRepository.ApproveCitizen(townMember);
        }

        public bool SaveTownMessage(TownMessage townMessage)
        {
            return townRepository.SaveTownMessage(townMessage);
        }
    }
}
