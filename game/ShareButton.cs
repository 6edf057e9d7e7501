/*
 * On click, either opens url directly (None) or escapes it and appends it as a query parameter to
 * the chosen network's share page.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour
{
    private string FACEBOOK_ADDRESS = "https://www.facebook.com/sharer/sharer.php";
    private string TWITTER_ADDRESS = "https://twitter.com/home";
    private string PLUS_ADDRESS = "https://plus.google.com/share";
    public enum Social
    {
        None,
        Facebook,
        Twitter, 						  
        Plus
    };
    
    public Social social = Social.None;
    public string url;
    
    /// <summary>
    /// EscapeURL percent-encodes the value so that any ? or &amp; inside it does not break the
    /// outer query string.
    /// </summary>
    private void ShareToPlus(string url) {
         Application.OpenURL(PLUS_ADDRESS + "?url=" + WWW.EscapeURL(url));
    }
     
    private void ShareToFacebook(string url) {
         Application.OpenURL(FACEBOOK_ADDRESS + "?u=" + WWW.EscapeURL(url));
    }
     
    private void ShareToTwitter(string textToDisplay) {
         Application.OpenURL(TWITTER_ADDRESS + "?status=" + WWW.EscapeURL(textToDisplay));
    }
    
    private void GoTo(string url) {
        Application.OpenURL(url);
    }
 
    public void OnMouseDown(){
        switch (social)
        {
            case Social.Facebook: ShareToFacebook(url); break;
            // For this option the field goes in as the status text rather than as a url parameter.
            case Social.Twitter: ShareToTwitter(url); break;
            case Social.Plus: ShareToPlus(url); break;
            case Social.None: GoTo(url); break;
            default: break;
        }
    	
    }
    
    
}
