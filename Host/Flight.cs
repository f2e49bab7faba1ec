// Level 2, the flight: the rig with "FlayerCam" and the chosen ship, the spawn systems and their
// tables, hazards, enemies, stations, weapons, droids and loot as prefabs, the controls, pause,
// end-of-flight and mission popups, and the Player. Positions are world units; the GUI sits in
// front of an orthographic camera behind the start (z = -1100), where 1 unit is 1 pixel.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Gui;

namespace Host
{
    public static class Flight
    {
        static Camera gui;
        static GameObject blast, playerRocket;

        /// <summary>
        /// Order matters here. gui is made before any Button or Shower, because they copy it. blast
        /// is made before the missiles, because bombs copy it. The player rocket is made before the
        /// Fasthawk, because Missile hands it over.
        /// </summary>
        public static void Build()
        {
            // Gui(0, 0, -100) places the camera at z = -1100, and widgets at the default -90 sit
            // at -1090, 10 units away from it.
            gui = Go("GuiCam", null, Gui(0, 0, -100)).AddComponent<Camera>();
            // Using half the screen height as the size gives one unit per pixel: on a
            // 640-pixel-tall screen the view spans y -320..320.
            gui.orthographicSize = Screen.height / 2f;
            // The mission flow controller rides on the GUI camera's object; its player and popups
            // are assigned further down.
            var missions = gui.gameObject.AddComponent<MissionFlightController>();

            Player player = PlayerObject.Build();
            // Both handlers are added to the player here and passed to the end-of-flight popup
            // below.
            var endOfFly = player.gameObject.AddComponent<THEndOfFly>();
            var damage = player.gameObject.AddComponent<RecievedDamageHandler>();
            // LBTotalKM is fetched, not added, so PlayerObject.Build must already have put one on
            // the player; the share buttons read it.
            var totalKm = player.GetComponent<LBTotalKM>();
            Hangar.Sounds();

            // The rig: camera and ship fly forward together.
            var rig = Go("Rig");
            // The camera and the ship's pivot are the same rig, so they move together.
            var controll = rig.AddComponent<ShipCamerControll>();
            // The camera is 150 units behind the rig's origin; the steer bounds further down are
            // worked out from this distance.
            var cam = Go("FlayerCam", rig.transform, new Vector3(0, 0, -150)).AddComponent<Camera>();
            cam.orthographic = false;
            cam.depth = 1;
            // The far clip of 5000 units is five tics at Tic's 1000 units a tic.
            cam.farClipPlane = 5000;

            var loot = Go("LootSystem").AddComponent<LootSystem>();
            var cursor = Go("TargetCursor");
            cursor.AddComponent<TargetCursor>();
            var hp = Go("HP", null, Gui(-400, 280)).AddComponent<HpViuwer>();
            hp.text = hp.gameObject.AddComponent<exSpriteFont>();
            var mapper = Go("Mapper").AddComponent<Mapper>();
            mapper.player = player;
            mapper.shipCam = cam;
            mapper.shipPivot = rig.transform;
            mapper.lootSystem = loot;
            mapper.targetCursor = cursor.transform;
            mapper.hpViuwer = hp;

            // Prefabs the catalogue names by misslePrefab, and the enemies' shot.
            blast = Blast();
            // Blast() must have run before this call, since bombs copy the field. The enemies'
            // shot is a rocket on the Enemy side.
            var enemyShot = Missile("EnemyShot", typeof(GDAMissleRocket), GameDamager.ConflictSide.Enemy);
            // Each name is looked up as a type in the Game assembly and must derive from
            // GDAMissle. GDAMissleRocket comes first so that the player rocket Missile records
            // exists when GDAMissleFasthawk is built next.
            foreach (string kind in new[] { "GDAMissleRocket", "GDAMissleFasthawk", "GDALightningFlash", "GDALightningThunder",
                "GDAMissleTelekinesis", "GDABlackHole", "GDAMissleRam", "GDABombPulse", "GDABombNuclear", "GDABombShock",
                "GDABombWhite", "GDAMissleImpact", "GDAMissleLaser", "GDAMissleMegaLaser" })
                player.prefabs.Add(Missile(kind, Type.GetType(kind + ", Game"), GameDamager.ConflictSide.Player));
            // Uses the same lookup by name; each of these types must derive from GDADroid.
            foreach (string kind in new[] { "GDADroidAttacker", "GDADroidAttackModifier", "GDADroidHealer", "GDADroidReanimator",
                "GDADriodShield", "GDADroidSpeeder", "GDADroidStealth", "GDADroidTimeScaler", "GDADroidLootModifier", "GDADroidPtModifier" })
                player.prefabs.Add(Droid(kind));

            // The end of a flight and the missions after it.
            var endPopup = EndOfFlight(endOfFly, damage, totalKm, missions);
            missions.player = player;
            missions.endOfFlightPopup = endPopup;
            // One builder makes both popups; the type decides whether the popup offers Accept and
            // Decline or Continue and Tweet.
            missions.missionPopUp = MissionPopup("MissionPopUp", player, MissionPopUp.PopupType.TakeMission);
            missions.missionCompletePopUp = MissionPopup("MissionCompletePopUp", player, MissionPopUp.PopupType.CompliteMission);
            // With -85 the dialog sits at z = -1085. The pause screen uses -1080 and the mission
            // popups use -1075.
            missions.rateMyAppDialog = Prefab(Go("RateMyAppDialog", null, Gui(0, 100, -85)));
            missions.rateMyAppDialog.AddComponent<exSpriteFont>().text = "Rate this game";
            // Because the button has a parent, it takes (0, -60, 0) rather than a Gui position;
            // level 1 is the number handed to LoadLevelInput.
            Button<LoadLevelInput>("RateLater", 0, -60, missions.rateMyAppDialog.transform).level = 1;

            var ships = new List<GameObject>();
            // Four ship prefabs share the same end-of-flight popup; mapper.ships keeps this order.
            foreach (string name in new[] { "Falcon", "Raptor", "Titan", "Phoenix" }) ships.Add(Ship(name, endPopup));
            mapper.ships = ships.ToArray();

            // Space: the spawn table, the loot table and the station's sections.
            var asteroid = Asteroid("Asteroid");
            // The spawner follows the rig. It shows distance in the Km font at the top centre, 280
            // pixels up.
            var spown = Go("SpownSystem").AddComponent<SpownSystem>();
            spown.flayer = rig.transform;
            spown.controll = controll;
            spown.km = Go("Km", null, Gui(0, 280)).AddComponent<exSpriteFont>();
            // Each entry gives a prefab, a width range and a birth chance, which is 100 unless
            // stated. The station carries its own nested table of sections.
            spown.bd = Table(Entry(asteroid, 1, 2), Entry(Flyer<GDAFlying>("Flyer", enemyShot), 2, 2),
                Entry(Flyer<GDAEnemyAgressive>("Agressive", enemyShot), 3, 3, 50), Entry(Flyer<GDAEnemyDestroyer>("Destroyer", enemyShot), 4, 4, 50),
                Entry(Station(Table(Entry(Asteroid("StationPart"), 1, 1))), 6, 6, 30));
            // Every loot kind shares the 0.5..1.5 width range. Each lambda sets the kind's
            // payload: 20 hp, 50 points, 1 to 5 rockets, or a Healer Droid.
            loot.bd = Table(Entry(Loot<GDLHp>("LootHp", l => l.hp = 20), 0.5f, 1.5f), Entry(Loot<GDLPt>("LootPt", l => l.pt = 50), 0.5f, 1.5f),
                Entry(Loot<GDLAmmo>("LootAmmo", l => { l.weaponName = "Rocket"; l.countMin = 1; l.countMax = 5; }), 0.5f, 1.5f),
                Entry(Loot<GDLDroid>("LootDroid", l => l.droidName = "Healer Droid"), 0.5f, 1.5f));
            // This needs a THMAdditionalLoot already on the player from PlayerObject.Build.
            player.GetComponent<THMAdditionalLoot>().bd = Table(Entry(Loot<GDLAdditional>("LostCargo", l => { }), 0.5f, 1.5f));

            // Controls.
            var laser = Button<ShotInputLaser>("LaserButton", 400, -250);
            // GUI coordinates are pixels from the screen centre, so laser (400, -250) and rocket
            // (280, -250) sit at the bottom right.
            var rocket = Button<ShotInputRocket>("RocketButton", 280, -250);
            laser.countDownAnimator = CountDown(laser.gameObject);
            rocket.countDownAnimator = CountDown(rocket.gameObject);
            // The ammo count is a child of the rocket button, 50 pixels above it.
            rocket.ammoCounters.Add(Font("RocketAmmo", rocket.transform, new Vector3(0, 50, 0)));
            var next = Button<RocketSwitchInput>("RocketNext", 340, -160);
            var prev = Button<RocketSwitchInput>("RocketPrev", 220, -160);
            // Both switches drive the same rocket button; prev steps back with -1.
            next.rocket = prev.rocket = rocket;
            prev.step = -1;
            rocket.buttonNext = next.gameObject;
            rocket.buttonPrev = prev.gameObject;
            // The droid placer sits at the centre and holds three droid buttons down the left
            // edge, 70 pixels apart.
            var placer = Go("DroidPlacer", null, Gui(0, 0)).AddComponent<ShotInputDroidPlacer>();
            placer.droid1 = Button<ShotInputDroid>("Droid1", -420, -40);
            placer.droid2 = Button<ShotInputDroid>("Droid2", -420, -110);
            placer.droid3 = Button<ShotInputDroid>("Droid3", -420, -180);
            var joystick = Button<JoystickInput>("Joystick", -300, -230);
            joystick.stick = Go("Stick", joystick.transform, Vector3.zero);
            var speed = Button<SpeedControler>("Speed", -430, 150);
            speed.screenPositioner = speed.gameObject.AddComponent<exScreenPosition>();
            speed.sensiative = 1;
            // The Zoomer reads this control's Output.y each frame to move the zoom.
            Go("Zoomer").AddComponent<Zoomer>().speedControler = speed;
            var steer = Go("ShipInput").AddComponent<ShipInput>();
            steer.joystick = joystick;
            // The ship stays in FlayerCam's view: 150 ahead of it, the 60-degree view reaches 86.6 up and down, 1.5 times that sideways.
            steer.bounds = new Vector2(129, 86);
            var switcher = Go("ControlSwitcher").AddComponent<ControlSwitcher>();
            // The two control-choice buttons sit at y 120, 200 pixels apart.
            switcher.joystickButton = Button<IconInput>("ChooseJoystick", -100, 120);
            switcher.accelerometerButton = Button<IconInput>("ChooseTilt", 100, 120);
            var layout = Go("ControlLayout").AddComponent<ControlLayoutGUI>();
            layout.joystickObject = joystick.gameObject;
            layout.rocketPivot = rocket.gameObject;
            rocket.gameObject.AddComponent<exScreenPosition>();
            // Joystick and tilt offsets both start at the element's local position as built here.
            foreach (var e in new[] { ControlLayoutGUI.ElementType.Laser, ControlLayoutGUI.ElementType.Rockets })
            {
                var el = new ControlLayoutGUI.ControlGUIElement { elementType = e };
                el.element = e == ControlLayoutGUI.ElementType.Laser ? laser.gameObject : rocket.gameObject;
                el.accelerometerOffset = el.joystickOffset = el.element.transform.localPosition;
                layout.pivotElements.Add(el);
            }
            var pause = Button<PauseInput>("PausePivit", 430, 280);
            pause.pausePrefab = PauseScreen();
            // The shadowing sits at z -1070, 10 units farther from the GUI camera than the pause
            // screen.
            pause.shadowingPrefab = Prefab(Go("Shadowing", null, Gui(0, 0, -70)));
            var fader = Go("ControlsFader").AddComponent<OnDeathControllsFader>();
            // These five controls are handed to the fader that acts on death.
            fader.controls.AddRange(new[] { laser.gameObject, rocket.gameObject, joystick.gameObject, speed.gameObject, pause.gameObject });

            var tracker = Go("MissionsControler", null, Gui(0, 220)).AddComponent<MissionsControler>();
            tracker.player = player;
            tracker.root = tracker.transform;
            var row = Go("MissionTracker");
            var t = row.AddComponent<MissionTracker>();
            t.missionNameFont = row.AddComponent<exSpriteFont>();
            t.maxClip = Go("Max", row.transform, Vector3.zero).AddComponent<exSoftClip>();
            t.progressClip = Go("Progress", row.transform, Vector3.zero).AddComponent<exSoftClip>();
            // The row with its Max and Progress clips becomes one prefab.
            tracker.missionTrackerPrefab = Prefab(row);
            // The completion banner sits 150 pixels up, with an icon sprite as its child.
            tracker.comlitePrefab = Prefab(Go("AchiveComplete", null, Gui(0, 150)));
            tracker.comlitePrefab.AddComponent<exSpriteFont>();
            Go("icon", tracker.comlitePrefab.transform).AddComponent<exSprite>();

            // Animated sprite sheet (the engine's glow).
            var glow = Go("EngineGlow", rig.transform, new Vector3(0, 0, -20));
            // The glow sits 20 units behind the rig's origin, between the rig and FlayerCam at
            // -150.
            glow.AddComponent<MeshRenderer>();
            var anim = glow.AddComponent<texture_animation_js>();
            // The sheet is 4 by 2, eight tiles.
            anim.uvAnimationTileX = 4;
            anim.uvAnimationTileY = 2;
        }

