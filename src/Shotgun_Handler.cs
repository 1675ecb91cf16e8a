/*
 * Animates a shotgun with trigger, muzzle flash and shell-fall particles, driven by S (fire) and R
 * (reload). Shoot clears mb_readyToFire. It is set again at the end of a completion chain: recoil,
 * return to rest, pump back, pump forward, ReadyToFireNow. Reload only animates the shell and
 * keeps no count, so shots are unlimited. The trigger axis and angle and the pump positions come
 * from inspector fields.
 */
using UnityEngine;

public class Shotgun_Handler : MonoBehaviour 
{
	public Transform mt_reloadPosition;
    public Transform mt_reloadShell;
    public Transform mt_reloadPullObject;
    public Transform mt_trigger;
    public ParticleSystem mpart_shellFall;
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
        mpart_shellFall.Stop();
        // The rest position that the recoil offsets use.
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
            // R is ignored while the shell still has a running tween.
            if(mt_reloadShell.GetComponent<iTween>())
            {
                return;
            }
            ReloadGun();
        }
	}

    public void ReloadGun()
    {
        // The shell starts 0.025 lower on local y and slides back up over 0.25 seconds, with no
        // callback.
        iTween.MoveFrom(mt_reloadShell.gameObject, iTween.Hash("y", -0.025f, "time", 0.25f, "easetype", iTween.EaseType.linear, "islocal", true));
    }

    public void Shoot()
    {       
        // Presses during the chain are dropped, not queued.
        if (!mb_readyToFire)
        {
            return;
        }
        mb_readyToFire = false;
        ShootEffect();
        Debug.Log("Shot Gun");
    }
    void ShootEffect()
    {
        mpart_shellFall.Play();
        mpart_muzzleFlash.Play();
        // If both axis flags are set, x wins. If neither is set, the trigger stays still.
        if (mb_trigXaxis)
        {
            iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("x", mf_trigValue, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.linear, "islocal", true));
        }
        else if (mb_trigZaxis)
        {
            iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("z", mf_trigValue, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.linear, "islocal", true));
        }

        // The recoil target is 0.05 behind the Start x in world space, so repeated shots don't
        // drift.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", mv_initialPosi.x - 0.05f, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint));
        // Only the z rotation carries the completion that continues the chain.
        iTween.RotateTo(this.gameObject, iTween.Hash("z", -2, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "BackToInitialPosition", "OnCompleteTarget", this.gameObject));
    }

    void BackToInitialPosition()
    {
        mpart_shellFall.Stop();

        // The 0.1-second delay keeps the trigger pressed briefly before all axes return to zero.
        iTween.RotateTo(mt_trigger.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "Time", 0.1, "delay", 0.1, "easetype", iTween.EaseType.linear, "islocal", true));

        iTween.MoveTo(this.gameObject, iTween.Hash("x", mv_initialPosi.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 0, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "PullBackReloadEffect", "OnCompleteTarget", this.gameObject));
        
    }

    void PullBackReloadEffect()
    {
        // The pump moves to the x of mv_reloadPull, then chains to the forward stroke.
        iTween.MoveTo(mt_reloadPullObject.gameObject, iTween.Hash("x", mv_reloadPull.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint, "OnComplete", "PullFrontReloadEffect", "OnCompleteTarget", this.gameObject, "islocal", true));
    }

    void PullFrontReloadEffect()
    {
        // The pump returns to the x of mv_reloadInitial. Completion re-enables firing.
        iTween.MoveTo(mt_reloadPullObject.gameObject, iTween.Hash("x", mv_reloadInitial.x, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint, "OnComplete", "ReadyToFireNow", "OnCompleteTarget", this.gameObject, "islocal", true));
    }

    void ReadyToFireNow()
    {
        mb_readyToFire = true;
    }
}
