/*
 * Animates one gun's firing and reloading with iTween tweens; other scripts drive it through
 * TriggerFunction and BulletLoading. Start records the rest positions that the tweens return to,
 * so it must run before either entry point. Pulling the trigger chains into ShootingFunction
 * through iTween's completion callback, which plays the muzzle particles, ejects a shell and kicks
 * the gun back. BulletLoading slides the bullet in and then, after a timed Invoke, cycles the
 * refiller.
 */
using UnityEngine;

public class Gun_5Script : MonoBehaviour {
	
    float StartPos;
    float Endpos;
    float RefilPos;
    float RefilEndPos;
    float BulletPos;
    public float MoveDisForLoadTrigger;
    bool mbReload;
    public GameObject Refiller;
    public GameObject BulletPrfb;
    public GameObject GunTrigger;
    public GameObject ParticlePrefabs;
    public GameObject ParentGun;
    public GameObject ShelLExplotion;
    public GameObject BulletpfbShell;
	// Use this for initialization
	void Start () 
    {
        StartPos = transform.position.x;
        RefilPos = Refiller.transform.position.x;
        RefilEndPos = Refiller.transform.position.x - MoveDisForLoadTrigger;
        // The recoil target is a fixed 0.2 units back along world x, so a gun resting at x = 3
        // kicks to 2.8.
        Endpos = transform.position.x - 0.2f;
        BulletPos = BulletPrfb.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void TriggerFunction()
    {
        // With a 0.2 s delay and a 0.1 s rotation, iTween sends ShootingFunction by name to this
        // object about 0.3 s after the call.
        iTween.RotateTo(GunTrigger, iTween.Hash("z", 25, "time", .1, "easetype", iTween.EaseType.easeInQuart, "delay", .2f, "oncomplete",
                                         "ShootingFunction", "oncompletetarget", this.gameObject));
    }

    public void ShootingFunction()
    {
        ParticlePrefabs.GetComponent<ParticleSystem>().Play(true);
        BulletShell();
        iTween.MoveTo(this.gameObject, iTween.Hash("x", Endpos, "time", .05f, "easetype", iTween.EaseType.easeInQuart));
        iTween.RotateTo(GunTrigger, iTween.Hash("z", 0, "time", .1, "easetype", iTween.EaseType.easeInQuart));
        // The 0.05 s delay equals the kick's duration, so the return to StartPos starts as the
        // kick ends, giving a 0.1 s recoil.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", StartPos, "time", .05, "delay", .05f, "easetype", iTween.EaseType.easeInQuart));
    }

    public void ReloadGun()
    {
        iTween.MoveTo(Refiller, iTween.Hash("x", RefilEndPos, "time", .1f, "easetype", iTween.EaseType.easeInQuart));
        iTween.MoveTo(Refiller, iTween.Hash("x", RefilPos, "time", .1f,"delay",.1f, "easetype", iTween.EaseType.easeInQuart));
        mbReload = false;
    }

    public void BulletLoading()
    {
        // MoveFrom snaps the bullet 0.2 below its rest height and animates it back up to where it
        // was.
        iTween.MoveFrom(BulletPrfb, iTween.Hash("y", BulletPos -.2f, "time", .3f, "easetype", iTween.EaseType.easeInQuart));
        // The 0.3 s wait matches the bullet tween's time, so the refiller moves only after the
        // bullet has settled.
        Invoke("ReloadGun", .3f);
        mbReload = true;
    }

    void BulletShell()
    {
        GameObject Clone = Instantiate(BulletpfbShell) as GameObject;
        Clone.transform.parent = ParentGun.transform;
        Clone.transform.localPosition = ShelLExplotion.transform.localPosition;
        Clone.transform.eulerAngles = ShelLExplotion.transform.eulerAngles;
        // The impulse pushes up by 1, with a random x between -0.5 and 0.5 and a random z between
        // -0.1 and 0.1, so the shells scatter. Each clone is destroyed after 2 seconds.
        Clone.GetComponent<Rigidbody>().AddForce(Random.Range(-.5f, .5f), 1, Random.Range(-.1f, .1f), ForceMode.Impulse);
        Destroy(Clone, 2);
    }
}