        // ---- shapes -----------------------------------------------------------------------

        static Vector3 Gui(float x, float y, float z = -90) { return new Vector3(x, y, z - 1000); }

        /// <summary>
        /// Every builder below ends with this call, so each returns what Driver.MakePrefab makes of
        /// its object.
        /// </summary>
        static GameObject Prefab(GameObject go) { return Driver.MakePrefab(go); }

        /// <summary>
        /// Without a parent the widget gets a Gui position (z shifted by -1000). With a parent it
        /// gets plain (x, y, 0). Every button stores the GUI camera, so gui must exist first.
        /// </summary>
        static T Button<T>(string name, float x, float y, Transform parent = null, float z = -90) where T : IconInput
        {
            var go = Go(name, parent, parent == null ? Gui(x, y, z) : new Vector3(x, y, 0));
            // The box is the touch area, 60 pixels square at one unit per pixel.
            go.AddComponent<BoxCollider>().size = new Vector3(60, 60, 10);
            var b = go.AddComponent<T>();
            b.sprite = go.AddComponent<exSprite>();
            b.cam = gui;
            return b;
        }

        /// <summary>
        /// The show position is the widget's place as a fraction of the screen. With the parent at
        /// (0, 0) on a 640-tall screen, y 60 gives 60/640 + 0.5 = 0.59375.
        /// </summary>
        static T Shower<T>(string name, float x, float y, Transform parent) where T : IconInput
        {
            var b = Button<T>(name, x, y, parent);
            var s = b.gameObject.AddComponent<IconShower>();
            s.cam = gui;
            s.showPos = s.hidePos = new Vector2((x + parent.position.x) / Screen.width + 0.5f, (y + parent.position.y) / Screen.height + 0.5f);
            // Vector2 is a struct, so showPos keeps its y. Only the hidden place drops to -0.5,
            // half a screen below the bottom.
            s.hidePos.y = -0.5f;
            return b;
        }

