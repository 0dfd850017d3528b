using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AWeaponPlasmaRifle : MonoBehaviour {



    public AudioClip[] shots;
    public AudioClip loop;
    public AudioClip loopEnd;

    public GameObject muzzle;
    public GameObject[] bullets;

    public float bulletspeed;
    public float fireSpeed;
    public float autoFireSpeed;

    public ParticleSystem fireFX;

    public bool bulletFlareUp;

    private float lastShotTime;
    public float approximation;

    public int curretnBulletNumber;

    public bool auto;

    void OnEnable() {
        AWeaponController.CurrentWeapon = gameObject;
    }

    // We want to fire when the button is down over some time
    public IEnumerator FireAuto() {
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().clip = loop;
        GetComponent<AudioSource>().Play();

       while(true) {
            lastShotTime = Time.time;

            StartCoroutine(Fire(curretnBulletNumber));
            //Increase the number of current bullet
            curretnBulletNumber++;
            //if bullet collection is off, go to the first one
            if (curretnBulletNumber >= bullets.Length) {
                curretnBulletNumber = 0;
            }
            fireFX.Clear(true);
            fireFX.Play();

            // Increase the experience
                A_Experience.IncreaseXp(1);

            yield return new WaitForSeconds(autoFireSpeed);
        }
    }

    private IEnumerator Fire(int x) {
        // Define if our bullet is in flareUp state
        bool bulletFlareUp = true;

        while (true) {
            // if it's flareUp state
            if (bulletFlareUp) {
                bullets[x].GetComponent<_2dxFX_HSV>()._Alpha = bullets[x].GetComponent<_2dxFX_HSV>()._Alpha + bulletspeed * 0.1f;
                if (bullets[x].GetComponent<_2dxFX_HSV>()._Alpha >= 1 - approximation) {
                    bulletFlareUp = false;
                }
            } else {
                bullets[x].GetComponent<_2dxFX_HSV>()._Alpha = bullets[x].GetComponent<_2dxFX_HSV>()._Alpha - bulletspeed * 0.1f;
                if (bullets[x].GetComponent<_2dxFX_HSV>()._Alpha <= approximation) {
                    bullets[x].GetComponent<_2dxFX_HSV>()._Alpha = 0;
                    break;
                }
            }
            yield return new WaitForSeconds(0.1f * Time.deltaTime);
        }
    }

    public void WeaponFire() {
        lastShotTime = Time.time;

        // we want to play sound
        GetComponent<AudioSource>().PlayOneShot(shots[Random.Range(0, shots.Length)]);

        // we want to blast the bullets
        StartCoroutine(Fire(curretnBulletNumber));
        //Increase the number of current bullet
        curretnBulletNumber++;
        //if bullet collection is off, go to the first one
        if (curretnBulletNumber >= bullets.Length) {
            curretnBulletNumber = 0;
        }
        fireFX.Clear(true);
        fireFX.Play();
    }

    public void WeaponButtonDown() {
        // save the button is down
        PlayerPrefs.SetInt(gameObject.GetInstanceID().ToString(), 1);
        Camera.main.GetComponent<GameController>().tipsOfWeapons.gameObject.SetActive(false);


        // Disable short push
        if (Time.time - lastShotTime > fireSpeed) {
            if (auto) {
                StopCoroutine("FireAuto");
                StartCoroutine("FireAuto");
            } else {

                // increase the Experience
                A_Experience.IncreaseXp(2);
                WeaponFire();
            }
        }
    }
    public void WeaponButtonUp() {
        if (auto) {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().PlayOneShot(loopEnd);
            StopCoroutine("FireAuto");
        }
    }

}
