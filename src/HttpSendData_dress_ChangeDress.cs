/*
 * Serializable HttpSendDataBase subclass holding no, defNo and a list of dress ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_dress_ChangeDress : HttpSendDataBase
{
	public int no;

	public List<int> dressIdArr;

	public int defNo;
}