        /// <summary>
        /// Gives go a trigger sphere and a kinematic Rigidbody, since Unity raises trigger events
        /// only with a Rigidbody on one side. Then it adds the damager with its side, kind, hp and
        /// collision damage.
        /// </summary>
        static T Damager<T>(GameObject go, GameDamager.ConflictSide side, GameDamager.ConflictObject obj, float hp, float damag, float radius) where T : GameDamager
        {
            var s = go.AddComponent<SphereCollider>();
            s.radius = radius;
            s.isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            T d = go.AddComponent<T>();
            d.side = side;
            d.cObj = obj;
            d.hp = hp;
            d.colisionDamag = damag;
            GameDamagerActive a = d as GameDamagerActive;
            // The root is the top of go's hierarchy at this moment, so a body made under a holder
            // gets that holder if the holder has no parent.
            if (a != null) a.root = go.transform.root.gameObject;
            return d;
        }

        static SpownObjectsBD.SpownObject Entry(GameObject prefab, float minWidth, float maxWidth, int chance = 100)
        {
            // chanceMax is 50 for every entry.
            return new SpownObjectsBD.SpownObject { prefab = prefab, name = prefab.name, minWidth = minWidth, maxWidth = maxWidth, chanceBorn = chance, chanceMax = 50 };
        }

