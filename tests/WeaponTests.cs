/*
 * Loads the game scene and drives each gun by command, sampling transforms every 0.02 s. The tests
 * check that triggers, kicks and reload parts move and then return, that particles play, and that
 * shells appear and disappear. Run is the shared check: it records each part's local pose, issues
 * one command, steps 130 frames (2.6 s), asserts that each part moved and ended at its start pose,
 * and returns the shell count summed over all frames. Shots counts Shotgun3 kicks by its x
 * position. The icon tests step from the first Menu frame so the animation phase is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    [Fact]
    public void PistolFiresKicksBackDropsAShellAndComesBack()
    {
        Play.ToMenu();
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1", "click PistolScript.TriggerFunction", "wait 0.12");
        Assert.True(Play.Find("Pistol").transform.position.x < -0.05f);
        Assert.True(Play.Find("Pistol/MuzzleFlash").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Play.Find("Pistol/Shell(Clone)").GetComponent<Rigidbody>());
        Play.Do("wait 2.5");
        // After 2.5 s the kick has returned to x 0, the trigger angle is back to 0 and the shell
        // is destroyed.
        Assert.Equal(0, Play.Find("Pistol").transform.position.x);
        Assert.Equal(0, Play.Find("Pistol/Trigger").transform.eulerAngles.x);
        Assert.DoesNotContain(Engine.Objects, go => go.name == "Shell(Clone)");
    }

    /// <summary>Trigger, flash, kick and return, and a shell that lives 2 s where the gun has one.</summary>
    [Fact]
    public void EachGunFiresItsWholeSequence()
    {
        ToGame();
        // The count is summed once per 0.02-s frame, so a shell living 2 s adds about 100. The
        // range 95–101 absorbs the frames at either end, and guns without a shell give 0.
        Assert.InRange(Run("click Gun_5Script.TriggerFunction", "Gun5", "Gun5/Trigger"), 95, 101);
        Assert.InRange(Run("click MachineGun_Handler.Shoot", "MachineGun", "MachineGun/Trigger"), 95, 101);
        Assert.InRange(Run("click MachineGunsScripts.ShootingFunction", "MachineGun2"), 95, 101);
        Assert.InRange(Run("click PistolWithLoader.TriggerFunction", "LoaderPistol", "LoaderPistol/Trigger", "LoaderPistol/Slide"), 95, 101);
        Assert.InRange(Run("key Space", "Sniper", "Sniper/Trigger", "Sniper/Bolt"), 95, 101);
        Assert.Equal(0, Run("click PistolBendScript.TriggerFunction", "BendPistol", "BendPistol/Trigger"));
        Assert.Equal(0, Run("key S", "RPG", "RPG/Trigger", "RPG/Pull", "Shotgun", "Shotgun/Trigger", "Shotgun/Pump"));
    }

    /// <summary>A tween launched when another ends begins after it; one like a running tween is dropped; a second shot during the kick leaves the gun at rest.</summary>
    [Fact]
    public void KicksReachTheirEndBeforeTheyReturnAndRapidFireEndsAtRest()
    {
        ToGame();
        // R loads the guns, and after 1.5 s S fires the RPG and both shotguns while Space fires
        // the sniper.
        Play.Do("key R", "wait 1.5", "key S", "key Space");
        Transform shotgun = Play.Find("Shotgun").transform, shotgun3 = Play.Find("Shotgun3").transform, bolt = Play.Find("Sniper/Bolt").transform;
        // The minima start at 0, which suits the angles. The bolt x is positive, so its 0 is
        // replaced by the first sample, Math.Min(x, x).
        float[] lowest = new float[3];
        for (int frame = 0; frame < 60; frame++)
        {
            Play.Do("wait 0.02");
            lowest[0] = Math.Min(lowest[0], shotgun.eulerAngles.z);
            lowest[1] = Math.Min(lowest[1], shotgun3.eulerAngles.z);
            lowest[2] = Math.Min(lowest[2] == 0 ? bolt.position.x : lowest[2], bolt.position.x);
        }
        // Both shotguns reach -2 and the bolt reaches 27.1 before returning to 0 and 27.3. This
        // shows each kick finished before its return tween started.
        Assert.Equal(new[] { -2f, -2f, 27.1f }, lowest.Select(value => (float)Math.Round(value, 3)));
        Assert.Equal(new[] { 0f, 0f, 27.3f }, new[] { shotgun.eulerAngles.z, shotgun3.eulerAngles.z, bolt.position.x }.Select(value => (float)Math.Round(value, 3)));
        // Ten shots 0.04 s apart land during running kicks, yet the gun still ends at its rest x
        // of 6.
        for (int shot = 0; shot < 10; shot++)
        {
            Play.Do("click MachineGun_Handler.Shoot", "wait 0.04");
        }
        Play.Do("wait 1");
        Assert.Equal(6, Play.Find("MachineGun").transform.position.x);
        // A second S press 0.1 s after the first still leaves the RPG at x 18 and the Shotgun at x
        // 21 after 3 s.
        Play.Do("key S", "wait 0.1", "key S", "wait 3");
        Assert.Equal(new[] { 18f, 21f }, new[] { Play.Find("RPG").transform.position.x, Play.Find("Shotgun").transform.position.x });
    }

    [Fact]
    public void EachGunReloadsAndBringsItsPartsBack()
    {
        ToGame();
        Run("click PistolScript.GunReloadFunctions", "Pistol/Magazine");
        Run("click Gun_5Script.BulletLoading", "Gun5/Bullet", "Gun5/Refiller");
        Run("click MachineGun_Handler.ReloadGun", "MachineGun/Magazine");
        Run("click MachineGunsScripts.GunReloadFunctions", "MachineGun2/Magazine");
        Run("click PistolBendScript.GunReloadFunctions", "BendPistol/Barrel", "BendPistol/Barrel/Bullet");
        Run("click PistolWithLoader.GunReloadFunctions", "LoaderPistol/Magazine");
        Run("key K", "Sniper/Magazine");
        Run("key R", "RPG/Rocket", "Shotgun/Shell", "Shotgun3/Shell");
    }

    /// <summary>None loaded: S does nothing; R tops the load up to five, and each S fires one.</summary>
    [Fact]
    public void Shotgun3FiresOnlyLoadedShellsUpToFive()
    {
        ToGame();
        // With nothing loaded, a press gives no kick.
        Assert.Equal(0, Shots(1));
        Play.Do("key R", "wait 1.5");
        // The first R loads two shells, so both presses kick. The second R tops the load up to
        // five, so seven presses kick only five times.
        Assert.Equal(2, Shots(2));
        Play.Do("key R", "wait 1.5");
        Assert.Equal(5, Shots(7));
    }

    [Fact]
    public void MoreGamesIconPulsesEveryHalfSecondAndSparksGoRoundTheLoop()
    {
        ToMenuStart();
        Play.Do("wait 0.02");
        var scales = new List<float>();
        var sparks = new List<string>();
        for (int i = 0; i < 8; i++)
        {
            Play.Do("wait 0.5");
            scales.Add(Play.Find("MoreGamesIcon/MGIcon").transform.localScale.x);
            sparks.Add(Play.Find("MoreGamesIcon/Spark1").transform.position + " " + Play.Find("MoreGamesIcon/Spark2").transform.position);
        }
        // Samples are 0.5 s apart: even samples read a scale of 0.7 and odd samples read 1, within
        // 0.015.
        Assert.All(scales, (scale, i) => Assert.Equal(i % 2 == 0 ? 0.7 : 1, scale, 0.015));
        Assert.Equal("(-4.18, 1.58, 0) (-1.87, 1.58, 0)", sparks[2]);
        Assert.Equal("(-1.87, 2.35, 0) (-4.18, 2.35, 0)", sparks[5]);
        Assert.Equal("(-4.18, 2.35, 0) (-1.87, 2.35, 0)", sparks[7]);
    }

    [Fact]
    public void Type4IconShowsTheNextSpriteEveryHalfSecond()
    {
        ToMenuStart();
        // The 0.24-s offset samples midway between sprite changes. The first sample has no sprite,
        // then type4_1 to type4_4 follow, wrapping to type4_0.
        Play.Do("wait 0.24");
        var names = new List<string>();
        for (int i = 0; i < 7; i++)
        {
            names.Add(Play.Find("Type4Icon").GetComponent<SpriteRenderer>().sprite?.name);
            Play.Do("wait 0.5");
        }
        Assert.Equal(new[] { null, "type4_1", "type4_2", "type4_3", "type4_4", "type4_0", "type4_1" }, names);
    }

    [Fact]
    public void ManagersSurviveSceneLoadsAndPlayAreaRegistersInGameScene()
    {
        Play.ToMenu();
        GameObject managers = Play.Find("Managers");
        // myScript stays null in the menu and is set when PlayArea in GameScene loads. Exactly one
        // Managers object exists after the scene change, the same instance as before.
        Assert.Null(PlayAreaManager.myScript);
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1");
        Assert.Same(managers, Assert.Single(Engine.Objects, go => go.name == "Managers"));
        Assert.Same(Play.Find("PlayArea").GetComponent<PlayAreaManager>(), PlayAreaManager.myScript);
    }

    static void ToGame()
    {
        Play.ToMenu();
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1");
    }

    static void ToMenuStart()
    {
        Play.Start();
        while (Application.loadedLevelName != "Menu")
        {
            Play.Do("wait 0.02");
        }
    }

    /// <summary>Fires Shotgun3 (key S) as often as given; returns how often it kicked back.</summary>
    static int Shots(int presses)
    {
        int kicks = 0;
        for (int i = 0; i < presses; i++)
        {
            Play.Do("key S", "wait 0.1");
            // The x is read 0.1 s after the press, and anything below 23.99 counts as a kick. The
            // extra 0.5 s wait lets the gun return before the next press.
            kicks += Play.Find("Shotgun3").transform.position.x < 23.99f ? 1 : 0;
            Play.Do("wait 0.5");
        }
        return kicks;
    }

    /// <summary>Over 2.6 s each part moves and comes back, each gun plays particles; returns the frames a shell lived.</summary>
    static int Run(string command, params string[] parts)
    {
        // Play.Find uses First, so a missing part fails the test here.
        GameObject[] objects = parts.Select(Play.Find).ToArray();
        string[] start = objects.Select(Pose).ToArray();
        bool[] moved = new bool[parts.Length], played = new bool[parts.Length];
        int shells = 0;
        Play.Do(command);
        for (int frame = 0; frame < 130; frame++)
        {
            Play.Do("wait 0.02");
            for (int i = 0; i < parts.Length; i++)
            {
                // Pose strings are compared, so a part counts as moved if any frame's formatted
                // pose differs from the start.
                moved[i] |= Pose(objects[i]) != start[i];
                // Only direct children of the part are searched for a playing ParticleSystem.
                played[i] |= Engine.Objects.Any(go => go.transform.parent == objects[i].transform && go.GetComponent<ParticleSystem>()?.isPlaying == true);
            }
            // The same shell is counted on every frame it exists, so the total equals the frames
            // it lived.
            shells += Engine.Objects.Count(go => go.name == "Shell(Clone)" && go.GetComponent<Rigidbody>());
        }
        for (int i = 0; i < parts.Length; i++)
        {
            Assert.True(moved[i], parts[i] + " did not move");
            Assert.Equal(start[i], Pose(objects[i]));
            // Paths containing '/' are sub-parts and are exempt from the particle check.
            Assert.True(played[i] || parts[i].Contains('/'), parts[i] + " played no particles");
        }
        return shells;
    }

    static string Pose(GameObject go)
    {
        // Local position and local angles are joined as text, so equality means equal formatted
        // values.
        return go.transform.localPosition + " " + go.transform.localEulerAngles;
    }
}
