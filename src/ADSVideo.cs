/*
 * Shows a Unity ad once another script sets the static ShowVideo flag, checking every frame until
 * an ad is ready, then initializing again for the next request.
 */
using UnityEngine;
using UnityEngine.Advertisements;





public class ADSVideo : MonoBehaviour 
{
	private bool isShow;
	public static bool ShowVideo = false;
	void Start()
	{
		createNewVideo();
		ShowVideo = false;
	}

	void createNewVideo()
	{
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        isShow = false;
	}
	
	void Update()
	{
		// While no ad is ready, ShowVideo stays set, so the request waits across frames.
		if (ShowVideo && !isShow && Advertisement.IsReady())
        {
            Advertisement.Show();
            isShow = true;
            ShowVideo = false;
            createNewVideo();
        }
		
	}
	
}