        static SpownObjectsBD Table(params SpownObjectsBD.SpownObject[] entries)
        {
            // Each call makes a new table asset, and the entries are copied into a new list.
            var bd = ScriptableObject.CreateInstance<SpownObjectsBD>();
            bd.bd = new List<SpownObjectsBD.SpownObject>(entries);
            return bd;
        }

        // ---- the ship, space and what flies in it ------------------------------------------

        static GameObject Ship(string name, GameObject endPopup)
        {
            // The ship is player side, with 100 hp, 30 collision damage and radius 15.
            var go = Go(name);
            var ship = Damager<GameDamagerShip>(go, GameDamager.ConflictSide.Player, GameDamager.ConflictObject.Obj, 100, 30, 15);
            ship.render = go.AddComponent<MeshRenderer>();
            ship.endOfFlightPopup = endPopup;
            var m = go.AddComponent<ShipMapper>();
            // The nine barrel fields share two transforms. The odd ones use the left barrel at x
            // -10 and the even ones the right barrel at x 10, both 10 units ahead.
            m.barrel1 = m.barrel3 = m.barrel5 = m.barrel7 = m.barrel9 = Go("barrel1", go.transform, new Vector3(-10, 0, 10)).transform;
            m.barrel2 = m.barrel4 = m.barrel6 = m.barrel8 = Go("barrel2", go.transform, new Vector3(10, 0, 10)).transform;
            return Prefab(go);
        }

