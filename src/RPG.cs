/*
 * Animates a rocket launcher from the keyboard: S fires and R reloads the visible shell. A shot is
 * accepted only while mb_readyToFire is set. Shoot clears it and starts a completion chain:
 * recoil, return to rest, pull the handle back, push it forward. ReadyToFireNow at the end sets
 * the flag again, after about 0.4 seconds of tweens. Reloading ignores that flag and can run at
 * any time.
 */
using UnityEngine;

public class RPG : MonoBehaviour 
{
    public Transform mt_reloadPosition;
    public Transform mt_reloadShell;
    public Transform mt_reloadPullObject;
    public Transform mt_trigger;
    public ParticleSystem mpart_muzzleFlash;
    public bool mb_trigXaxis, mb_trigZaxis;
    public float mf_trigValue;

    [Header("Positions for various parts")]
    public Vector3 mv_reloadPull;
    [Header("Positions for various parts")]
    public Vector3 mv_reloadInitial;


    int mi_bulletCount;
    Vector3 mv_backPosition;
    Vector3 mv_initialPosi;
    bool mb_readyToFire = true;
	// Use this for initialization
	void Start () 
	{
        mv_initialPosi = transform.position;
	}
	// Update is called once per frame
	void Update () 
	{
        if(Input.GetKeyDown(KeyCode.S))
        {
            Shoot();
        }
        if(Input.GetKeyDown(KeyCode.R))
        {
            // A tween still running on the shell, such as the z move from BackToInitialPosition,
            // is stopped first so it doesn't fight the new reload animation.
            if (mt_reloadShell.GetComponent<iTween>())
            {
                iTween.Stop(mt_reloadShell.gameObject);
            }
            ReloadGun();
        }
	}

    public void ReloadGun()
    {
        // The flash stays hidden during reload until ShootEffect reactivates it.
        mpart_muzzleFlash.gameObject.SetActive(false);
        mpart_muzzleFlash.Stop();
        // The shell starts 0.25 ahead of rest on local z, then after a 0.5-second delay slides
        // back over 0.5 seconds.
        mt_reloadShell.localPosition = mv_reloadInitial + new Vector3(0.0f, 0.0f, 0.25f);
        iTween.MoveTo(mt_reloadShell.gameObject, iTween.Hash("position", mv_reloadInitial, "time", 0.5f, "delay", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
    }

    public void Shoot()
    {       
        // Presses during the recoil/reload chain are dropped, not queued.
        if (!mb_readyToFire)
        {
            return;
        }
        mb_readyToFire = false;
        ShootEffect();
    }
    void ShootEffect()
    {
        mpart_muzzleFlash.gameObject.SetActive(true);
        mpart_muzzleFlash.Play();
        // If both axis flags are set, x wins. If neither is set, the trigger does not move.
        if (mb_trigXaxis)
        {
            iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("x", mf_trigValue, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.linear, "islocal", true));
        }
        else if (mb_trigZaxis)
        {
            iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("z", mf_trigValue, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.linear, "islocal", true));
        }

        // The target comes from the Start position, not the current one, so repeated shots land on
        // the same recoil point instead of drifting.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", mv_initialPosi.x - 0.05f, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint));
        // Only this rotation carries the completion callback. Both tweens last 0.1 seconds.
        iTween.RotateTo(this.gameObject, iTween.Hash("x", -2, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "BackToInitialPosition", "OnCompleteTarget", this.gameObject));
    }

    void BackToInitialPosition()
    {
        Debug.Log("BACK POSI");
        // The 0.1-second delay keeps the trigger pressed briefly before all three axes return to
        // zero.
        iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "Time", 0.1, "delay", 0.1, "easetype", iTween.EaseType.linear, "islocal", true));

        iTween.MoveTo(this.gameObject, iTween.Hash("x", mv_initialPosi.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint));
        iTween.RotateTo(this.gameObject, iTween.Hash("x", 0, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "PullBackReloadEffect", "OnCompleteTarget", this.gameObject));

        // Pushes the shell out to local z 3 over 0.25 seconds. It stays there until ReloadGun
        // places it back.
        iTween.MoveTo(mt_reloadShell.gameObject, iTween.Hash("z", 3, "time", 0.25f, "easetype", iTween.EaseType.linear, "islocal", true));

        
    }

    void PullBackReloadEffect()
    {
        // The handle goes to the x of mv_reloadPull, and completion chains to the forward stroke.
        iTween.MoveTo(mt_reloadPullObject.gameObject, iTween.Hash("x", mv_reloadPull.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint, "OnComplete", "PullFrontReloadEffect", "OnCompleteTarget", this.gameObject, "islocal", true));
        
    }

    void PullFrontReloadEffect()
    {
        // The handle returns to the x of mv_reloadInitial. Completion re-enables firing.
        iTween.MoveTo(mt_reloadPullObject.gameObject, iTween.Hash("x", mv_reloadInitial.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint, "OnComplete", "ReadyToFireNow", "OnCompleteTarget", this.gameObject, "islocal", true));
        
    }

    void ReadyToFireNow()
    {
        mb_readyToFire = true;
    }
}
