/*
 * Contract for a device camera view that can be shown, hidden or stopped.
 */
using UnityEngine;

public interface IDeviceCameraView {
    void Show(bool bShow);
    void Stop();
}
