/*
 * Serializable HttpSendDataBase subclass holding four strings with snake_case names plus an
 * integer num.
 */
using System;

[Serializable]
public class HttpSendData_purchase_PurchaseIos : HttpSendDataBase
{
	public string receipt;

	public string transaction_id;

	public string product_id;

	public string purchase_date;

	public int num;
}
