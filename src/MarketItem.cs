using UnityEngine;
using System.Collections;

/// <summary>
/// An item offered in the market; the confirm dialog asks about it by its name.
/// </summary>
public class MarketItem
{
	public string Name;
	
	public MarketItem()
	{
	}
	
	public MarketItem(string name)
	{
		Name = name;
	}
}