        static GameObject Asteroid(string name)
        {
            var go = Go(name);
            var body = Go("Body", go.transform, Vector3.zero);
            // The damager sits on the child body: environment side, 40 hp, 20 collision damage,
            // radius 20.
            var a = Damager<GameDamagerAsteroid>(body, GameDamager.ConflictSide.Envarement, GameDamager.ConflictObject.Obj, 40, 20, 20);
            a.pt = 10;
            a.lootChance = 30;
            a.lootWeight = 1;
            a.soundOnDeath = "Blast";
            // The scaler is the whole asteroid: it follows the body, and its Scaler grows the visual.
            a.scaler = go;
            var visual = Go("Visual", go.transform, Vector3.zero);
            visual.AddComponent<MeshRenderer>();
            go.AddComponent<Scaler>().obj = visual;
            // The scale grows from 1 to 2 across the width range. If minWidth and maxWidth stay
            // equal, WidthCompensator.Ini takes k = 1 and doubles the size.
            var w = go.AddComponent<WidthCompensator>();
            w.damager = a;
            w.minScale = 1;
            w.maxScale = 2;
            return Prefab(go);
        }

        static GameObject Flyer<T>(string name, GameObject shot) where T : GDAFlying
        {
            var go = Go(name);
            // The AI moves the root; the damager's free body on a child is what throws and blasts push.
            var body = Go("Body", go.transform, Vector3.zero);
            var f = Damager<T>(body, GameDamager.ConflictSide.Enemy, GameDamager.ConflictObject.Obj, 30, 20, 15);
            // Damager made the body kinematic; clearing the flag here gives the free body
            // described above.
            f.rigidbody.isKinematic = false;
            body.AddComponent<MeshRenderer>();
            f.pt = 20;
            f.seeDistanse = 3;
            f.attackDistanse = 1.5f;
            f.speedMove = 2;
            f.countDown = 2;
            f.shotDamag = 5;
            f.chansToHit = 25;
            f.lootChance = 30;
            f.lootWeight = 1;
            // A single shooter fires the enemy shot from the body.
            f.shuters.Add(new GDAFlying.Shuter { weaponIniter = body.transform, misslePrefab = shot });
            var agressive = f as GDAEnemyAgressive;
            if (agressive != null) agressive.xOffset = 0.3f; // the dive's reach to each side, in tics
            // The scales stay at the defaults of 1 and 1, so Ini only starts the damager.
            go.AddComponent<WidthCompensator>().damager = f;
            return Prefab(go);
        }

        static GameObject Station(SpownObjectsBD sections)
        {
            var go = Go("Station");
            var s = go.AddComponent<SpownStationSystem>();
            s.bd = sections;
            s.triggerZone = Go("TriggerZone", go.transform, Vector3.zero);
            s.triggerZone.AddComponent<TriggerZone>();
            // One section deep (50 units) before the station scales it to its sections.
            var zone = s.triggerZone.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            // With its centre at z 25, the 50-deep box covers z 0..50 from the station's origin.
            zone.size = new Vector3(100, 100, 50);
            zone.center = new Vector3(0, 0, 25);
            return Prefab(go);
        }

