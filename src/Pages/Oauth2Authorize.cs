namespace CALRIBEX.LANVARO.Pages
{
    /// <summary>
    /// The OAuth2 authorize page; APIModule registers its embedded markup
    /// (Web/Pages/OAuth2/Oauth2Authorize.aspx) from this assembly.
    /// </summary>
    public class Oauth2Authorize : System.Web.UI.Page
    {
    }
}
