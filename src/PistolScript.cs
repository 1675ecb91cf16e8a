/*
 * Animates a pistol with iTween. Pressing the trigger rotates the trigger object, and when that
 * rotation ends ShootingFunction plays the muzzle particles, ejects a shell, kicks the gun back
 * along x and then returns it. Start records the rest positions and the offset positions that the
 * recoil and magazine tweens move between, so Start must run before these methods are called. The
 * return tween names ReloadGun as its completion callback on this object.
 */
using UnityEngine;

public class PistolScript : MonoBehaviour {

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

	/// <summary>
	/// Chooses the trigger's rotation axis: false pulls it to -25 on x, true pulls it to 10 on z.
	/// ShootingFunction resets the same axis to 0.
	/// </summary>
	public bool mbZTrigger = false;

	// Use this for initialization
	void Start ()
	{
		GunStartPos = gameObject.transform.position.x;
		magazinXpos = goMagazine.transform.position.x;
		// Each end position is the start minus its configured distance. For example, a gun at x=2
		// with GunMoveDist 0.3 recoils to x=1.7.
		MagazinXendpos = magazinXpos - MagazineXposMoveDist;
		GunEndtPos = GunStartPos - GunMoveDist;
		MagazineStartpos = goMagazine.transform.position.y;
		MagazineEndPOs = MagazineStartpos - MagazineMoveDist;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Called when triggerbtn is clicked
	public void TriggerFunction()
	{
		if(!mbZTrigger)
		{
			iTween.RotateTo (Trigger,iTween.Hash("x",-25,"time",0.1,"easetype",iTween.EaseType.linear,
			                                     "oncomplete","ShootingFunction","oncompletetarget",gameObject));
		}
		else
		{
			iTween.RotateTo (Trigger,iTween.Hash("z",10,"time",0.1,"easetype",iTween.EaseType.linear,
			                                     "oncomplete","ShootingFunction","oncompletetarget",gameObject));
		}
	}

	//Calling Gun reload animation
	public void GunReloadFunctions()
	{
		iTween.MoveTo (goMagazine, iTween.Hash ("y", MagazineEndPOs, "x", MagazinXendpos, "time", 0.2f, "easetype", iTween.EaseType.linear));
		// The 0.2 s delay equals the first tween's length, so the magazine drops out fully before
		// it moves back to its start.
		iTween.MoveTo (goMagazine, iTween.Hash ("y", MagazineStartpos,"x",magazinXpos, "time", 0.2f,"delay",0.2f, "easetype", iTween.EaseType.linear));
	}

	//Call when we trigger it to fire it
	public void ShootingFunction()
	{
		ParticlePrefabs.GetComponent<ParticleSystem> ().Play ();
		BulletShell ();
		iTween.MoveTo(gameObject,iTween.Hash("x",GunEndtPos,"time",0.05f, "easetype", iTween.EaseType.linear));
		if(!mbZTrigger)
		{
			iTween.RotateTo (Trigger,iTween.Hash("x",0,"time",0.1,"easetype",iTween.EaseType.linear));
		}
		else
		{
			iTween.RotateTo (Trigger,iTween.Hash("z",0,"time",0.1,"easetype",iTween.EaseType.linear));
		}
		// The 0.05 s delay matches the recoil tween's length, so the return starts only once the
		// kick has ended.
		iTween.MoveTo(gameObject,iTween.Hash("x",GunStartPos,"time",0.05f, "delay",0.05f,"easetype", iTween.EaseType.linear,
		                                     "oncomplete","ReloadGun","oncompletetarget",gameObject));
	}

	void BulletShell()
	{
		GameObject Bullet = Instantiate (Bulletpfb) as GameObject;
		Bullet.transform.parent = ParentGun.transform;
		Bullet.transform.localPosition = ShelLExplotion.transform.localPosition;
		Bullet.transform.eulerAngles = ShelLExplotion.transform.eulerAngles;
		// The impulse is mostly upward, with a small random sideways scatter on x and z.
		Bullet.GetComponent<Rigidbody> ().AddForce (Random.Range (-0.5f, 0.5f), 1.0f, Random.Range (-0.1f, 0.1f), ForceMode.Impulse);
		// Each shell is removed after 2 seconds, so repeated shots do not pile up.
		Destroy (Bullet, 2.0f);
	}
}
