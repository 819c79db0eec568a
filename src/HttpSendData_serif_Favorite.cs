/*
 * Serializable HttpSendDataBase subclass carrying only one integer, serifId.
 */
using System;

[Serializable]
public class HttpSendData_serif_Favorite : HttpSendDataBase
{
	public int serifId;
}
