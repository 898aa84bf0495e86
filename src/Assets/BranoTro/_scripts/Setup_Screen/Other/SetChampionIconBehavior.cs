using UnityEngine;

//	The setup screen's character window: its icon shows the portrait of the chosen champion.
public class SetChampionIconBehavior : MonoBehaviour
{
	private UISprite icon;

	public void UpdateIcon()
	{
		if (icon == null)
		{
			icon = transform.Find("icon").GetComponent<UISprite>();
		}
		string alias = ChampionManager.instance.currentChampion.ToString().ToLower().Replace("crank", string.Empty).Replace("piltoverblitz", "PB");
		icon.spriteName = string.Format("portrait-{0}-unlocked", alias);
	}
}
