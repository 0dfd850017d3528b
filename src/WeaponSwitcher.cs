/*
 * Keeps one weapon instance under weaponsParent. Start spawns the first prefab, and SwitchRight or
 * SwitchLeft destroy the current instance and spawn the next or previous prefab, wrapping around
 * at either end of prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSwitcher : MonoBehaviour
{
    public Transform weaponsParent;
    public GameObject[] prefabs;
    /// <summary>
    /// Index into prefabs of the instance being shown; it starts at 0 to match the instance spawned
    /// in Start.
    /// </summary>
    int number = 0;
    GameObject currentPrefab;

    public void Start()
    {
        if (prefabs[0] != null)
        {
            currentPrefab = Instantiate(prefabs[0], weaponsParent);
            currentPrefab.SetActive(true);
        }
    }

    public void SwitchRight()
    {
        // Moving past the last prefab wraps to 0; with 4 prefabs, index 3 goes to 0.
        if (number < prefabs.Length - 1)
        {
            // Deactivates first because Destroy takes effect only at the end of the frame, so
            // otherwise the old instance would stay visible beside the new one for that frame.
            currentPrefab.SetActive(false);
            Destroy(currentPrefab);
            number++;
            currentPrefab = Instantiate(prefabs[number], weaponsParent);
            currentPrefab.SetActive(true);
        }
        else
        {
            currentPrefab.SetActive(false);
            Destroy(currentPrefab);
            number = 0;
            currentPrefab = Instantiate(prefabs[number], weaponsParent);
            currentPrefab.SetActive(true);
        }
    }
    public void SwitchLeft()
    {
        // Moving before the first prefab wraps to the last; with 4 prefabs, index 0 goes to 3.
        if (number > 0)
        {
            currentPrefab.SetActive(false);
            Destroy(currentPrefab);
            number--;
            currentPrefab = Instantiate(prefabs[number], weaponsParent);
            currentPrefab.SetActive(true);
        }
        else
        {
            currentPrefab.SetActive(false);
            Destroy(currentPrefab);
            number = prefabs.Length - 1;
            currentPrefab = Instantiate(prefabs[number], weaponsParent);
            currentPrefab.SetActive(true);
        }
    }

}
