/*
 * Confirmation dialog for a market item: assigning Item sets the question text, plays the Show
 * tween and disables the market panel.
 */
using UnityEngine;
using System.Linq;

public class ConfirmDialogMarket : MonoBehaviour {
	public dfPanel panelMarket;
	MarketItem item;
	public dfLabel label;
	public ConfirmDialogMarket(){}

	public MarketItem Item{
		get{return item;}
		set{
			item = value;
			if(item!=null){
				label.Text = "Are you sure? " + item.Name;
				// Only the first tween named Show runs; assigning null changes nothing.
				dfTweenPlayableBase result = transform.GetComponents<dfTweenPlayableBase>
					().FirstOrDefault(i =>i.TweenName == "Show");
				if(result != null){
					result.Play();
				}
				panelMarket.IsEnabled = false;
			}
		}
	}
}
