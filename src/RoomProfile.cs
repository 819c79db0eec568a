/*
 * Scene child that fills its profile display for the current character number on wake and runs the
 * base scene update each frame.
 */
using UnityEngine;
using Brinotor;

public class RoomProfile : SceneChildControll {
	
	public CharactorProfile charactorProfile;
	
	private void Awake ()
	{
		InitSceneChildControll ();
		charactorProfile.SetProfile(KotodamaCommon.NowCharaNo);
	}
	
	// Update is called once per frame'
	private void Update ()
	{
		UpdateSceneChild ();
	}
	
}
