/*
 * Serializable HttpSendDataBase subclass pairing serif ids with a u_Serif.DisposeType value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_serif_Dispose : HttpSendDataBase
{
	public List<int> serifIdList;

	public u_Serif.DisposeType type;
}
