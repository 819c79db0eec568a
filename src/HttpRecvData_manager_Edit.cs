/*
 * Serializable HttpRecvDataBase subclass pairing name and introduction strings with ngName and
 * ngIntroduction flags.
 */
using System;

[Serializable]
public class HttpRecvData_manager_Edit : HttpRecvDataBase
{
	public bool ngName;

	public bool ngIntroduction;

	public string name;

	public string introduction;
}
