/*
 * Opens a fixed developer page on the app store when MoreGames is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMoreGames : MonoBehaviour
{
	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio");
	}
}
