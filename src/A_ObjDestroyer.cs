/*
 * Destroys its GameObject lifeTime seconds after each enable, through a delayed Invoke.
 */
using UnityEngine;

public class A_ObjDestroyer : MonoBehaviour
{
    public float lifeTime;
    void OnEnable()
    {
        Invoke("DestroyObj", lifeTime);
    }

    public void DestroyObj()
    {
        Destroy(gameObject);
    }
}
