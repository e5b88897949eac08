/*
 * Draggable player-name label for team selection. SetPlayerName must run first, because it
 * supplies the GameManager, the player number and the text. A drag starts only on the label owned
 * by the local network player. Dropping it on a scroll panel reparents it, derives a team from the
 * parent's name and reports the team through GameManager.ChangeTeam.
 */
using UnityEngine;

public class Drag_PlayerLabel : MonoBehaviour
{
	public string lblPlayerName;
	public dfLabel _label;
	GameManager gManager;
	[HideInInspector]
	public int netPlayer;
	public bool canDestroy = true;

	public Drag_PlayerLabel(){}
	public void OnDragStart(dfControl source, dfDragEventArgs args)
	{
		// Network.player's string form is parsed as an integer and compared with netPlayer, so a
		// label owned by another player can't be picked up.
		if (netPlayer == int.Parse (Network.player.ToString ())) {
			canDestroy = false;
			lblPlayerName = _label.Text;
			args.Data = this;
			args.State = dfDragDropState.Dragging;
			args.Use ();
			Drag_Cursor.Show (this, args.Position);
		}
	}

	public void OnDragEnd(dfControl source, dfDragEventArgs args)
	{
		Drag_Cursor.Hide();

		if (args.Target is dfScrollPanel) {
			canDestroy = true;
			source.transform.parent = args.Target.transform;
			source.Width = args.Target.Width;
			// spnlRedTeam gives team 1, spnlBlueTeam gives 2, and any other parent gives 0; the
			// result is kept in the shared Constants.TEAM_PLAYER.
			if (transform.parent.name == "spnlRedTeam") {
				Constants.TEAM_PLAYER = 1;
				source.Width = args.Target.Width;
			} else if (transform.parent.name == "spnlBlueTeam") {
				Constants.TEAM_PLAYER = 2;
			} else {
				Constants.TEAM_PLAYER = 0;
			}
			canDestroy = true;
			gManager.ChangeTeam (netPlayer, Constants.TEAM_PLAYER);
		}
		if (args.State == dfDragDropState.Dropped)
		{
			lblPlayerName = "proba";
		}
	}

	public void OnDragDrop(dfControl source, dfDragEventArgs args)
	{
		
		if (args.Data is Drag_PlayerLabel)
		{
			Drag_PlayerLabel item = (Drag_PlayerLabel)args.Data;
			lblPlayerName = item.lblPlayerName;
			args.State = dfDragDropState.Dropped;
			args.Use();
		}
	}
	public void SetPlayerName(GameManager agameManager, string playerName, int aNetPlayer){
		gManager = agameManager;
		netPlayer = aNetPlayer;
		lblPlayerName = playerName;
		_label.Text = playerName;
	}

}
