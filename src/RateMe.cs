/*
 * Star-rating panel: enabling it lights four stars, and clicking or hovering a star lights the
 * stars up to that one and picks the contact or rate sprite. OnRate opens an email draft for two
 * stars or fewer, otherwise the store page, then hides the panel and restores the GameManager
 * panels.
 */
using UnityEngine;

public class RateMe : MonoBehaviour {
	
	private int Starval;
	public UISprite rateSprite;
	public UISprite[] StarSprites;
	public GameObject RateButton;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		RateButton.SetActive(true);
		Starval=4;
		if(Starval<=2)
			rateSprite.spriteName = "contact";
		else
			rateSprite.spriteName = "rate";
		
		for(int count =0; count < Starval; count++)
		{
			StarSprites[count].spriteName = "yellow star";
		}
		for(int count =Starval; count < StarSprites.Length; count++)
		{
			StarSprites[count].spriteName = "dull star";
		}
	}

	void OnStar(GameObject button)
    {
		OnStarHover(button);
	}

	void OnStarHover(GameObject button)
	{
		RateButton.SetActive(true);
		// Star objects must be named by their number; a star named 3 lights StarSprites 0 to 2 and
		// dims the rest. A non-numeric name throws FormatException.
		Starval =int.Parse( button.name);
		if(Starval<=2)
			rateSprite.spriteName = "contact";
		else
			rateSprite.spriteName = "rate";
		
		for(int count =0; count < Starval; count++)
		{
			StarSprites[count].spriteName = "yellow star";
		}
		for(int count =Starval; count < StarSprites.Length; count++)
		{
			StarSprites[count].spriteName = "dull star";
		}
	}

	public void OnRate()
	{ if(Starval <=2)
		{
			string email = WWW.EscapeURL ("info@lorrivia.example");    
			string subject = WWW.EscapeURL ("3D Real Street Basketball");
			string body = "Please share your valuable feedback and suggestions so that we can improve the game.";
			
			Application.OpenURL("mailto:" + email + "?subject=" + subject +"&body="+ body);
		}
		else
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.tellanor.realstreetbasket&hl=en");

		OnDismiss();
     
	}

	public void OnDismiss()
	{
		gameObject.SetActive(false);

		// Scene index 0 restores the header and side panel; any other scene restores the game-over
		// panel.
		if(Application.loadedLevel ==0)
		{
			GameManager._instance.panelHeader.SetActive(true);
			GameManager._instance.sidePanelObject.SetActive(true);
		}
		else
		{
			GameManager._instance.panelGameOver.SetActive(true);
		}
		GameManager._instance.isRateFocused = false;
	}

}
