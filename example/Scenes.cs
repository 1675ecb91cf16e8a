/*
 * Builds the game's scenes in code: Register gives Engine a builder for each of four names, and
 * each builder creates GameObjects, adds the game's scripts and fills their inspector fields. Part
 * makes a named object under an optional parent at a local position, active or not, and Text puts
 * a UI Text or TextMesh on a new Part. Splash creates the config object and the manager scripts,
 * and Menu the canvas with its buttons and icons. GameScene creates a pause panel and ten guns
 * placed 3 units apart along x, each with its child parts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a Unity build: the game's four scenes, built in code with the inspector
/// values a release build sets.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("Menu", Menu);
        // Loading needs only a LoadingManager, whose Start loads the scene named in
        // LoadingManager.SceneName.
        Engine.AddScene("Loading", () => new GameObject("LoadingManager").AddComponent<LoadingManager>());
        Engine.AddScene("GameScene", GameScene);
    }

    static GameObject Part(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        // The position is set after the parent, so x, y and z are offsets from the parent; for a
        // root object they are world coordinates.
        go.transform.localPosition = new Vector3(x, y, z);
        // Objects created inactive, such as the popups, panels and the loader, stay hidden until a
        // script activates them.
        go.SetActive(active);
        return go;
    }

    static T Text<T>(string name, GameObject parent, string text = "") where T : Component, new()
    {
        T c = Part(name, parent).AddComponent<T>();
        // T must be Text or TextMesh: the else branch casts to TextMesh.
        if (c is Text t)
        {
            t.text = text;
        }
        else
        {
            (c as TextMesh).text = text;
        }
        return c;
    }

    static void Splash()
    {
        // gameConfigs, GameConfigs2015 and ImageLoader share this object; ImageLoader uses
        // SendMessage on its own GameObject to send loadmenusomedelay, so the receiver has to sit
        // here.
        GameObject root = Part("GameConfigs2015", null);
        gameConfigs configs = root.AddComponent<gameConfigs>();
        configs.gameName = "Gun Simulator";
        configs.gameXML_ID = 1;
        configs.adMobID = "ca-app-pub-0000000000000000/1111111111";
        configs.testingBuild = false;
        configs.xmlPaths3 = "http://studio.example/configs/allcommon.xml";
        configs.backupLink = "http://studio.example/backup/allcommon.xml";
        configs.FBCaption = "The best gun simulator";
        // The update popup starts inactive under the config root.
        configs.updatePopup = Part("UpdatePopup", root, active: false);
        root.AddComponent<GameConfigs2015>();
        ImageLoader loader = root.AddComponent<ImageLoader>();
        // NativePopUp builds the rating link from this package name through ImageLoader.mee.
        loader.gamePackageName = "com.example.gungame";
        loader.MenuAdObject = Part("MenuAd", root, active: false);
        configs.AsyncLoaderObj = Part("AsyncLoaderObj", root);
        // AsyncLoader's showme and hideme toggle this Loader child, which starts hidden.
        configs.AsyncLoaderObj.AddComponent<AsyncLoader>().Loader = Part("Loader", configs.AsyncLoaderObj, active: false);

        // Managers holds scripts that others reach through static fields, such as
        // NativePopUp.myScript and GoogleMobileAdsDemoScript.myScript, which their Awake sets.
        GameObject managers = Part("Managers", null);
        managers.AddComponent<DontDestroy>();
        managers.AddComponent<RS_SetPrefsHash>();
        managers.AddComponent<AppInstallCheck>();
        managers.AddComponent<NativePopUp>();
        managers.AddComponent<InAppPurchaseManager>();
        managers.AddComponent<GoogleMobileAdsDemoScript>();
        // FBMainMenu subscribes to FBLoginButton.LoginEvent in Awake, so the login button built in
        // Menu reaches it through that static event.
        managers.AddComponent<FBMainMenu>();
        managers.AddComponent<AchievementUnlocker>();
        managers.AddComponent<PlusButtonsAPIExample>().Buttons = Part("PlusButtons", managers);
    }

    static void Menu()
    {
        // Other scripts reach AdsManager through AdsManager.myScript, for toasts and purchase
        // rewards.
        Part("AdsManager", null).AddComponent<AdsManager>();
        GameObject canvas = Part("Canvas", null);
        MenuManager menu = canvas.AddComponent<MenuManager>();
        menu.Text_Coins = new[] { Text<Text>("CoinsText", canvas), Text<Text>("UpgradeCoinsText", canvas) };
        menu.Guns = Part("Guns", canvas);
        menu.BtnUnlockAllGuns = new[] { Part("BtnUnlockAllGuns", canvas) };
        menu.BtnDownloadGame = Part("BtnDownloadGame", canvas);
        menu.InAppTexts = new Text[4];
        // Creates PriceText1 to PriceText4 for i = 0 to 3.
        for (int i = 0; i < menu.InAppTexts.Length; i++)
        {
            menu.InAppTexts[i] = Text<Text>("PriceText" + (i + 1), canvas);
        }
        menu.Btn_Sign = Text<Text>("BtnSignText", canvas, "Sign In");
        canvas.AddComponent<BtnAct_AdsRelated>();

        Tween_Menu menuPanel = Part("MenuPanel", canvas).AddComponent<Tween_Menu>();
        // TitleBar and MainPanel are children of MenuPanel; MainPanel starts inactive.
        menuPanel.TtlBar = Part("TitleBar", menuPanel.gameObject);
        Text<Text>("TitleText", menuPanel.TtlBar, "Gun Simulator");
        menuPanel.Panel = Part("MainPanel", menuPanel.gameObject, active: false);
        Tween_Upgrade upgrade = Part("UpgradePanel", canvas).AddComponent<Tween_Upgrade>();
        upgrade.Panel = Part("UpgradeButtons", upgrade.gameObject, active: false);

        // The login button sits at local (2, -3) under the canvas, and its RefBtn holds MainPanel.
        FBLoginButton fb = Part("FBLoginButton", canvas, 2, -3).AddComponent<FBLoginButton>();
        fb.LoginText = Text<TextMesh>("FBLoginText", fb.gameObject, "Connect");
        fb.RefBtn = new[] { menuPanel.Panel };

        // The more-games icons are roots, not canvas children: the type3 icon at (-3, 2) with its
        // icon and two sparks, and the type4 icon at (3, 2).
        type3Script type3 = Part("MoreGamesIcon", null, -3, 2).AddComponent<type3Script>();
        type3.MGIcon = Part("MGIcon", type3.gameObject);
        type3.type3Spark1 = Part("Spark1", type3.gameObject);
        type3.type3Spark2 = Part("Spark2", type3.gameObject);
        GameObject type4 = Part("Type4Icon", null, 3, 2);
        // The SpriteRenderer is on the same object as type4Script, and show prints its current
        // sprite name.
        type4.AddComponent<SpriteRenderer>();
        type4Script icons = type4.AddComponent<type4Script>();
        icons.type4SpirteList = new Sprite[5];
        // Five sprites named type4_0 to type4_4, so show output tells which one is set.
        for (int i = 0; i < icons.type4SpirteList.Length; i++)
        {
            icons.type4SpirteList[i] = new Sprite { name = "type4_" + i };
        }
    }

    static GameObject Shell()
    {
        // The shell is made as a root object rather than with Part, then handed to Engine.Prefab;
        // each gun calls Shell, so no two guns share one shell object.
        GameObject shell = new GameObject("Shell");
        shell.AddComponent<Rigidbody>();
        return Engine.Prefab(shell);
    }

    static ParticleSystem Particles(string name, GameObject gun)
    {
        // The particle system sits on its own child, so show lists it under the gun, as in
        // "Pistol/MuzzleFlash".
        return Part(name, gun).AddComponent<ParticleSystem>();
    }

    static void GameScene()
    {
        GameObject area = Part("PlayArea", null);
        // The pause panel starts inactive under PlayArea.
        area.AddComponent<PlayAreaManager>().Panel_Pause = Part("Panel_Pause", area, active: false);

        // Ten guns are roots spaced 3 units apart along x: Pistol at 0, Gun5 at 3, and so on up to
        // Sniper at 27.
        GameObject gun = Part("Pistol", null, 0);
        PistolScript pistol = gun.AddComponent<PistolScript>();
        // Magazine, ShellPoint and Trigger have the same local offsets on every gun that has them:
        // (0, -0.2), (0.1, 0.1) and (0, -0.1).
        pistol.goMagazine = Part("Magazine", gun, 0, -0.2f);
        pistol.ShelLExplotion = Part("ShellPoint", gun, 0.1f, 0.1f);
        // ParentGun is the gun's own root object.
        pistol.ParentGun = gun;
        pistol.Trigger = Part("Trigger", gun, 0, -0.1f);
        pistol.Bulletpfb = Shell();
        pistol.ParticlePrefabs = Particles("MuzzleFlash", gun).gameObject;
        pistol.MagazineMoveDist = 0.3f;
        pistol.MagazineXposMoveDist = 0.1f;
        pistol.GunMoveDist = 0.2f;

        // gun is reused for each new gun; the previous script's fields already hold their
        // references.
        gun = Part("Gun5", null, 3);
        Gun_5Script gun5 = gun.AddComponent<Gun_5Script>();
        gun5.Refiller = Part("Refiller", gun, 0.2f);
        gun5.BulletPrfb = Part("Bullet", gun, 0, 0.1f);
        gun5.GunTrigger = Part("Trigger", gun, 0, -0.1f);
        gun5.ParticlePrefabs = Particles("MuzzleFlash", gun).gameObject;
        gun5.ParentGun = gun;
        gun5.ShelLExplotion = Part("ShellPoint", gun, 0.1f, 0.1f);
        gun5.BulletpfbShell = Shell();
        gun5.MoveDisForLoadTrigger = 0.2f;

        gun = Part("MachineGun", null, 6);
        MachineGun_Handler machineGun = gun.AddComponent<MachineGun_Handler>();
        // This script, RPG and the shotgun scripts take Transforms and ParticleSystems where the
        // other guns take GameObjects, hence .transform here.
        machineGun.mt_reloadPosition = Part("ReloadPosition", gun, 0, -0.5f).transform;
        machineGun.mt_reloadMagazine = Part("Magazine", gun, 0, -0.2f).transform;
        machineGun.mt_trigger = Part("Trigger", gun, 0, -0.1f).transform;
        machineGun.mpart_muzzleFlash = Particles("MuzzleFlash", gun);
        machineGun.mf_offsetPosi = 0.1f;
        machineGun.mb_isMagInsertRot = true;
        machineGun.Bulletpfb = Shell();
        machineGun.mg_shellPosition = Part("ShellPoint", gun, 0.1f, 0.1f);
        // mv_magazine equals ReloadPosition's local offset, (0, -0.5, 0).
        machineGun.mv_magazine = new Vector3(0, -0.5f, 0);

        gun = Part("MachineGun2", null, 9);
        MachineGunsScripts machineGun2 = gun.AddComponent<MachineGunsScripts>();
        machineGun2.goMagazine = Part("Magazine", gun, 0, -0.2f);
        machineGun2.ShelLExplotion = Part("ShellPoint", gun, 0.1f, 0.1f);
        machineGun2.ParentGun = gun;
        machineGun2.Bulletpfb = Shell();
        machineGun2.MagazineMoveDist = 0.3f;
        machineGun2.GunMoveDist = 0.15f;
        machineGun2.ParticlePrefabs = Particles("MuzzleFlash", gun).gameObject;

        gun = Part("BendPistol", null, 12);
        PistolBendScript bend = gun.AddComponent<PistolBendScript>();
        bend.GunTrigger = Part("Trigger", gun, 0, -0.1f);
        bend.ParticlePrefabs = Particles("MuzzleFlash", gun).gameObject;
        bend.GunBarrel = Part("Barrel", gun, 0.2f);
        // Bullet is a child of Barrel, so with no rotation or scale its world position is gun (12,
        // 0, 0) plus barrel (0.2, 0, 0) plus (0, 0, 0.1) = (12.2, 0, 0.1).
        bend._bullet = Part("Bullet", bend.GunBarrel, 0, 0, 0.1f);
        bend.BulletMoveDist = 0.2f;
        bend.GunMoveDist = 0.2f;

        gun = Part("LoaderPistol", null, 15);
        PistolWithLoader loader = gun.AddComponent<PistolWithLoader>();
        loader.goMagazine = Part("Magazine", gun, 0, -0.2f);
        loader.ShelLExplotion = Part("ShellPoint", gun, 0.1f, 0.1f);
        loader.ParentGun = gun;
        loader.Trigger = Part("Trigger", gun, 0, -0.1f);
        loader.Bulletpfb = Shell();
        loader.MagazineMoveDist = 0.3f;
        loader.MagazineXposMoveDist = 0.1f;
        loader.GunMoveDist = 0.2f;
        loader.ParticlePrefabs = Particles("MuzzleFlash", gun).gameObject;
        loader.Refiller = Part("Slide", gun, 0, 0.1f);
        loader.MvFillerDIst = 0.15f;

        gun = Part("RPG", null, 18);
        RPG rpg = gun.AddComponent<RPG>();
        // mv_reloadInitial (0.2, 0, 0.5) equals the Rocket's local start; the reload position lies
        // 0.25 further along z, at 0.75.
        rpg.mt_reloadPosition = Part("ReloadPosition", gun, 0.2f, 0, 0.75f).transform;
        rpg.mt_reloadShell = Part("Rocket", gun, 0.2f, 0, 0.5f).transform;
        rpg.mt_reloadPullObject = Part("Pull", gun, 0.2f, 0.1f).transform;
        rpg.mt_trigger = Part("Trigger", gun, 0, -0.1f).transform;
        rpg.mpart_muzzleFlash = Particles("MuzzleFlash", gun);
        // RPG sets the X-axis trigger flag with value 20, and the shotgun sets the Z-axis flag
        // with 15.
        rpg.mb_trigXaxis = true;
        rpg.mf_trigValue = 20;
        rpg.mv_reloadPull = new Vector3(0.3f, 0, 0);
        rpg.mv_reloadInitial = new Vector3(0.2f, 0, 0.5f);

        gun = Part("Shotgun", null, 21);
        Shotgun_Handler shotgun = gun.AddComponent<Shotgun_Handler>();
        shotgun.mt_reloadPosition = Part("ReloadPosition", gun, 0, -0.2f).transform;
        shotgun.mt_reloadShell = Part("Shell", gun, 0.1f, -0.05f).transform;
        shotgun.mt_reloadPullObject = Part("Pump", gun, 0.29f).transform;
        shotgun.mt_trigger = Part("Trigger", gun, 0, -0.1f).transform;
        shotgun.mpart_shellFall = Particles("ShellFall", gun);
        shotgun.mpart_muzzleFlash = Particles("MuzzleFlash", gun);
        shotgun.mb_trigZaxis = true;
        shotgun.mf_trigValue = 15;
        shotgun.mv_reloadPull = new Vector3(0.33f, 0, 0);
        // mv_reloadInitial (0.29, 0, 0) is the Pump's own local offset, and mv_reloadPull (0.33,
        // 0, 0) lies 0.04 further along x.
        shotgun.mv_reloadInitial = new Vector3(0.29f, 0, 0);

        gun = Part("Shotgun3", null, 24);
        Shotgun_3 shotgun3 = gun.AddComponent<Shotgun_3>();
        shotgun3.mt_reloadPosition = Part("ReloadPosition", gun, 0, -0.2f).transform;
        shotgun3.mt_reloadShell = Part("Shell", gun, 0.1f, -0.05f).transform;
        shotgun3.mt_reloadPullObject = Part("Pump", gun, 0.29f).transform;
        shotgun3.mpart_shellFall = Particles("ShellFall", gun);

        gun = Part("Sniper", null, 27);
        SniperGunScripts sniper = gun.AddComponent<SniperGunScripts>();
        sniper.goMagazine = Part("Magazine", gun, 0, -0.2f);
        sniper.ShelLExplotion = Part("ShellPoint", gun, 0.1f, 0.1f);
        sniper.ParentGun = gun;
        sniper.Bulletpfb = Shell();
        sniper.GunTrigger = Part("Trigger", gun, 0, -0.1f);
        sniper.MagazineMoveDist = 0.3f;
        sniper.GunMoveDist = 0.25f;
        sniper.ParticlePrefabs = Particles("MuzzleFlash", gun).gameObject;
        // Refiller is the Bolt here, the Slide on LoaderPistol and a plain Refiller part on Gun5.
        sniper.Refiller = Part("Bolt", gun, 0.3f, 0.1f);
        sniper.MoveDisForLoadTrigger = 0.2f;
    }
}
