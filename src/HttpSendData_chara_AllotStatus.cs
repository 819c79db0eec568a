/*
 * Serializable HttpSendDataBase subclass with eight separate integer fields, one for each named
 * status from happy to brave.
 */
using System;

[Serializable]
public class HttpSendData_chara_AllotStatus : HttpSendDataBase
{
	public int happy;

	public int angry;

	public int sorry;

	public int funny;

	public int love;

	public int hate;

	public int desire;

	public int brave;
}
