/*
 * Animates a shotgun with a five-shell magazine. It starts with no shells and not ready, so S does
 * nothing until R has reloaded. ReloadGun calls itself through each tween's completion, adding one
 * shell per 0.25-second tween until the count is 5, then sets ready. Each shot spends one shell
 * and runs recoil, return, pump back and pump forward, ending in ReadyToFireNow.
 */
using UnityEngine;

public class Shotgun_3 : MonoBehaviour 
{
    public Transform mt_reloadPosition;
    public Transform mt_reloadShell;
    public Transform mt_reloadPullObject;
    public ParticleSystem mpart_shellFall;
    int mi_bulletCount;
    bool mb_readyToFire;
	// Use this for initialization
	void Start () 
	{
        mpart_shellFall.Stop();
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
            // While a reload tween exists on the shell, R is ignored, which keeps a second
            // self-calling reload chain from starting.
            if(mt_reloadShell.GetComponent<iTween>())
            {
                return;
            }
            ReloadGun();
        }
	}

    public void ReloadGun()
    {
        // Firing stays blocked until the count reaches 5. For example, from 2 shells three more
        // tweens run (about 0.75 seconds), then the next call sees 5 and sets the flag.
        mb_readyToFire = false;
        if (mi_bulletCount >= 5)
        {
            mb_readyToFire = true;
            return;
        }
        mi_bulletCount++;
        // The shell starts 0.025 lower on local y and slides up. Completion re-enters ReloadGun.
        iTween.MoveFrom(mt_reloadShell.gameObject, iTween.Hash("y", -0.025f, "time", 0.25f, "easetype", iTween.EaseType.linear, "islocal", true, "OnComplete", "ReloadGun", "OnCompleteTarget", this.gameObject));
    }

    public void Shoot()
    {
        if (!mb_readyToFire)
        {
            return;
        }
        // With zero shells the shot is refused and the flag stays as it was.
        if (mi_bulletCount > 0)
        {
            mi_bulletCount--;
        }
        else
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
        // The offset is relative to the current position. BackToInitialPosition adds the same 0.05
        // back. Both this move and the rotation name BackToInitialPosition as their completion.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", transform.position.x - 0.05f, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "BackToInitialPosition", "OnCompleteTarget", this.gameObject));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", -2, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "BackToInitialPosition", "OnCompleteTarget", this.gameObject));
    }

    void BackToInitialPosition()
    {
        mpart_shellFall.Stop();
        iTween.MoveTo(this.gameObject, iTween.Hash("x", transform.position.x + 0.05f, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint));
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 0, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeInQuint, "OnComplete", "PullBackReloadEffect", "OnCompleteTarget", this.gameObject));
    }

    void PullBackReloadEffect()
    {
        // The pump travels between fixed local x values: 0.326 back, then 0.29 forward.
        iTween.MoveTo(mt_reloadPullObject.gameObject, iTween.Hash("x", 0.326f, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint, "OnComplete", "PullFrontReloadEffect", "OnCompleteTarget", this.gameObject, "islocal", true));
    }

    void PullFrontReloadEffect()
    {
        iTween.MoveTo(mt_reloadPullObject.gameObject, iTween.Hash("x", 0.29f, "Time", 0.1, "delay", 0, "easetype", iTween.EaseType.easeOutQuint, "OnComplete", "ReadyToFireNow", "OnCompleteTarget", this.gameObject, "islocal", true));
    }

    void ReadyToFireNow()
    {
        mb_readyToFire = true;
    }
}
