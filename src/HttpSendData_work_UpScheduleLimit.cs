/*
 * Serializable HttpSendDataBase subclass declaring no fields of its own.
 */
using System;

[Serializable]
public class HttpSendData_work_UpScheduleLimit : HttpSendDataBase
{
}
