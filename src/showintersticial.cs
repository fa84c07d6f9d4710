/*
 * Shows interstitial ads when the object is enabled, but only once tiempo_intersticial seconds
 * have passed since the last showing, unless _time_independent is set. The time of the last
 * showing is kept in PlayerPrefs under "timme". An ad is preloaded on disable and on level load.
 * With start set, one is shown at once and the stored time is reset.
 */
using UnityEngine;

public class showintersticial : MonoBehaviour {

	private int count=0;
	int rate=1;
	public float tiempo_intersticial=20;
	
	public bool start;
	
	public bool _time_independent ;
	
	private float t=0;
	void Start () 
	{
		if(start)
		{
			PlayerPrefs.SetFloat("timme",0f);
			
			print("mostrando start");
			AdmobAd.Instance().ShowInterstitialAd();				
			AdmobAd.Instance().LoadInterstitialAd(true);
		
			
		}
	
	}
	
	void  OnLevelWasLoaded()
	{
		AdmobAd.Instance().LoadInterstitialAd(true);
	
	}

    void OnEnable()
	{
		print("time.time: "+Time.time);
		print("player prefs: "+PlayerPrefs.GetFloat("timme"));
		print("tiempo desde: "+(Time.time-PlayerPrefs.GetFloat("timme")));
		count++;
		// With rate 1 every enable passes this check.
		if((count%rate)==0)
		{
			if(_time_independent ||((Time.time-PlayerPrefs.GetFloat("timme"))>tiempo_intersticial))
			{
				print("mostrando");
				AdmobAd.Instance().ShowInterstitialAd();
				PlayerPrefs.SetFloat("timme",Time.time);
			}
		}
		
	}
	
	void OnDisable()
	{
		print("precarga");
		AdmobAd.Instance().LoadInterstitialAd(true);
		
	}
}
