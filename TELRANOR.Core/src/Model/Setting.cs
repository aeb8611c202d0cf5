/*
 * Static URL properties, each rebuilt from strhttp on every read, plus a few fixed external
 * addresses and identifiers and a group of per-instance bonus and tax rates. The model classes
 * read these statics, mostly apiURI, to build request URLs. Changing strhttp at startup therefore
 * redirects every later request and media path at once; strings built before the change keep the
 * old base.
 */
using System.Net.Http;

namespace TELRANOR.Core.Model
{
    public class Setting
    {
        /// <summary>
        /// Static and writable; no member of this class reads it.
        /// </summary>
        public static bool IsDebug = false;
        /// <summary>
        /// Each path below is appended directly, so this base must keep its trailing slash. The host
        /// that runs the app sets it (e.g. to a server on this machine).
        /// </summary>
        public static string strhttp = "https://portal.example/";

        /// <summary>
        /// With the default base this adds api/, so a caller appending Client/GetState targets the
        /// base followed by api/Client/GetState.
        /// </summary>
        public static string apiURI { get { return strhttp + "api/"; } }
        public static string payUMoneyPaymentURI { get { return strhttp + "secure.payu.in/_payment"; } }
        public static string selfieURI { get { return strhttp + "selfie/"; } }
        public static string promotionURI { get { return strhttp + "promotion/"; } }
        /// <summary>
        /// Returns the base itself, with no folder added.
        /// </summary>
        public static string commonAdvtURI { get { return strhttp; } }
        public static string clientAdvtURI { get { return strhttp + "clientdata/"; } }
        public static string videoURI { get { return strhttp + "videos/"; } }        
        public static string postMediaURI { get { return strhttp + "postmedia/"; } }
        public static string noticeMediaURI { get { return strhttp + "noticemedia/"; } }
        public static string practiceTestURI { get { return strhttp + "practicetest/"; } }
        /// <summary>
        /// Resolves to the same dnyImages/ folder as dnyImagesURI below, so editing one path does
        /// not move the other.
        /// </summary>
        public static string categoryImageURI { get { return strhttp + "dnyImages/"; } }
        public static string dnyContentURI { get { return strhttp + "DnyContent/"; } }
        public static string dnyImagesURI { get { return strhttp + "dnyImages/"; } }
        public static string townPagesURI { get { return strhttp + "townpages/"; } }
        public static string townMessageURI { get { return strhttp + "townmessage/"; } }
        public static string studentImageURI { get { return strhttp + "student/"; } }
        public static string townImagesURI { get { return strhttp + "townImages/"; } }
        public static string homeworkImagesURI { get { return strhttp + "homeworkImages/"; } }
        public static string supportTicketURI { get { return strhttp + "supportticket/"; } }
        public static string chapterQuestionURI { get { return strhttp + "chapterquestion/"; } }
        public static string chaptorContentURI { get { return strhttp + "chaptorContent/"; } }
        public static string schoolMediaURI { get { return strhttp + "schoolMedia/"; } }
        public static string onlineTestURI { get { return strhttp + "onlinetest/"; } }
        public static string reportPath { get { return strhttp + "reports/"; } }
        public static string vgCertificatePath { get { return strhttp + "vgcertificate/"; } }
        public static string scienceExhibitionMedia { get { return strhttp + "videosGMRT/"; } }
        public static string garjaMHVideo { get { return strhttp + "videosGarjaMH/"; } }
        public static string vidnyanGangaMedia { get { return strhttp + "videosVG/"; } }

        public static string scienceExhibitionSL { get { return strhttp + "203.0.113.10/schoolpdf/"; } }
        public static string garjaMHSL { get { return strhttp + "semedia/"; } }
        public static string vcardPath { get { return strhttp + "vcard/"; } }
        public static string chatRoomImages { get { return strhttp + "chatroom/"; } }
        public static string competitionURI { get { return strhttp + "competition/"; } }
        public static string resourseURI { get { return strhttp + "resourse/"; } }
        public static string officerMedia { get { return strhttp + "theofficermedia/"; } }
        public static string PaymentImage { get { return strhttp + "paymentImage/"; } }
        public static string GalravoImage { get { return strhttp + "galravoImage/"; } }
        public static string Banners { get { return strhttp + "banners/"; } }

        public static string VGMedia { get { return strhttp + "vgmedia/"; } }

        public static string Icon { get { return strhttp + "icons/"; } }

        /// <summary>
        /// Fixed rather than built from strhttp. It ends with ? so callers append query parameters
        /// directly.
        /// </summary>
        public static string DeepLinkUrl { get { return "https://links.example/link?"; } }

        /// <summary>
        /// Fixed return addresses that don't follow strhttp; changing the base leaves them as they
        /// are.
        /// </summary>
        public static string payUMoneySuccessURI { get { return "https://www.payumoney.com/mobileapp/payumoney/success.php"; } }
        public static string payUMoneyFailedURI { get { return "https://www.payumoney.com/mobileapp/payumoney/failure.php"; } }
        public static string payUMoneyKey { get { return "YOUR_PAYU_KEY"; } }
        public static string payUMoneySalt { get { return "YOUR_PAYU_SALT"; } }
        public static string payUMoneyServiceProvider { get { return "payu_paisa"; } }
        public static string ProductName { get { return "RalneBex"; } }

        /// <summary>
        /// Instance properties, unlike the static URLs above, so each Setting object has its own
        /// copies, which stay 0 until something assigns them.
        /// </summary>
        public decimal referralDownloadBonus { get; set; }
        public decimal referralSaleBonus { get; set; }
        public decimal referralPurchaseCashback { get; set; }
        public decimal referralDownloadCashBack { get; set; }
        public decimal downloadBonus { get; set; }
        public decimal GSTRate { get; set; }

        public static string appURI { get { return "https://bit.ly/3e2QQyB"; } }
        public static string appPackageName { get { return "com.example.learningapp"; } }
    }
}
