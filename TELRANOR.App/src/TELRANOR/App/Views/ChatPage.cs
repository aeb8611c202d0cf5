namespace TELRANOR.App.Views;

/// <summary>
/// The flyout's "About Brightwater Academy (ZENRANIA)" page. Nothing here shows more of it than
/// that entry, so it shows its content like the entries beside it, under the key of its icon
/// (about_zenrania.svg): Setting.dnyContentURI + "about_zenrania.htm".
/// </summary>
public class ChatPage : DisplayHTMLPage
{
    public ChatPage()
    {
        pageKey = "about_zenrania";
    }
}
