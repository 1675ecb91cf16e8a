using UnityEngine;
using Xunit;

public class WeaponTests
{
    [Fact]
    public void PistolFiresKicksBackDropsAShellAndReloads()
    {
        Play.ToMenu();
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1", "click PistolScript.TriggerFunction", "wait 0.12");
        Assert.True(Play.Find("Pistol").transform.position.x < -0.05f);
        Assert.True(Play.Find("Pistol/MuzzleFlash").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Play.Find("Pistol/Shell(Clone)").GetComponent<Rigidbody>());
        Play.Do("wait 2.5");
        Assert.Equal(0, Play.Find("Pistol").transform.position.x);
        Assert.Equal(0, Play.Find("Pistol/Trigger").transform.eulerAngles.x);
        Assert.DoesNotContain(Engine.Objects, go => go.name == "Shell(Clone)");
    }
}
