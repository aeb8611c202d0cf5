/*
 * Gives callers member operations over one static MemberRepository: support tickets and replies,
 * login and OTP flows, validation, referral codes, security keys and profile updates. Every method
 * except GetChavi forwards its arguments and returns the repository result unchanged. GetChavi
 * narrows the repository's list to a single Member or null.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class MemberDataService
    {
        /// <summary>
        /// Static, so a single MemberRepository is shared by every instance and every concurrent
        /// call.
        /// </summary>
        static MemberRepository userRepositary = new MemberRepository();

        public long SaveSupportTicket(SupportTicket supportTicket)
        {
            return userRepositary.SaveSupportTicket(supportTicket);
        }

        public List<SupportTicket> GetSupportTicketByMemberId(string securityKey,long languageId)
        {
            return userRepositary.GetSupportTicketByMemberId(securityKey, languageId);
        }

        /// <summary>
        /// Only mobileNo reaches the repository; the key and name slots receive empty strings. An
        /// empty list gives null, and with several matches only the first, in the repository's
        /// order, is returned. For example, with a list of two Members, index 0 comes back.
        /// </summary>
        public Member GetChavi(string securityKey, string mobileNo,string personName)
        {
            var lstMember = userRepositary.GetChavi("", mobileNo,"");

            if(lstMember.Count > 0)
            {
                return lstMember[0];
            }

            return null;
        }

        public long SaveSupportTicketReply(SupportTicketReply supportTicketReply)
        {
           return userRepositary.SaveSupportTicketReply(supportTicketReply);
        }

        public List<SupportTicketReply> GetReplyByTicketId(string securityKey, long ticketId)
        {
            return userRepositary.GetReplyByTicketId(securityKey, ticketId);
        }

        /// <summary>
        /// Only the mobile number is passed; no security key is involved.
        /// </summary>
        public bool ResendOTP(string mobileNo)
        {
            return userRepositary.ResendOTP(mobileNo);
        }
        public List<Member> GetCurrentAppVersion()
        {
            return userRepositary.GetCurrentAppVersion();
        }

        /// <summary>
        /// The mobile number and password are forwarded as given, with no trimming or hashing in
        /// this layer.
        /// </summary>
        public Member CheckLogin(string mobileNo,string password)
        {
            return userRepositary.CheckLogin(mobileNo, password);
        }
        public Member GetMemberById(string securityKey, long memberId)
        {
            return userRepositary.GetMemberById(securityKey, memberId);
        }

        public Member ValidateUser(Member member)
        {
            return userRepositary.ValidateUser(member);
        }

        /// <summary>
        /// The Member argument goes in whole, and whatever Member the repository produces comes
        /// back.
        /// </summary>
        public Member SendLoginOTP(Member member)
        {
            return userRepositary.SendLoginOTP(member);
        }

        public bool SaveSecurityKey(LDBSetting ldbSetting)
        {
           return userRepositary.SaveSecurityKey(ldbSetting);
        }

        /// <summary>
        /// The promo code is forwarded as given, and the repository's Member result is returned as
        /// is.
        /// </summary>
        public Member ValidateReferralCode(string promoCode)
        {
            return userRepositary.ValidateReferralCode(promoCode);
        }
        public bool UpdateMember(Member member)
        {
            return userRepositary.UpdateMember(member);
        }
    }
}
