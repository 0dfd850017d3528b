/*
 * Contract for switching screen objects on or off and listing them.
 */
using UnityEngine;

public interface IScreensManager {

    void SetScreen(GameObject screen, bool value = true);
    GameObject GetCurrentScreen();
    GameObject[] GetAllScreens();
}
