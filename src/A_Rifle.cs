using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A_Rifle : MonoBehaviour {

    

    public A_Switcher switcher;
    public float singleFireSpeed;
    public int countOfBulletsInBurst = 4;
    public float autoFireSpeed = 0.5f;
    public GameObject[] fxSpawnedObjs;
    public GameObject[] fxObjs;
    public GameObject[] fxObjsNoClearing;
    private bool fire;

    public AudioClip outOfAmmo;
    public AudioClip reload;
    public AudioClip[] shots;
    public AudioClip autoFireLoop;
    public AudioClip autoFireEnd;
    private float lastShotTime;

    private void OnEnable() {
        AWeaponController.CurrentWeapon = gameObject;

        Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("click to fire");

        // init switcher hint
        if (switcher != null) {
            switcher.clip.transform.Find("charge").GetComponent<Text>().text = countOfBulletsInBurst.ToString();
        }
    }

    public IEnumerator FireAuto() {
        // set the state of fire
        fire = true;

        // set up the shots count
        int curShots = 0;

        // set the looping sound
        if (autoFireLoop != null) {
            GetComponent<AudioSource>().clip = autoFireLoop;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }

        while ( curShots < countOfBulletsInBurst) {

            // increase the shots count
            curShots++;

            // decrease the switcher hint
            if (switcher != null) {
                switcher.clip.transform.Find("charge").GetComponent<Text>().text = (countOfBulletsInBurst -curShots).ToString();
            }

            // set the bang sounds
            if (autoFireLoop == null && shots.Length > 0) {
                AudioClip shot = shots[Random.Range(0, shots.Length)];
                if (shot != null)
                    GetComponent<AudioSource>().PlayOneShot(shot);
            }

            // the Actual fire
            Fire();

            yield return new WaitForSeconds(autoFireSpeed);
        }

        // Init the flags
        GetComponent<AudioSource>().loop = false;
        if (autoFireEnd != null) {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(autoFireEnd);
        }
        if (outOfAmmo != null) {
            GetComponent<AudioSource>().PlayOneShot(outOfAmmo);
        }

        // reset the state
        fire = false;
    }

    private void Fire() {
        // we want to increase the experience
        A_Experience.IncreaseXp(1);

        // we want to store the pref for the game of destroying the weapons
        PlayerPrefs.SetInt(gameObject.GetInstanceID().ToString(), 1);

        // we want to close the tip message
        Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().GotIt();

        // get the exact fx object which need to spawn
        var fxSpawnedObj = fxSpawnedObjs[Random.Range(0, fxSpawnedObjs.Length)];

        //Instantiate the FX stuff
        GameObject fx = Instantiate(fxSpawnedObj, fxSpawnedObj.transform.parent);
        fx.SetActive(true);

        // Fire Up
        foreach (GameObject fxs in fxObjs) {
            fxs.GetComponent<ParticleSystem>().Clear(true);
            fxs.GetComponent<ParticleSystem>().Play();
        }

        foreach (GameObject fxs in fxObjsNoClearing) {
            fxs.GetComponent<ParticleSystem>().Play();
        }

        lastShotTime = Time.time;
    }


    public void SingleFire() {

        

        if (Time.time - lastShotTime > singleFireSpeed) {
            Fire();

            // we want to increase the experience

            A_Experience.IncreaseXp(2);

            if (shots.Length > 0) {
                AudioClip shot = shots[Random.Range(0, shots.Length)];
                if (shot != null)
                    GetComponent<AudioSource>().PlayOneShot(shot);
            }


            
        } else {
            if (outOfAmmo != null)
                GetComponent<AudioSource>().PlayOneShot(outOfAmmo);
        }
    }

    public void StartAutoFire() {
        // Disable long push
        if (Time.time - lastShotTime > singleFireSpeed) {
            StartCoroutine("FireAuto");
        } else {
            if (outOfAmmo != null)
                GetComponent<AudioSource>().PlayOneShot(outOfAmmo);
        }

    }
    public void StopAutoFire() {

        // if auto mode is on, stop the burst
        if (switcher != null && switcher.switcher) {
            StopCoroutine("FireAuto");
            GetComponent<AudioSource>().loop = false;
            if (autoFireEnd != null && fire) {
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(autoFireEnd);
            }

            // we want to reload automatically
            Reload();
        }

        fire = false;
    }

    public void Reload() {
        if (reload != null) {
            GetComponent<AudioSource>().PlayOneShot(reload);
        }
        Invoke("OnEnable", 1);
    }

    public void DefaultFire() {
            if (switcher != null && switcher.switcher) {
                StartAutoFire();
            } else {
                SingleFire();
            }
    }
}