        static GameObject Missile(string name, Type kind, GameDamager.ConflictSide side)
        {
            var go = Go(name);
            var s = go.AddComponent<SphereCollider>();
            s.radius = 5;
            s.isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            // The cast requires the named type to derive from GDAMissle.
            var m = (GDAMissle)go.AddComponent(kind);
            m.side = side;
            m.cObj = GameDamager.ConflictObject.Missle;
            m.root = go;
            m.speedMove = 2;
            m.colisionDamag = 10;
            go.AddComponent<MeshRenderer>();
            var laser = m as GDAMissleLaser;
            // Both laser kinds draw with a LineRenderer and get 0.5 as missTime.
            if (laser != null) { laser.line = go.AddComponent<LineRenderer>(); laser.missTime = 0.5f; }
            var mega = m as GDAMissleMegaLaser;
            if (mega != null) { mega.line = go.AddComponent<LineRenderer>(); mega.missTime = 0.5f; }
            // What each kind's prefab is given: blasts, the Fasthawk's rockets, reach (tics), the hole's swirl.
            var homing = m as GDAMissleRocket;
            if (homing != null) homing.smooth = 0.1f;
            var bomb = m as GDABomb;
            // Every GDABomb subclass, including pulse, shock, white and nuclear, gets the shared
            // blast, so Blast() must run before this.
            if (bomb != null) bomb.blow = blast;
            var pulse = m as GDABombPulse;
            if (pulse != null) pulse.time = 1;
            var shock = m as GDABombShock;
            if (shock != null)
            {
                // The shock bomb's detonator is a separate prefab carrying the same blast.
                var detonator = Go("Detonator");
                detonator.AddComponent<BombDetonator>().blow = blast;
                shock.detonatorPrefab = Prefab(detonator);
            }
            var hawk = m as GDAMissleFasthawk;
            // playerRocket holds the last player-side GDAMissleRocket built; the name list in
            // Build puts it before this kind.
            if (hawk != null) { hawk.rocketPrefab = playerRocket; hawk.maxDistance = 15; }
            var bolt = m as GDAMissleLighning;
            if (bolt != null) bolt.maxDistance = 15;
            // Bolts and the grab strike what they reach in code; a touch would strike it again.
            if (bolt != null || m is GDAMissleTelekinesis) s.enabled = false;
            var thunder = m as GDALightningThunder;
            if (thunder != null)
            {
                var flash = Go("ThunderBlow");
                flash.AddComponent<DestroyerAfterTime>().time = 1;
                thunder.blowPrefab = Prefab(flash);
                thunder.maxCount = 5;
                thunder.actionRadius = 3;
            }
            var hole = m as GDABlackHole;
            if (hole != null)
            {
                // The swirl is a TwirlHole child, and it turns only after its Ini is called.
                hole.hole = Go("Twirl", go.transform).AddComponent<TwirlHole>();
                hole.endScale = Vector3.one;
                hole.distance = 0.5f;
                hole.scaleTime = 0.5f;
                hole.actionTime = 3;
                hole.attractRadius = 3;
                hole.attractSpeed = 500;
            }
            var white = m as GDABombWhite;
            if (white != null) { white.distance = 0.5f; white.actionTime = 3; }
            var ram = m as GDAMissleRam;
            // The shield grows to 8 times its size and lasts its hold through what it rams.
            if (ram != null) { ram.startScale = Vector3.one; ram.endScale = Vector3.one * 8; ram.hp = 500; }
            var grab = m as GDAMissleTelekinesis;
            if (grab != null)
            {
                grab.maxDistance = 15;
                grab.actionTime = 3;
                grab.chargeTime = 1;
                grab.enemyDistance = 0.3f;
                grab.factor = 1;
                grab.maxEnemyCount = 3;
                grab.maxCaptureTime = 1;
                grab.captureSmooth = 0.3f;
                grab.throwTime = 1;
                grab.throwSpeed = 1;
                grab.throwDistance = 2;
            }
            var nuclear = m as GDABombNuclear;
            if (nuclear != null)
            {
                var plane = Go("WhitePlane");
                plane.AddComponent<exSprite>();
                nuclear.whitePlane = Prefab(plane);
            }
            // This is recorded only for the Player side, so the enemies' rocket shot is never
            // handed to the Fasthawk.
            if (kind == typeof(GDAMissleRocket) && side == GameDamager.ConflictSide.Player) playerRocket = go;
            return Prefab(go);
        }

        /// <summary>
        /// Build calls this before any Missile, because bombs copy the result.
        /// </summary>
        static GameObject Blast()
        {
            var go = Go("Blow");
            // The blast is player side, with 1 hp, no collision damage and radius 0.5. Its real
            // damage, radius and time come from WidthCompensatorBlow, which copies its own fields
            // into the GameDamagerBlow.
            var d = Damager<GameDamagerBlow>(go, GameDamager.ConflictSide.Player, GameDamager.ConflictObject.Obj, 1, 0, 0.5f);
            // This overrides the root that Damager set and pins it to this object.
            d.root = go;
            go.AddComponent<WidthCompensatorBlow>().damager = d;
            return Prefab(go);
        }

