using UnityEngine;

/// <summary>
/// 演出ムービーの再生
/// ここにはムービー再生が無いので、再生したムービー名を残すだけ
/// </summary>
public class KotodamaMovie
{
	const string OP_MOVIE_NAME = "op.mp4";	// オープニングムービー

	/// <summary>最後に再生したムービー名</summary>
	public static string LastMovieName { get; private set; }

	/// <summary>
	/// オープニングムービー再生
	/// </summary>
	public static void MovieOP()
	{
		Debug.Log("MovieOP:" + OP_MOVIE_NAME);
		// LastMovieName stays null until the first call.
		LastMovieName = OP_MOVIE_NAME;
	}
}
