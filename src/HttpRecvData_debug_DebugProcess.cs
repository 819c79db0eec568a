/*
 * Serializable HttpRecvDataBase subclass declaring no fields of its own.
 */
using System;

[Serializable]
public class HttpRecvData_debug_DebugProcess : HttpRecvDataBase
{
}
