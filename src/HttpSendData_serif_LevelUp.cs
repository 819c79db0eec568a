/*
 * Serializable HttpSendDataBase subclass carrying only one integer, serifId, like the Favorite
 * variant.
 */
using System;

[Serializable]
public class HttpSendData_serif_LevelUp : HttpSendDataBase
{
	public int serifId;
}