        /// <summary>A cooldown display: a sprite on go whose animation's frames step with the countdown.</summary>
        static CountDownAnimator CountDown(GameObject go)
        {
            var clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
            clip.name = "CountDown";
            var atlas = ScriptableObject.CreateInstance<exAtlas>();
            // The clip has eight frames, indexes 0..7, on one empty atlas. The part's frame count
            // is read from the clip, so the two stay equal.
            for (int i = 0; i < 8; i++) clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo { atlas = atlas, index = i });
            var anim = Sprite("CountDown", go.transform, Vector3.zero).gameObject.AddComponent<exSpriteAnimation>();
            anim.animations.Add(clip);
            var countDown = go.AddComponent<CountDownAnimator>();
            countDown.parts = new List<CountDownAnimator.Part> { new CountDownAnimator.Part { anim = anim, animName = clip.name, frames = clip.frameInfos.Count } };
            return countDown;
        }

        static GameObject Droid(string name)
        {
            var go = Go(name);
            // Unlike Damager, this gives a solid sphere of radius 10 and adds no Rigidbody.
            go.AddComponent<SphereCollider>().radius = 10;
            var d = (GDADroid)go.AddComponent(Type.GetType(name + ", Game"));
            d.side = GameDamager.ConflictSide.Player;
            d.cObj = GameDamager.ConflictObject.Obj;
            d.root = go;
            go.AddComponent<MeshRenderer>();
            // A missed shot lands within a quarter of the distance to its target.
            var attacker = d as GDADroidAttacker;
            // The droid's own transform is its only weapon. Reach 1500 and sight 3000 are 1.5 and
            // 3 tics at 1000 units a tic.
            if (attacker != null) { attacker.weapons.Add(go.transform); attacker.attackDistance = 1500; attacker.seeDistance = 3000; attacker.accuracy = 75; }
            // The kinds' effects: barrel glow, healing beam, time indicator.
            var modifier = d as GDADroidAttackModifier;
            if (modifier != null) modifier.barelIlluminationPrefab = Prefab(Go("BarrelGlow"));
            var healer = d as GDADroidHealer;
            var reanimator = d as GDADroidReanimator;
            if (healer != null || reanimator != null)
            {
                var beam = Go("EnergyBeam");
                beam.AddComponent<LineRenderer>();
                // A single beam object becomes the prefab for whichever of the two kinds this
                // droid is.
                if (healer != null) healer.energyBeamPrefab = Prefab(beam); else reanimator.energyBeamPrefab = Prefab(beam);
            }
            var scaler = d as GDADroidTimeScaler;
            // The time scaler reuses the cooldown display for its count.
            if (scaler != null) scaler.countAnimator = CountDown(go);
            return Prefab(go);
        }

        static GameObject Loot<T>(string name, Action<T> set) where T : GameDamagerLoot
        {
            var go = Go(name);
            // Loot is neutral side and loot kind, with 1 hp, no collision damage and radius 15.
            var l = Damager<T>(go, GameDamager.ConflictSide.Non, GameDamager.ConflictObject.Loot, 1, 0, 15);
            go.AddComponent<MeshRenderer>();
            var popup = Go(name + "Popup");
            popup.AddComponent<exSpriteFont>();
            l.dieBlow.Add(Prefab(popup));
            set(l);
            // set has already run, so the prefab carries the kind's values.
            return Prefab(go);
        }

        // ---- popups ------------------------------------------------------------------------

        static GameObject PauseScreen()
        {
            // At -80 the screen sits at z -1080.
            var go = Go("PauseScreen", null, Gui(0, 0, -80));
            var show = go.AddComponent<PauseShow>();
            show.accelSensePreference = "AccelerometrSense";
            show.joystickSensePreference = "JoystickSense";
            // Resume sits 60 above the centre, exit 60 below and the sensitivity bar 150 below.
            // Each hides below the screen through its IconShower.
            var resume = Shower<UnPauseInput>("ResumeButton", 0, 60, go.transform);
            resume.pauseShow = show;
            show.exitButton = Shower<LoadLevelInput>("ExitButton", 0, -60, go.transform);
            show.exitButton.level = 1;
            show.sensitivityBar = Shower<ScrollInput>("Sensitivity", 0, -150, go.transform);
            show.sensitivityBar.pixelRange = new Vector2(300, 300);
            // Calibration is a bare IconShower, not a Shower, so it has no input or collider and
            // is not in PauseGui.
            show.calibrationButton = Go("Calibration", go.transform, new Vector3(200, -150, 0)).AddComponent<IconShower>();
            show.PauseGui = new[] { resume.GetComponent<IconShower>(), show.exitButton.GetComponent<IconShower>(), show.sensitivityBar.GetComponent<IconShower>() };
            return Prefab(go);
        }

