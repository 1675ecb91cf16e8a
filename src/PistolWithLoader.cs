/*
 * Animates a pistol with a detachable magazine and a refiller. TriggerFunction rotates the trigger
 * about x, or about z when mbZTrigger is set, and iTween then calls ShootingFunction.
 * ShootingFunction ejects a shell, flashes, kicks the gun back and returns it, and that return's
 * completion calls ReloadGun to cycle the refiller. GunReloadFunctions is separate: it moves the
 * magazine down and sideways before bringing it back. Every target comes from the rest positions
 * taken in Start.
 */
using UnityEngine;

public class PistolWithLoader : MonoBehaviour
{

    public GameObject goMagazine;
    float MagazineStartpos;
    float MagazineEndPOs;
    float magazinXpos;
    float MagazinXendpos;

    float GunStartPos;
    float GunEndtPos;

    public GameObject ShelLExplotion;
    public GameObject ParentGun;
    public GameObject Trigger;
    public GameObject Bulletpfb;
    public float MagazineMoveDist;
    public float MagazineXposMoveDist;
    public float GunMoveDist;
    public GameObject ParticlePrefabs;

    public GameObject Refiller;
    float RefilEndPos;
    float RefilPos;
    public float MvFillerDIst;

    public bool mbZTrigger;

    // Use this for initialization

    void Start()
    {
        // Local z is read here because ReloadGun tweens the refiller with islocal set.
        RefilPos = Refiller.transform.localPosition.z;
        RefilEndPos = RefilPos - MvFillerDIst;

        GunStartPos = gameObject.transform.position.x;
        magazinXpos = goMagazine.transform.position.x;
        // The magazine leaves diagonally. Starting at x 2 and y 1, with MagazineMoveDist 0.5 and
        // MagazineXposMoveDist 0.3, it reaches x 1.7 and y 0.5, then returns.
        MagazinXendpos = magazinXpos-MagazineXposMoveDist;

        GunEndtPos = GunStartPos - GunMoveDist;

        MagazineStartpos = goMagazine.transform.position.y;
        MagazineEndPOs = MagazineStartpos - MagazineMoveDist;
    }

    // Update is called once per frame
	void Update () {

    }

	public void TriggerFunction()
	{
        // The flag has to match the model's trigger axis: an x pull swings 25 degrees, while a z
        // pull swings only 10.
        if (!mbZTrigger)
        {
            iTween.RotateTo(Trigger, iTween.Hash("x", 25, "time", .1, "easetype", iTween.EaseType.easeInQuart, "oncomplete",
                                            "ShootingFunction", "oncompletetarget", this.gameObject));
        }
        else
        {
            iTween.RotateTo(Trigger, iTween.Hash("z", 10, "time", .1, "easetype", iTween.EaseType.easeInQuart, "oncomplete",
                                            "ShootingFunction", "oncompletetarget", this.gameObject));
            
        }
	}
    public void GunReloadFunctions()
    {
        iTween.MoveTo(goMagazine, iTween.Hash("y", MagazineEndPOs, "x",MagazinXendpos, "time", .2f, "easetype", iTween.EaseType.easeInQuart));
        // The delay equals the outward time, so the return starts as the magazine reaches its low
        // point.
        iTween.MoveTo(goMagazine, iTween.Hash("y", MagazineStartpos,"x",magazinXpos, "time", .2f, "delay", .2f, "easetype", iTween.EaseType.easeInQuart));
    }

    public void ShootingFunction()
    {
        BulletShell();
        ParticlePrefabs.GetComponent<ParticleSystem>().Play(true);
        iTween.MoveTo(gameObject, iTween.Hash("x", GunEndtPos, "time", .05f, "easetype", iTween.EaseType.easeInQuart));
        // The trigger resets on the same axis it was pulled on.
        if (!mbZTrigger)
        {
            iTween.RotateTo(Trigger, iTween.Hash("x", 0, "time", .1, "easetype", iTween.EaseType.easeInQuart));
        }
        else
        {
            iTween.RotateTo(Trigger, iTween.Hash("z", 0, "time", .1, "easetype", iTween.EaseType.easeInQuart));
        }
        
        // The return is delayed only 0.02 s against a 0.05 s kick. Its completion is what calls
        // ReloadGun.
        iTween.MoveTo(gameObject, iTween.Hash("x", GunStartPos, "time", .05f, "delay", .02f, "easetype", iTween.EaseType.easeInQuart,
                                                "oncomplete","ReloadGun","oncompletetarget",gameObject));

    }

    void BulletShell()
    {
        GameObject Clone = Instantiate(Bulletpfb) as GameObject;
        Clone.transform.parent = ParentGun.transform;
        Clone.transform.localPosition = ShelLExplotion.transform.localPosition;
        Clone.transform.eulerAngles = ShelLExplotion.transform.eulerAngles;
        // Unlike the other guns' shells, this clone also copies the marker's local scale.
        Clone.transform.localScale = ShelLExplotion.transform.localScale;
        Clone.GetComponent<Rigidbody>().AddForce(Random.Range(-.5f, .5f), 1, Random.Range(-.1f, .1f), ForceMode.Impulse);
        Destroy(Clone, 2);
    }

    public void ReloadGun()
    {
        iTween.MoveTo(Refiller, iTween.Hash("z", RefilEndPos, "time", .1f, "easetype", iTween.EaseType.easeInQuart, "islocal",true));
        // The refiller goes MvFillerDIst back along local z in 0.1 s and returns after a matching
        // 0.1 s delay.
        iTween.MoveTo(Refiller, iTween.Hash("z", RefilPos, "time", .1f, "delay",.1f, "easetype", iTween.EaseType.easeInQuart, "islocal",true));
    }
}
