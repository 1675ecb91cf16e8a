/*
 * Animates a machine gun: muzzle flash, trigger pull, a position shake that ejects a shell, and a
 * magazine reload. Each Shoot call restarts a 0.15-second timer, so the trigger springs back only
 * after shots stop arriving. The shake's completion spawns the shell. ReloadGun's completion runs
 * ReadyToFireNow, which levels the magazine and sets the ready flag. iTween finds these callbacks
 * by method name on this object, so renaming those methods silently breaks the chain.
 */
using UnityEngine;
using System.Collections;

public class MachineGun_Handler : MonoBehaviour 
{
	public Transform mt_reloadPosition;
    public Transform mt_reloadMagazine;
    public Transform mt_trigger;
    public ParticleSystem mpart_muzzleFlash;
    public float mf_offsetPosi;
    public bool mb_isMagInsertRot;
    public bool mb_triggerAxisNagative;
    public GameObject Bulletpfb;
    public GameObject mg_shellPosition;

    [Header("Positions for various parts")]
    public Vector3 mv_magazine;


    Vector3 mv_backPosition;
    Vector3 mv_initialPosi;

    private bool mb_readyToFire = true;
	// Use this for initialization
	void Start () 
	{
        mpart_muzzleFlash.Stop();

        mv_initialPosi = transform.position;
        // The back position is the start position moved mf_offsetPosi lower on world x.
        mv_backPosition = new Vector3(transform.position.x - mf_offsetPosi, transform.position.y, transform.position.z);
	}
	// Update is called once per frame
	void Update () 
	{
	}

    public void ReloadGun()    
    {
        // MoveFrom snaps the magazine to mv_magazine in local space, then slides it back to its
        // current local position over 0.25 seconds before calling ReadyToFireNow.
        iTween.MoveFrom(mt_reloadMagazine.gameObject, iTween.Hash("Position", mv_magazine, "time", 0.25f, "easetype", iTween.EaseType.linear, "islocal", true, "OnComplete", "ReadyToFireNow", "OnCompleteTarget", this.gameObject));
        if (mb_isMagInsertRot)
        {
            // This tilt is undone by ReadyToFireNow, which rotates the magazine back to zero on x
            // and y over 0.5 seconds.
            mt_reloadMagazine.localRotation = Quaternion.Euler(-20, 0, 0);
        }
    }

    public void Shoot()
    {
        // Cancels the StopFire still pending from the previous shot, so during continuous fire the
        // trigger stays pulled.
        StopAllCoroutines();
        ShootEffect();

        StartCoroutine(StopFire(0.15f));
    }

    void ShootEffect()
    {
        if (!mpart_muzzleFlash.isPlaying)
        {
            mpart_muzzleFlash.Play();
        }

        if (mb_triggerAxisNagative)
        {
            // With t = deltaTime * 10 the slerp covers only part of the angle per call. At 60 fps
            // t is about 0.17, so the trigger nears -25 degrees only over repeated shots.
            mt_trigger.localRotation = Quaternion.Slerp(mt_trigger.localRotation, Quaternion.Euler(-25, 0, 0), Time.deltaTime * 10);
        }
        else
        {
            mt_trigger.localRotation = Quaternion.Slerp(mt_trigger.localRotation, Quaternion.Euler(25, 0, 0), Time.deltaTime * 10);
        }      
        // The shake's completion calls BulletShell, giving one ejected shell per shot.
        iTween.ShakePosition(this.gameObject, iTween.Hash("x", 0.015, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "BulletShell", "OnCompleteTarget", this.gameObject));
    }

    IEnumerator StopFire(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Runs only if no later Shoot cancelled this coroutine first.
        iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("x", 0, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.linear));
    }

    void BackToInitialPosition()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("x", mv_initialPosi.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 0, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "ReadyToFireNow", "OnCompleteTarget", this.gameObject));
    }

    void ReadyToFireNow()
    {
        iTween.RotateTo(mt_reloadMagazine.gameObject, iTween.Hash("x", 0, "y", 0, "Time", 0.5, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "islocal", true));
        mb_readyToFire = true;
    }

    void BulletShell()
    {
        GameObject Clone =  GameObject.Instantiate(Bulletpfb) as GameObject;
        Clone.transform.parent = this.gameObject.transform;
        // The marker's local position is reused as a local position under the gun.
        Clone.transform.localPosition = mg_shellPosition.transform.localPosition;
        Clone.transform.eulerAngles = mg_shellPosition.transform.eulerAngles + new Vector3(90, 0, 0);
        // Impulse: random sideways x between -0.5 and 0.5, upward 1, and forward z between 0.05
        // and 0.1.
        Clone.GetComponent<Rigidbody>().AddForce(Random.Range(-0.5f , 0.5f) , 1.0f , Random.Range(0.05f, 0.1f), ForceMode.Impulse);
        // Each shell is destroyed after 2 seconds, so shells don't pile up under the gun.
        Destroy(Clone, 2.0f);
    }
}