        static GameObject EndOfFlight(THEndOfFly hendler, RecievedDamageHandler damage, LBTotalKM km, MissionFlightController missions)
        {
            var go = Go("EndOfFlightPopup", null, Gui(0, 0, -80));
            var p = go.AddComponent<EndOfFlightPopup>();
            // Loaded by name from a Resources folder; the result is null if no such asset is
            // there.
            p.localizationContent = Resources.Load<LocalizationContent>("LocalizationContent");
            p.hendler = hendler;
            p.recievedDamage = damage;
            p.yButtonPos = -60;
            // y drops by 20 before each use, so the 17 texts run from 180 down to -140.
            float y = 200;
            // Each name must match a public field of EndOfFlightPopup; for any other name GetField
            // returns null and SetValue throws.
            foreach (string f in new[] { "header", "totalKmText", "flyingTimeText", "damageDealtText", "pointsEarnedText", "shareResultsText",
                "faceBookText", "twitterText", "continueText", "totalKm", "damageDealt", "totalTime", "pointsEarned",
                "totalKmRecord", "damageDealtRecord", "totalTimeRecord", "pointsEarnedRecord" })
                typeof(EndOfFlightPopup).GetField(f).SetValue(p, Font(f, go.transform, new Vector3(0, y -= 20, 0)));
            // Each record gets a left medal, a right medal and a counter, named after its field.
            foreach (string f in new[] { "totalKmBlink", "damageDealtBlink", "totalTimeBlink", "pointsEarnedBlink" })
            {
                var r = new EndOfFlightPopup.BlinkingRecord();
                r.medalLeft = Fade(f + "Left", go.transform);
                r.medalRight = Fade(f + "Right", go.transform);
                r.counter = Fade(f + "Counter", go.transform);
                typeof(EndOfFlightPopup).GetField(f).SetValue(p, r);
            }
            var twitter = Shower<TwitterInput>("Twitter", -200, 0, go.transform);
            twitter.km = km;
            var facebook = Shower<FacebookInput>("Facebook", -80, 0, go.transform);
            facebook.km = km;
            var cont = Shower<ContinueInput>("Continue", 100, 0, go.transform);
            cont.controller = missions;
            // The three buttons share one row at y 0, at x -200, -80 and 100; inter holds their
            // showers in that order.
            p.inter = new[] { twitter.GetComponent<IconShower>(), facebook.GetComponent<IconShower>(), cont.GetComponent<IconShower>() };
            return Prefab(go);
        }

        static FadeInSprite Fade(string name, Transform parent)
        {
            var go = Go(name, parent, Vector3.zero);
            var f = go.AddComponent<FadeInSprite>();
            f.sprite = go.AddComponent<exSprite>();
            return f;
        }

        static GameObject MissionPopup(string name, Player player, MissionPopUp.PopupType type)
        {
            // At -75 the popup sits at z -1075.
            var go = Go(name, null, Gui(0, 0, -75));
            var p = go.AddComponent<MissionPopUp>();
            p.type = type;
            p.player = player;
            p.localizationContent = Resources.Load<LocalizationContent>("LocalizationContent");
            p.yButtonPos = -60;
            // The nine fonts run from y 130 down to -30, 20 apart.
            float y = 150;
            foreach (string f in new[] { "descr", "rew", "missName", "completeDescription", "respectSS", "respectCor", "respectEarth", "respectRebels", "vendorname" })
                typeof(MissionPopUp).GetField(f).SetValue(p, Font(f, go.transform, new Vector3(0, y -= 20, 0)));
            // All six sprites sit at the popup's origin.
            foreach (string f in new[] { "missionIcon", "vendorIcon", "vendSS", "vendCor", "vendEarth", "vendRebels" })
                typeof(MissionPopUp).GetField(f).SetValue(p, Go(f, go.transform, Vector3.zero).AddComponent<exSprite>());
            if (type == MissionPopUp.PopupType.TakeMission)
            {
                // Take-mission popups add Accept and Decline to inter. The other type adds
                // Continue, plus a Tweet button that is linked to the popup but not added to
                // inter.
                p.inter.Add(Shower<MissionPopupInput>("Accept", 220, 0, go.transform).GetComponent<IconShower>());
                p.inter.Add(Shower<MissionPopupInput>("Decline", 340, 0, go.transform).GetComponent<IconShower>());
            }
            else
            {
                p.inter.Add(Shower<MissionCompleteInput>("MissionContinue", 220, 0, go.transform).GetComponent<IconShower>());
                Shower<TweetMissionInput>("TweetMission", 340, 0, go.transform).missionPopUpScript = p;
            }
            return Prefab(go);
        }
    }
}
