/*
 * Activates the ad controller object at start when the game runs on a platform other than Android,
 * or when all seven listed Android permissions are granted. CheckPermissionForAds stops at the
 * first permission that is missing, so a single denied permission keeps the object inactive.
 */
using BravoMex.AndroidGoodies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    public Text titleOfWeapons;
    public Text tipsOfWeapons;
    public GameObject experienceController;
    public GameObject btnBack;
    public GameObject btnConf;
    public GameObject ColorizeRight;
    public GameObject ColorizeLeft;

    public GameObject MadController;

    public void Start()
    {
        // The check runs only once, in Start, so permissions granted later have no effect here
        // until this component starts again.
        if (CheckPermissionForAds() ||  Application.platform != RuntimePlatform.Android)
        {
            MadController.SetActive(true);
        }
    }

    public bool CheckPermissionForAds()
    {
        if (!AGPermissions.IsPermissionGranted("android.permission.ACCESS_NETWORK_STATE") ||
                !AGPermissions.IsPermissionGranted("android.permission.ACCESS_WIFI_STATE") ||
                !AGPermissions.IsPermissionGranted("android.permission.READ_PHONE_STATE") ||
                !AGPermissions.IsPermissionGranted("android.permission.INTERNET") ||
                !AGPermissions.IsPermissionGranted("android.permission.WRITE_EXTERNAL_STORAGE") ||
                !AGPermissions.IsPermissionGranted("android.permission.ACCESS_COARSE_LOCATION") ||
                !AGPermissions.IsPermissionGranted("android.permission.ACCESS_FINE_LOCATION"))
        {
            return false;
        }
        return true;
    }
}
