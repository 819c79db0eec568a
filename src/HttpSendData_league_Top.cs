/*
 * Serializable HttpSendDataBase subclass declaring no fields of its own.
 */
using System;

[Serializable]
public class HttpSendData_league_Top : HttpSendDataBase
{
}
