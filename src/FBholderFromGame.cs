/*
 * Runs Facebook actions from inside a game. Share and invite need a logged-in player and start a
 * login otherwise. Each of share, invite and screenshot upload gives 2 coins to the Shop, once per
 * component lifetime, since Start clears the flags. Screenshot sharing has two steps.
 * ScreenshotFromGame captures the screen into a preview and a stored form, and starts a loop that
 * copies the typed message into a second label. ShareIT then posts that form with the message,
 * while CancelShareIT drops it. Both stop the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using DaikonForge.DynamicFont;
public class FBholderFromGame : MonoBehaviour {
    public dfPanel pnlFacebook;
    private GameManager manager;
    private WWWForm formReference = null;
    public dfPanel pnlScreenshot;
    public dfTextureSprite screenshotPreview;
    public dfTextbox porukaSS;

    public dfLabel doubleText;

    private Shop shopRef;
    /// <summary>
    /// One flag per reward; Start resets all three.
    /// </summary>
    private bool inviteCoinsGiven;
    private bool shareCoinsgiven;
    private bool screenshotCoinsGiven;

    /// <summary>
    /// A single enumerator made in Start, so ScreenshotFromGame starts the same instance that
    /// ShareIT and CancelShareIT stop.
    /// </summary>
    private IEnumerator cloneRef;

    public void FacebookShareFromGame()
    {
        if (FB.IsLoggedIn)
        {
            FB.Feed(
               toId: string.Empty,
               link: "http://apps.facebook.com/" + FB.AppId + "/?challenge_brag=" + (FB.IsLoggedIn ? FB.UserId : "guest"),
               linkName: "Check this game out!",
               linkCaption: "I'm playing awesome Parkour Cube!",
               linkDescription: string.Empty,
               picture: "https://media.example/img2/512.png",
               mediaSource: string.Empty,
               actionName: string.Empty,
               actionLink: string.Empty,
               reference: string.Empty,
               properties: null,
               callback: null

               );

            if (!shareCoinsgiven)
            {
                shopRef.Coins += 2;
                shareCoinsgiven = true;
            }
        }
        else
        {
            // The share itself is not retried after this login, and no coins are given; the player
            // must press share again.
            FB.Login("email, user_friends", AuthCallback);
        }
        

       
    }
    public void FacebookInviteFromGame()
    {
        if (FB.IsLoggedIn)
        {
            FB.AppRequest(
               message: "This game is awesome, come and join me!", 
               to: null,
               filters: null, 
               excludeIds: null, 
               maxRecipients: null, 
               data: string.Empty, 
               title: "Invite your friends to join you.",
               callback: null

               );
            if (!inviteCoinsGiven)
            {
                
                shopRef.Coins += 2;
                inviteCoinsGiven=true;
            }
            
        }
        else
        {

            FB.Login("email, user_friends", AuthCallback);
        }
       
    }
    private void AuthCallback(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("Sunce li ti tvoje");
        

        }
        else
        {
            Debug.Log("......");
         
        }
    }
    public void ShowHidePanel(){
		if(pnlFacebook.IsVisible){
			Time.timeScale=1;
			pnlFacebook.IsVisible=false;
		}else{
			// A tiny non-zero scale pauses play but still lets scaled waits such as CloneText's
			// advance.
			Time.timeScale=0.001f;
			pnlFacebook.IsVisible=true;
		}
	}
	void Start () {
		manager = FindObjectOfType (typeof(GameManager)) as GameManager;
        shopRef = FindObjectOfType(typeof(Shop)) as Shop;
        inviteCoinsGiven = false;
        shareCoinsgiven = false;
        screenshotCoinsGiven = false;
        cloneRef = CloneText();
	}
	
	public IEnumerator TakeScreenShotFromGame(){
        pnlScreenshot.IsVisible=false;
        // Both panels are hidden before waiting for end of frame, so they are absent from the
        // captured image.
        pnlFacebook.IsVisible=false;
        yield return new WaitForEndOfFrame();
	
		var snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		snap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		snap.Apply();
			
		byte[] screenshot = snap.EncodeToPNG();
        // The texture is kept alive here because the preview sprite displays it.
        screenshotPreview.GetComponent<dfTextureSprite>().Texture=snap;
		pnlScreenshot.IsVisible=true;

		var wwwForm = new WWWForm();
        
        wwwForm.AddBinaryData("image", screenshot, "picture.png");
        // Kept for ShareIT, which needs this coroutine to have finished so the form exists.
        formReference=wwwForm;
	}
   

    public void ShareIT()
    {
        // The typed message is added as the "name" field next to the "image" bytes set during
        // capture.
        formReference.AddField("name",porukaSS.Text);
        FB.API("me/photos", HttpMethod.POST, delegate (FBResult result)
        {
            Debug.Log(result.Text);
        }, formReference);
        // Time is restored to normal speed even though the Facebook panel is shown again below.
        Time.timeScale = 1;
        if (!screenshotCoinsGiven)
        {
            shopRef.Coins += 2;
            screenshotCoinsGiven = true;
        }

        pnlScreenshot.IsVisible=false;
        
        pnlFacebook.IsVisible=true;
        StopCoroutine(cloneRef);
    }
    public void CancelShareIT()
    {
        pnlScreenshot.IsVisible = false;
        pnlFacebook.IsVisible = true;
        StopCoroutine(cloneRef);

    }
    public void ScreenshotFromGame()
    {
        StartCoroutine(TakeScreenShotFromGame());
        // The capture and the text-copy loop run together while the preview is open.
        StartCoroutine(cloneRef);
    }
    private IEnumerator CloneText()
    {
        while (true) {
            // The wait scales with timeScale, so it is about 0.3 real seconds either way: 0.3 at
            // scale 1, and 0.0003 scaled seconds at 0.001.
            yield return new WaitForSeconds(Time.timeScale * 0.3f);
            doubleText.Text = porukaSS.Text;
        }
    }
    
}
