/*
 * Static helpers that place a logo or difficulty icon under a parent object. Each call first
 * clears the parent's children. It then asks ResourceLoader for the prefab named from the id and
 * instantiates it under the parent when the load completes. Nothing is created if the resource has
 * no object or the parent has been destroyed by then.
 */
using UnityEngine;

public class AuditionLogo {

	public static void LogoSetting2Id( GameObject parent, int logo_id)
	{
		parent.DestroyChildren(true);		// 前のを消してから生成

		string obj_name = Brinotor.KotodamaCommon.AuditionLogoName( logo_id );

		// The parent is passed through to the callback, which receives it as target_obj when the
		// load finishes.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(obj_name, LogoLoadAsyncDelegete, parent, CacheLevel.Normal );

	}

	public static void LogoSetting(GameObject parent, m_Audition m_audition)
	{
		LogoSetting2Id( parent, m_audition.logoId );
	}

	static void LogoLoadAsyncDelegete( GameObject target_obj, ResourceData resData )
	{
		// Unity's object test is false for a destroyed parent, so a screen closed during the load
		// gets no orphan logo.
		if (resData.obj && target_obj)
		{
			GameObject logoItem	= Object.Instantiate(resData.obj) as GameObject;
			logoItem.SetParent(target_obj.transform);
		}
	}
	
	/// <summary>
	/// Picks which name lookup DifficultSetting2Id uses: small, medium or large icon.
	/// </summary>
	public enum DifficultIcon
	{
		Ssize = 0,
		Msize,
		Lsize,
	}

	public static void DifficultSetting2Id( GameObject parent, int difficult_id, DifficultIcon size )
	 {
		parent.DestroyChildren(true);		// 前のを消してから生成

		string obj_name = string.Empty;

		switch( size )
		{
			case DifficultIcon.Ssize :
				obj_name = Brinotor.KotodamaCommon.AuditionDifficultNameS( difficult_id );
				break;
			case DifficultIcon.Msize :
				obj_name = Brinotor.KotodamaCommon.AuditionDifficultNameM( difficult_id );
				break;
			case DifficultIcon.Lsize :
				obj_name = Brinotor.KotodamaCommon.AuditionDifficultNameL( difficult_id );
				break;
		}

		// The lambda captures parent directly rather than having it passed through the loader, and
		// applies the same null or destroyed checks.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(obj_name, (resData) => {
			if (resData.obj && parent)
			{
				GameObject logoItem	= Object.Instantiate(resData.obj) as GameObject;
				logoItem.SetParent(parent.transform);
			}
		}, CacheLevel.Normal);
	}


	public static void DifficultSetting_S( GameObject parent, m_Audition m_audition )
	{
		DifficultSetting2Id( parent, m_audition.difficulty, DifficultIcon.Ssize );
	}

	public static void DifficultSetting_M( GameObject parent, m_Audition m_audition )
	{
		DifficultSetting2Id( parent, m_audition.difficulty, DifficultIcon.Msize );
	}

	public static void DifficultSetting_L( GameObject parent, m_Audition m_audition )
	{
		DifficultSetting2Id( parent, m_audition.difficulty, DifficultIcon.Lsize );
	}
	
	/// <summary>
	/// Same body as LogoLoadAsyncDelegete: instantiate under target_obj only when both the resource
	/// and the target still exist.
	/// </summary>
	static void DiconLoadAsyncDelegete( GameObject target_obj, ResourceData resData )
	{
		if (resData.obj && target_obj)
		{
			GameObject logoItem	= Object.Instantiate(resData.obj) as GameObject;
			logoItem.SetParent(target_obj.transform);
		}
	}
}
