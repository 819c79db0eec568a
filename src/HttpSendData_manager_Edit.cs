/*
 * Serializable HttpSendDataBase subclass holding two strings, name and introduction.
 */
using System;

[Serializable]
public class HttpSendData_manager_Edit : HttpSendDataBase
{
	public string name;

	public string introduction;
}
