/*
 * Turns marked-up notice text into HTML and sends share requests through the platform share sheet.
 * formatText HTML-encodes the input, then swaps fixed asterisk markers for colour spans,
 * underline, italic and anchor tags, and newlines for <br />. Each share method builds a deep link
 * by appending a key=value pair to Setting.DeepLinkUrl and composes a message from the model it is
 * given. It then passes the link, title and message to the static ShareUri. GetHtmlContentAsync is
 * a separate helper that downloads a page body as a string, giving null on HTTP request errors.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using TELRANOR.Core.Model;
using SQLite;
using TELRANOR.Core.Helper;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using TELRANOR.App.LocalDatabase;
using TELRANOR.Core.Services;
using TELRANOR.Core.Model.IASHonar;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Helper
{
    /// <summary>
    /// Holds no fields. Each member works only from its arguments, Setting.DeepLinkUrl and, in
    /// InviteFriend, App.Member.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Encoding has to come first. It turns any &lt;, &gt; or &amp; typed in the notice into
        /// entities, so only the tags inserted below become markup. The asterisk markers pass
        /// through encoding unchanged, so the replacements still find them.
        /// </summary>
        public string formatText(string strNotice)
        {
            strNotice = WebUtility.HtmlEncode(strNotice);

            //Text - Bold Blue & Red
            strNotice = strNotice.Replace("*SB*", "<span style='color: blue'>");
            // *EB*, *ER* and *EG* all map to the same </span>, so any of them closes whichever
            // colour span is open.
            strNotice = strNotice.Replace("*EB*", "</span>");

            strNotice = strNotice.Replace("*SR*", "<span style='color: red'>");
            strNotice = strNotice.Replace("*ER*", "</span>");

            strNotice = strNotice.Replace("*SG*", "<span style='color: #006400'>");  //DarkGreen
            strNotice = strNotice.Replace("*EG*", "</span>");

            strNotice = strNotice.Replace("*SU*", "<u>");
            strNotice = strNotice.Replace("*EU*", "</u>");

            strNotice = strNotice.Replace("*SI*", "<i>");
            strNotice = strNotice.Replace("*EI*", "</i>");


            //Hyeprlink
            int iOccurrences = Regex.Matches(strNotice, @"\*SL\*").Count;
            // The count is taken once, before the loop. Each pass rewrites only the first
            // remaining *SL*, removing the marker and opening an anchor. For example, "*SL*ab*EL*"
            // gives start 4, end 6 and result "ab", and becomes "<a href='ab'
            // target='_blank'>ab*EL*". The address stays in place as the visible link text.
            for (int n = 0; n < iOccurrences; n++)
            {
                //Get Link
                int start = strNotice.IndexOf("*SL*") + "*SL*".Length;
                int end = strNotice.IndexOf("*EL*", start);
                // A *SL* with no later *EL* stops the loop, so that marker and every *SL* after it
                // stay as literal text.
                if (end < 0)
                    break;
                // The text is already HTML-encoded, so a quote inside the link appears as &#39;
                // and cannot end the href attribute.
                String result = strNotice.Substring(start, end - start);

                strNotice = strNotice.Substring(0, start - "*SL*".Length) + "<a href='" + result + "' target='_blank'>" + strNotice.Substring(start);
            }
            // Closing markers are replaced only after the loop, because the loop searches for *EL*
            // to find where each address ends.
            strNotice = strNotice.Replace("*EL*", "</a>");


            //New Line

            strNotice= strNotice.Replace("\n", "<br />");
            return strNotice;
        }
        /// <summary>
        /// Every deep-link share method below ends here. The message goes in as the text, the title
        /// as the sheet title and the link as a separate URI, and the call awaits
        /// Share.RequestAsync.
        /// </summary>
        public static async Task ShareUri(string uri, string title, string message)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = message,
                Title = title,
                Uri = uri
            });
        }

        public async Task ShareText(string title, string message)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = message,
                Title = title
            });
        }

        /// <summary>
        /// ShareFile takes a local file path, so imageUrl has to name a file on the device for the
        /// share to work.
        /// </summary>
        public async Task ShareImage(string title, string imageUrl)
        {
            await Share.RequestAsync(new ShareFileRequest
            {
                Title = title,
                File = new ShareFile(imageUrl)
            });
        }

        /// <summary>
        /// The link uses the gm= key with the entry's ProjectId; for example, ProjectId 42 gives
        /// DeepLinkUrl + "gm=42".
        /// </summary>
        public async Task ShareVideoLinkWP(TELRANOR.Core.Model.Competition.ParticipantEntry selVideo)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "gm=" + selVideo.ProjectId.ToString();
            string participantNames = selVideo.ParticipantNames;
            if (participantNames != "")
            {
                // The last two characters of ParticipantNames are cut, so "A, B, " becomes "A, B".
                // An empty string skips the cut.
                participantNames = participantNames.Substring(0, participantNames.Length - 2);
            }
            string message = "";
            message = message + "*My Name:* " + participantNames + " \n";
            message = message + "*गर्जा महाराष्ट्र - महाराष्ट्राची गौरव गाथा* या महाराष्ट्राबद्दल अभिमान वाढविणाऱ्या आणि महाराष्ट्राची विविधांगी माहिती देणाऱ्या राज्यस्तरीय स्पर्धेतील माझ्या व्हिडीओला जास्तीत जास्त views आणि rating मिळवून देण्यासाठी  खालील link वर click करून rating द्यावे ही विनंती.. (आपल्याकडे *RalneBex* हे मोबाईल ऍप नसेल तर पहिले ते इन्स्टॉल होईल त्यानंतर आपल्याला रेटिंग देता येईल.)\n\n";
            message = message + "*Video Title:* " + selVideo.ProjectTitle + " \n";
            message = message + "*Organized by:* Northbridge Learning Trust, Pune\n\n";

            // The link appears both inside the message text and as the Uri of the share request.
            message = message + "Link: " + videoUriLink + "\n\n";
            message = message + "I am requesting you to help me to get more & more views and ratings to my video performance in State-level competition *Garja Maharashtra : Glorious Stories of Maharashtra* by clicking on above link (If you don't have mobile app *RalneBex* then it will install first then you can give rating) \n\n";
            message = message + "*Kindly give ratings & share*\n";
            message = message + "- Kindly give ratings and kindly share this message with more friends.\n";
            message = message + "- Ratings द्या आणि आपल्या जास्तीत जास्त मित्रांसोबत हा मेसेज share करा\n";
            await ShareUri(videoUriLink, "गर्जा महाराष्ट्र - महाराष्ट्राची गौरव गाथा 2023",
                    message);
        }

        

        public async Task ShareScienceExhibitionProject(TELRANOR.Core.Model.ScienceExhibition.ScienceProject selProject)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "gmrt=" + selProject.ProjectId.ToString();
            int i = 0;
            string participantNames = "";
            foreach (var v in selProject.lstParticipant)
            {
                // Each name is followed by ", ". For participants A and B this gives "A, B, "
                // (length 6), which the trim below cuts to length 4: "A, B".
                participantNames = participantNames + v.FullName + ", ";
                i++;
            }
            // The trailing ", " is cut; a project with no participants shares an empty name.
            participantNames = participantNames.Substring(0, Math.Max(0, participantNames.Length - 2));

            var message = "";

            // The school name and town are read from SchoolReg, so SchoolReg must be set or
            // building the text throws.
            message = "*" + participantNames + "* " +
                      "from school/college *" + selProject.SchoolReg.SchoolName + " (" + selProject.SchoolReg.SchoolTown + ")*" +
                      " participated in *GMRT Virtual Science Exhibition 2024* organized by " +
                      "*GMRT (NCRA - TIFR)*, Pune and *Northbridge Learning Trust*, Pune. " +
                      "Please click on following link and *view project video* and *give your rating* to project. \n " +
                      "*Project Name:* " + selProject.ProjectTitle;

            await ShareUri(videoUriLink, "GMRT Virtual Science Day 2024",
                    message);
        }

        /// <summary>
        /// Differs from ShareScienceExhibitionProject only in the vgId= key, the 2023 wording and
        /// the share title.
        /// </summary>
        public async Task ShareVGScienceExhibitionProject(TELRANOR.Core.Model.ScienceExhibition.ScienceProject selProject)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "vgId=" + selProject.ProjectId.ToString();
            int i = 0;
            string participantNames = "";
            foreach (var v in selProject.lstParticipant)
            {
                participantNames = participantNames + v.FullName + ", ";
                i++;
            }
            // Same trimming as the 2024 exhibition share: a project with no participants shares an empty name.
            participantNames = participantNames.Substring(0, Math.Max(0, participantNames.Length - 2));

            var message = "";

            message = "*" + participantNames + "* " +
                      "from school/college *" + selProject.SchoolReg.SchoolName + " (" + selProject.SchoolReg.SchoolTown + ")*" +
                      " participated in *GMRT Virtual Science Exhibition 2023* organized by " +
                      "*GMRT (NCRA - TIFR)*, Pune and *Northbridge Learning Trust*, Pune. " +
                      "Please click on following link and *view project video* and *give your rating* to project. \n " +
                      "*Project Name:* " + selProject.ProjectTitle;

            await ShareUri(videoUriLink, "GMRT Virtual Science Day Exhibition 2023",
                    message);
        }

        /// <summary>
        /// The link carries AssignmentId while the text quotes AssignmentNo, so the id in the link
        /// and the number shown to recipients come from separate fields.
        /// </summary>
        public async Task ShareAssignmentChallange(AssignmentChallange challange)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "a=" + challange.AssignmentId.ToString();

            var message = "";

            // Participant.FullName is read once for each language block, so Participant must be
            // non-null.
            message ="*मी " +challange.Participant.FullName+".* मी *दि ऑफिसर या शालेयजीवनापासूनच स्पर्धा परीक्षा रुजविणाऱ्या स्पर्धेत* "+
                "Assignment Challenge तयार केले आहे. " +
                "(Assignment No:"+challange.AssignmentNo.ToString()+"). त्यात १० प्रश्न विचारले आहेत. "+
                "मी दिलेले challenge तुम्हीही स्वीकारा आणि सोडवा. बघा किती points मिळतात आणि किती Time bonus मिळतो ते. \n "+
                "खालील लिंक वर click करून RalneBex App download करा आणि "+
                "आणि माझे assignment challenge सोडवा. \n "+
                "*I am "+challange.Participant.FullName+".*  I have created the Assignment Challenge in *The Officer Competition which "+
                "inculcates Competitive Exam* from school days. (Assignment No: "+challange.AssignmentNo.ToString()+").  "+
                "It has 10 questions. You please accept my given challenge and do solve it. "+
                "Let's check,  how many points you get and how much time bonus.\n "+
                "Download the RalneBex App by clicking on the link below and solve my assignment challenge.";

            await ShareUri(videoUriLink, "The Officer - inculcates Competitive Exam",
                    message);
        }

        /// <summary>
        /// Builds its link with the a= key, the same one ShareAssignmentChallange uses, here filled
        /// with TeacherChallengeId.
        /// </summary>
        public async Task ShareTeacherChallange(TeacherChallenge challange)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "a=" + challange.TeacherChallengeId.ToString();

            var message = "";


            await ShareUri(videoUriLink, "The Officer - inculcates Competitive Exam",
                    message);
        }

        /// <summary>
        /// The referral code appears twice: as the ref= value in the link, and quoted in the text
        /// for entry at registration.
        /// </summary>
        public async Task ShareMemberReferralCode(Member member)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "ref=" + member.ReferralCode;

            var message = "";
            message = "Download RalneBex for *nurtures curiosity, creativity, knowledge beyond textbooks & soft skills* " +
               "in your children. Please put *"+member.ReferralCode+"* this referral code when you register.";

            await ShareUri(videoUriLink, "RalneBex referral download link", message);
        }

        /// <summary>
        /// The ref= code comes from the member argument, but the sender's name is read from
        /// App.Member.SelectedStudent, so that must be set when this runs.
        /// </summary>
        public static async Task InviteFriend(Member member)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "ref=" + member.ReferralCode;

            var message = "";
            message = "Dear Friend \n " +
                "I am "+App.Member.SelectedStudent.FullName+" refer you RalneBex android mobile app.  "+
                "This app is very helpful for academic study as well as *nurtures curiosity, creativity, knowledge beyond textbooks & soft skills* "+
                " You can download it clicking on link.";

            await ShareUri(videoUriLink, "Invite friend", message);
        }

        /// <summary>
        /// School codes use the s= key, which keeps them apart from member referral codes sent
        /// under ref=.
        /// </summary>
        public async Task ShareSchoolReferralCode(School school)
        {
            string videoUriLink = TELRANOR.Core.Model.Setting.DeepLinkUrl + "s=" + school.ReferralCode;

            var message = "";
            message = "Download RalneBex for *nurtures curiosity, creativity, knowledge beyond textbooks & soft skills* " +
               "in your children. It is free for you.";

            await ShareUri(videoUriLink, "Invite Friend", message);

        }

        /// <summary>
        /// Creates and disposes its own HttpClient on each call. Only HttpRequestException is
        /// caught, writing a console line and returning null. Other failures, such as a cancelled
        /// or timed-out request, reach the caller.
        /// </summary>
        public static async Task<string>? GetHtmlContentAsync(string url)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    return await client.GetStringAsync(url);
                }
                catch (HttpRequestException e)
                {
                    Console.WriteLine("Request error: " + e.Message);
                    return null;
                }
            }
        }

       

    }
}
