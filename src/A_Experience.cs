/*
 * Keeps the player level and bar progress in static fields shared by every instance. Start loads
 * them from PlayerPrefs, and each physics step shows them in the UI and saves them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_Experience : MonoBehaviour
{
    public _2dxFX_EnergyBar experienceBar;
    public static int playerLevel=1;
    public Text levelCount;
    public static float increaseSpeed=1;
    public static float progressBar;
    
	public void Start ()
	{
	    playerLevel = PlayerPrefs.GetInt("Level",1);
        progressBar = PlayerPrefs.GetFloat("Bar");
	    UpdateBarStats();
	}

    public void FixedUpdate()
    {
        UpdateBarStats();
    }

    public void UpdateBarStats()
    {
        levelCount.text = playerLevel.ToString();
        experienceBar.BarProgress = progressBar;
        PlayerPrefs.SetInt("Level",playerLevel);
        PlayerPrefs.SetFloat("Bar",progressBar);
    }


    public static void IncreaseXp(int exp)
    {
        // Each 100 xp fills the bar once. At 0.95, IncreaseXp(10) gives 1.05, which resets to 0
        // and adds one level, so the 0.05 over is dropped.
        progressBar += exp / 100f;
    if (progressBar > 1)
    {
        progressBar = 0;
        playerLevel += 1;
    }
    }

    public void IncreaseXpCheat()
    {
       playerLevel += 100;
    }
}
