/*
 * Plays a machine gun's recoil, muzzle flash, shell ejection and magazine swap with iTween, using
 * the rest positions recorded in Start. ShootingFunction and GunReloadFunctions are called from
 * outside. The magazine drops and then returns in two 0.2 s phases, and the second is delayed so
 * it starts when the first ends. mbRoz decides whether the magazine also tilts on the way out.
 */
using UnityEngine;

public class MachineGunsScripts : MonoBehaviour
{

    public GameObject goMagazine;
    float MagazineStartpos;
    float MagazineEndPOs;
    float GunStartPos;
    float GunEndtPos;

    public GameObject ShelLExplotion;
    public GameObject ParentGun;
    public GameObject Bulletpfb;
    public float MagazineMoveDist;
    public float GunMoveDist;
    public GameObject ParticlePrefabs;
    public bool mbRoz;
	// Use this for initialization
	void Start () 
    {
        GunStartPos = gameObject.transform.position.x;
        // The kick target lies GunMoveDist back on world x; a start of 5 and a distance of 0.3
        // give 4.7.
        GunEndtPos = GunStartPos - GunMoveDist;

        MagazineStartpos = goMagazine.transform.position.y;
        MagazineEndPOs = MagazineStartpos - MagazineMoveDist;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GunReloadFunctions()
    {
        iTween.MoveTo(goMagazine, iTween.Hash("y", MagazineEndPOs, "time", .2f, "easetype", iTween.EaseType.easeInQuart));
        // With mbRoz set, the magazine only drops. The later rotation back to z = 0 still runs
        // either way.
        if(!mbRoz)
        {
            iTween.RotateTo(goMagazine, iTween.Hash("z", -15, "time", .2f, "easetype", iTween.EaseType.easeInQuart));
        }        
        // The 0.2 s delay equals the drop time, so the magazine climbs back only once it has
        // reached MagazineEndPOs.
        iTween.MoveTo(goMagazine, iTween.Hash("y", MagazineStartpos, "time", .2f, "delay", .2f, "easetype", iTween.EaseType.easeInQuart));
        iTween.RotateTo(goMagazine, iTween.Hash("z", 0, "time", .2f, "delay", .2f, "easetype", iTween.EaseType.easeInQuart));
    }

    public void ShootingFunction()
    {
        BulletShell();
        ParticlePrefabs.GetComponent<ParticleSystem>().Play(true);
        iTween.MoveTo(gameObject, iTween.Hash("x", GunEndtPos, "time", .05f, "easetype", iTween.EaseType.easeInQuart));
        iTween.MoveTo(gameObject, iTween.Hash("x", GunStartPos, "time", .05f, "delay", .05f, "easetype", iTween.EaseType.easeInQuart,
                                                "oncomplete","ReloadGun","oncompletetarget",gameObject));
    }

    void BulletShell()
    {
        GameObject Clone = Instantiate(Bulletpfb) as GameObject;
        Clone.transform.parent = ParentGun.transform;
        Clone.transform.localPosition = ShelLExplotion.transform.localPosition;
        Clone.transform.eulerAngles = ShelLExplotion.transform.eulerAngles;
        // A random upward impulse scatters each shell, and the shell is destroyed 2 seconds after
        // it spawns.
        Clone.GetComponent<Rigidbody>().AddForce(Random.Range(-.5f,.5f),1,Random.Range(-.1f,.1f),ForceMode.Impulse);
        Destroy(Clone, 2);
    }
}
