/*
 * Serializable HttpSendDataBase subclass holding a single string field, purchaseData.
 */
using System;

[Serializable]
public class HttpSendData_purchase_PurchaseRakuten : HttpSendDataBase
{
	public string purchaseData;
}
