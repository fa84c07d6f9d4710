/*
 * Opens the store page for one of a fixed set of other titles when this object is clicked. The
 * inspector-chosen Games value picks an address in OnClick, which passes it to
 * Application.OpenURL.
 */
using UnityEngine;

public class ToMoreGames : MonoBehaviour {
	
	public enum Games {
		Mortal_Street_Fighter,
		Boxing_Street_Fighter,
		Bowling_3D_Pro,
		Trial_Racing_2014,
		MPC_Dubstep_Hero,
		Motoracing_2014,
		Offroad_Racing,
		Moto_Trial_Extreme,
		Flight_Control_Pro,
		Skate_Extreme,
		Traffic_Control,
		Snowboard_racing,
		TrialRacing3,
		MortalStreetFighter};

	public Games game;
	
	/// <summary>
	/// Runs when the object receives the OnClick message. Each enum member has its own case; any
	/// value without one reaches OpenURL as an empty string.
	/// </summary>
	void OnClick(){
		string _url=string.Empty;
		
		switch (game)
		{
		case Games.Mortal_Street_Fighter:
			_url= "https://play.google.com/store/apps/details?id=net.mitato.mortalstreetfighter";
			break;
		case Games.Boxing_Street_Fighter:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.boxingstreetfighter";
			break;
		case Games.Bowling_3D_Pro:
			_url = "https://play.google.com/store/apps/details?id=com.mitato.bowling3DPro";
			break;
		case Games.Trial_Racing_2014:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.trialracing2014";
			break;
		case Games.MPC_Dubstep_Hero:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.dubstephero";
			break;
		case Games.Motoracing_2014:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.motoracing2014";
			break;
		case Games.Offroad_Racing:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.offroadracing2014";
			break;
		case Games.Moto_Trial_Extreme:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.trialracing2";
			break;
		case Games.Flight_Control_Pro:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.flightcontrolpro";
			break;
		case Games.Skate_Extreme:
			_url = "https://play.google.com/store/apps/details?id=com.Mitato.SkateExtreme";
			break;
		case Games.Traffic_Control:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.trafficcontrolpro";
			break;
		case Games.Snowboard_racing:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.snowracing";
			break;
		case Games.TrialRacing3:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.trialracing3";
			break;
		case Games.MortalStreetFighter:
			_url = "https://play.google.com/store/apps/details?id=net.mitato.mortalstreetfighterclub";
			break;	
		default:
			break;
		}
		
		
		
		Application.OpenURL(_url);
	}
}
