/*
 * Serializable HttpSendDataBase subclass holding one string-keyed dictionary of integers,
 * lookTimeArr.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_koetta_Look : HttpSendDataBase
{
	public Dictionary<string, int> lookTimeArr;
}
