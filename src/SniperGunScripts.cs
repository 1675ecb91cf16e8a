/*
 * Animates a sniper rifle's trigger, refiller, recoil, shell ejection and magazine swap with
 * iTween, starting from rest positions recorded in Start. Firing starts at TriggerFunction, which
 * rotates the trigger and lets iTween call ShootingFunction. Reloading goes through
 * GunReloadFunctions. Update also binds both entry points to keys, so they respond to the keyboard
 * as well as to other callers.
 */
using UnityEngine;

public class SniperGunScripts : MonoBehaviour
{

    public GameObject goMagazine;
    float MagazineStartpos;
    float MagazineEndPOs;
    float GunStartPos;
    float GunEndtPos;

    public GameObject ShelLExplotion;
    public GameObject ParentGun;
    public GameObject Bulletpfb;
    public GameObject GunTrigger;
    public float MagazineMoveDist;
    public float GunMoveDist;
    public GameObject ParticlePrefabs;

    public GameObject Refiller;
    float RefilEndPos;
    float RefilPos;
    public float MoveDisForLoadTrigger;
    public bool mbSniper;
    void Start()
    {
        GunStartPos = gameObject.transform.position.x;
        GunEndtPos = GunStartPos - GunMoveDist;

        MagazineStartpos = goMagazine.transform.position.y;
        MagazineEndPOs = MagazineStartpos - MagazineMoveDist;

        RefilPos = Refiller.transform.position.x;
        // The refiller target sits MoveDisForLoadTrigger back on world x; a rest of 2 and a
        // distance of 0.4 give 1.6.
        RefilEndPos = Refiller.transform.position.x - MoveDisForLoadTrigger;
    }

    // Update is called once per frame
	void Update () 
    {
        // GetKeyDown is true only on the frame a key goes down, so holding Space fires once per
        // press.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            TriggerFunction();
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            GunReloadFunctions();
        }
	}

    public void TriggerFunction()
    {
        // On completion, iTween invokes ShootingFunction by name on this object about 0.1 s after
        // the call.
        iTween.RotateTo(GunTrigger, iTween.Hash("z", 25, "time", .1, "easetype", iTween.EaseType.easeInQuart, "oncomplete",
                                         "ShootingFunction", "oncompletetarget", this.gameObject));
    }

    public void GunReloadFunctions()
    {
        iTween.MoveTo(goMagazine, iTween.Hash("y", MagazineEndPOs, "time", .2f, "easetype", iTween.EaseType.easeInQuart));
        // mbSniper suppresses the -15 degree tilt, but the drop and the return still run.
        if(!mbSniper)
        {
            iTween.RotateTo(goMagazine, iTween.Hash("z", -15, "time", .2f, "easetype", iTween.EaseType.easeInQuart));
        }        
        iTween.MoveTo(goMagazine, iTween.Hash("y", MagazineStartpos, "time", .2f, "delay", .2f, "easetype", iTween.EaseType.easeInQuart));
        iTween.RotateTo(goMagazine, iTween.Hash("z", 0, "time", .2f, "delay", .2f, "easetype", iTween.EaseType.easeInQuart));
    }

    public void ShootingFunction()
    {
        BulletShell();
        // The refiller starts cycling at the moment of firing, and the return tween's completion
        // calls ReloadGun again.
        ReloadGun();
        ParticlePrefabs.GetComponent<ParticleSystem>().Play(true);
        iTween.MoveTo(gameObject, iTween.Hash("x", GunEndtPos, "time", .05f, "easetype", iTween.EaseType.easeInQuart));
        iTween.RotateTo(GunTrigger, iTween.Hash("z", 0, "time", .1, "easetype", iTween.EaseType.easeInQuart));
        // The delay matches the 0.05 s kick, so the gun is back at rest after 0.1 s.
        iTween.MoveTo(gameObject, iTween.Hash("x", GunStartPos, "time", .05f, "delay", .05f, "easetype", iTween.EaseType.easeInQuart,
                                                "oncomplete","ReloadGun","oncompletetarget",gameObject));
    }

    void BulletShell()
    {
        GameObject Clone = Instantiate(Bulletpfb) as GameObject;
        Clone.transform.parent = ParentGun.transform;
        Clone.transform.localPosition = ShelLExplotion.transform.localPosition;
        Clone.transform.eulerAngles = ShelLExplotion.transform.eulerAngles;
        Clone.GetComponent<Rigidbody>().AddForce(Random.Range(-.5f, .5f), 1, Random.Range(-.1f, .1f), ForceMode.Impulse);
        Destroy(Clone, 2);
    }

    public void ReloadGun()
    {
        iTween.MoveTo(Refiller, iTween.Hash("x", RefilEndPos, "time", .1f, "easetype", iTween.EaseType.easeInQuart));
        // Two 0.1 s legs bring the refiller back to its rest x, with the second leg delayed 0.1 s
        // so it follows the first.
        iTween.MoveTo(Refiller, iTween.Hash("x", RefilPos, "time", .1f,"delay",.1f, "easetype", iTween.EaseType.easeInQuart));
    }
}
