/*
 * Connects the menu to Facebook: it starts the SDK once, logs the player in, and shows their first
 * name and picture on a login panel. After login, CheckFBStates sends two separate Graph API
 * requests, one for the name and one for a 125x125 picture. Their callbacks fill the panel in
 * whatever order the replies arrive, and each one sends its request again on error. Share and
 * invite open Facebook dialogs after hiding the panel. TakeScreenShot captures the screen and
 * posts it to the player's photos without a preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using DaikonForge.DynamicFont;

public class FBholder : MonoBehaviour
{

	public GameObject pnlLogin;
	public dfButton btnLogin;

	public GameObject usrName;
	public GameObject usrImage;

	private Dictionary<string, string> profile;

	private CameraAudio cAudio;

	public RawImage screenhotUpload;
	public InputField porukaSS;
	
	public static string porukaMain;

	/// <summary>
	/// Static, so it keeps its value across scene loads and every FBholder instance; FB.Init runs
	/// once per session no matter how many holders call Awake.
	/// </summary>
	public static bool isFBInitialized = false;

	public dfButton fbFromLogin;
    public dfPanel pnlFbFromLogin;
    public static WWWForm formReference=null;
    void Awake()
	{
		if (!isFBInitialized) {
			FB.Init (SetInit, OnHideUnity);
			isFBInitialized = true;
		}
	}
	private void SetInit(){
		Debug.Log ("FB Init done.");
		if (FB.IsLoggedIn) {
			Debug.Log ("FB Logged In.");
        }
		
	}
	/// <summary>
	/// Passed to FB.Init as the hide callback; time is frozen while the game is hidden and resumed
	/// when it is shown again.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	public void FBlogin()
	{
		FB.Login ("email, user_friends", AuthCallback);
	}
	private void AuthCallback(FBResult result)
	{
		if (FB.IsLoggedIn) {
			Debug.Log ("FB login worked!");
            CheckFBStates (true);
            
		} else
		{
			Debug.Log ("FB login fail!");
			CheckFBStates (false);
           
		}
	}
	/// <summary>
	/// Both the login success path and CheckLogin come through here; when logged in it shows the
	/// panel first, then the two API replies fill in the name and picture.
	/// </summary>
	private void CheckFBStates(bool isLoggedIn){
		if(isLoggedIn){
			
			pnlLogin.GetComponent<dfPanel>().IsVisible=true;	
			FB.API("/me?fields=id,first_name", HttpMethod.GET, SetUserName);
			FB.API (Util.GetPictureURL ("me", 125, 125), HttpMethod.GET, SetProfilePicture);


        }else{

			pnlLogin.GetComponent<dfPanel>().IsVisible=false;	
			
		}
	}



	void SetProfilePicture(FBResult result) {
		// On error the same request is sent again with this method as its callback, so retries
		// repeat until a reply has no error.
		if (result.Error != null) {
			Debug.Log("problem getting profile picture");
			FB.API (Util.GetPictureURL ("me", 125, 125), HttpMethod.GET, SetProfilePicture);
			usrImage.GetComponent<dfTextureSprite>().Texture=result.Texture;
			// Let's just try again

		}
		else{

			usrImage.GetComponent<dfTextureSprite>().Texture=result.Texture;
		}

	}
	void SetUserName(FBResult result){
	
		if (result.Error != null) {
			Debug.Log("problem getting profile name");
			FB.API("/me?fields=id,first_name", HttpMethod.GET, SetUserName);
			// Let's just try again
			
		}
		else{
			Debug.Log("EUREKAAAA");
			// The reply's JSON becomes a string dictionary, and the greeting reads its first_name
			// key.
			profile=Util.DeserializeJSONProfile(result.Text);
			usrName.GetComponent<dfLabel>().Text="Hello, "+profile["first_name"];
		}
	}

	public void FacebookShare()
	{
		pnlLogin.GetComponent<dfPanel>().IsVisible=false;	
		// The challenge_brag value is the user id when logged in, otherwise "guest"; for a
		// logged-out player the link ends in "?challenge_brag=guest".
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
	}
	public void FacebookInvite()
	{
		pnlLogin.GetComponent<dfPanel>().IsVisible=false;	
		FB.AppRequest(
			message: "This game is awesome, come and join me!",
			to:null,
			filters:null,
			excludeIds:null,
			maxRecipients: null,
			data:string.Empty,
			title: "Invite your friends to join you.",
			callback: null
		);
	}

	/// <summary>
	/// A logged-in player gets the panel and a fresh name and picture request right away; otherwise
	/// FBlogin runs, and its AuthCallback reaches CheckFBStates later.
	/// </summary>
	public void CheckLogin(){
		if (FB.IsLoggedIn) {
			Debug.Log ("You're already logged in");
			pnlLogin.GetComponent<dfPanel>().IsVisible=true;
            CheckFBStates (true);
            
        } else {
			FBlogin();
        }
		
	}
	
	public void CloseFBPanel(){
		pnlLogin.GetComponent<dfPanel>().IsVisible=false;

    }
	void Start () {
	
		cAudio = FindObjectOfType (typeof(CameraAudio)) as CameraAudio;
	}
	
	public void ScreenshotFromMenu()
	{
		StartCoroutine(TakeScreenShot());
	}
	
   /// <summary>
   /// Static, so ScreenshotFromMenu starts it. Waiting for end of frame lets ReadPixels copy a
   /// fully rendered frame.
   /// </summary>
   public static IEnumerator TakeScreenShot()
    {
        yield return new WaitForEndOfFrame();
        
        // RGB24 with no mipmaps, sized to the current screen, so the PNG matches the display
        // resolution.
        var snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        snap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        snap.Apply();
              
        byte[] screenshot = snap.EncodeToPNG();
        // The texture is only needed for encoding, so it is destroyed once the PNG bytes exist.
        Destroy(snap);
        
        var wwwForm = new WWWForm();
        
        wwwForm.AddBinaryData("image", screenshot, "picture.png");
        
        // The PNG goes in the "image" form field, and the reply text is only logged.
        FB.API("me/photos", HttpMethod.POST, delegate (FBResult result) 
        {
            Debug.Log(result.Text);
        }, wwwForm);
    }
}
