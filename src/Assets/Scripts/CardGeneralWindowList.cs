/*
 * Reactivates every CardYard in the list and calls CancelInitFlag on each.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardGeneralWindowList : MonoBehaviour 
{
	public List<CardYard> cardYardList = new List<CardYard>();


	public void Init()
	{
		foreach ( CardYard card in cardYardList )
		{
			card.gameObject.SetActive( true );
			card.CancelInitFlag();
		}
	}
}
