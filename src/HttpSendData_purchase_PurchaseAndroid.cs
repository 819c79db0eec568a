/*
 * Serializable HttpSendDataBase subclass holding two strings, signedData and signature.
 */
using System;

[Serializable]
public class HttpSendData_purchase_PurchaseAndroid : HttpSendDataBase
{
	public string signedData;

	public string signature;
}
