/*
 * Animates a break-open pistol. TriggerFunction rotates the trigger and chains into
 * ShootingFunction for the flash, kick and tilt. GunReloadFunctions chains three steps through
 * completion callbacks: it opens the barrel, slides the bullet in, then closes the barrel. The
 * whole reload takes about 1.6 s: 0.15 s to open, a 0.3 s wait, a 1 s slide and 0.15 s to close.
 */
using UnityEngine;

public class PistolBendScript : MonoBehaviour
{
    public GameObject GunTrigger;
    public GameObject ParticlePrefabs;
    public GameObject GunBarrel;
    public GameObject _bullet;
    float BulletStartpos;
    float BulletEndPOs;
    public float BulletMoveDist;

    float GunEndtPos;
    float GunStartPos;
    public float GunMoveDist;
    // Use this for initialization
    void Start()
    {
        GunStartPos = gameObject.transform.position.x;
        GunEndtPos = GunStartPos - GunMoveDist;

        // Local z is read here because Refolding tweens the bullet with islocal set, so both use
        // the same space.
        BulletStartpos = _bullet.transform.localPosition.z;
        BulletEndPOs = BulletStartpos - BulletMoveDist;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TriggerFunction()
    {
        iTween.RotateTo(GunTrigger, iTween.Hash("x", 25, "time", .1, "easetype", iTween.EaseType.easeInQuart, "oncomplete",
                                        "ShootingFunction", "oncompletetarget", this.gameObject));
    }

    public void ShootingFunction()
    {
        ParticlePrefabs.GetComponent<ParticleSystem>().Play(true);
        iTween.RotateTo(GunTrigger, iTween.Hash("x", 0, "time", .1, "easetype", iTween.EaseType.easeInQuart));
        iTween.MoveTo(gameObject, iTween.Hash("x", GunEndtPos, "time", .05f, "easetype", iTween.EaseType.easeInQuart));
        // The kick and a 5 degree tilt run together for 0.05 s, and both return after a matching
        // 0.05 s delay.
        iTween.RotateTo(gameObject, iTween.Hash("z", 5, "time", .05f, "easetype", iTween.EaseType.easeInQuart));
        iTween.MoveTo(gameObject, iTween.Hash("x", GunStartPos, "time", .05f, "delay", .05f, "easetype", iTween.EaseType.easeInQuart));
        iTween.RotateTo(gameObject, iTween.Hash("z", 0, "time", .05f, "delay", .05f, "easetype", iTween.EaseType.easeInQuart));
    }

    public void GunReloadFunctions()
    {
        iTween.RotateTo(GunBarrel, iTween.Hash("x", 60, "time", .15, "easetype", iTween.EaseType.easeInQuart, "oncompletetarget", this.gameObject, "oncomplete","Refolding"));

    }
    void Refolding()
    {        
        // MoveFrom places the bullet at BulletEndPOs and slides it back to its current local z.
        // Completion then closes the barrel.
        iTween.MoveFrom(_bullet, iTween.Hash("z", BulletEndPOs, "time", 1, "delay", .3f,"islocal",true, "oncompletetarget", this.gameObject, "oncomplete","RotateOver"));        
    }

    void RotateOver()
    {        
        iTween.RotateTo(GunBarrel, iTween.Hash("x", 0, "time", .15, "easetype", iTween.EaseType.easeInQuart));
    }
}
