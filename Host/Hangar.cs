// Level 1, the hangar: the camera rig "Camm" with its 3D camera, the GUI camera and every screen
// the rig drives (hangar icons, store, inventory, item popup, not-enough-money, settings, about,
// achievements, leaderboards, universe screen with missions and vendors, exit popup), the sound
// keeper and the Player with the catalogue.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Hangar
    {
        /// <summary>
        /// Default button size, 140 wide by 60 high. The GO button, the hangar icons, the
        /// leaderboards button, the universe buttons and the popup buttons all share it. Settings
        /// rows and inventory slots pass their own sizes.
        /// </summary>
        static readonly Vector2 Size = new Vector2(140, 60);

        /// <summary>
        /// Builds every hangar object in one pass, and the order matters. The rig exists before any
        /// button that stores it. The store icon and inventory icon exist before the StoreControler
        /// that points at them, and they are wired back to it only afterwards. The shower and the
        /// rig are complete before Universe is called, because Universe stores both. Moving a block
        /// above the objects it reads would leave those fields unset.
        /// </summary>
        public static void Build()
        {
            LocalizationContent texts = Gui.Texts;
            Camera gui = Gui.Camera();

            // The Player, with the handlers the screens point at.
            Player player = PlayerObject.Build();
            // Both handlers come from components on the Player object. Later they are handed to
            // the Total km leaderboard slot and to the portal input. If PlayerObject.Build does
            // not attach them, GetComponent returns null and those fields are left null.
            var trucker = player.GetComponent<THLongDistanceTrucker>();
            var totalKm = player.GetComponent<LBTotalKM>();

            Sounds();
            var music = new GameObject("Music").AddComponent<PlayMusicOnStart>();
            // This name matches the first entry in the Musics list that Sounds builds just above.
            music.music = "Hangar_theme";
            new GameObject("Space").AddComponent<AngarSpaceRotater>().maxSpeed = 5;
            new GameObject("GuiScaler").AddComponent<GuiScaler>();
            var version = new GameObject("VersionSetter").AddComponent<VersionSetter>();
            version.font = Gui.Font("Version", null, Gui.At(420, -300));
            version.temper = Resources.Load<VersionTemper>("VersionTemper");

            // The rig and its 3D camera, in a 3D world beyond the GUI camera's reach.
            var world = Gui.Go("Hangar", null, new Vector3(0, 0, 5000)).transform;
            // The rig gathers almost every screen of the hangar. Its fields are filled piece by
            // piece through the rest of Build, so one of them can still be unset while Build is
            // running.
            var rig = Gui.Go("Camm", world, Vector3.zero).AddComponent<AngarCameraControll>();
            rig.localizationContent = texts;
            rig.sensiative = 1500;
            rig.smooth = 0.3f;
            // The camera sits under the pivot, and the pivot sits under the rig. Moving the rig or
            // turning the pivot therefore carries the 3D camera along.
            rig.camm = Gui.Go("CammPivot", rig.transform, Vector3.zero);
            var main = Gui.Go("Main Camera", rig.camm.transform, Vector3.zero).AddComponent<Camera>();
            main.orthographic = false;
            // The cart, the door objects and the universe doors are bare, unparented GameObjects
            // with no components added here.
            rig.telega = new GameObject("Telega");
            rig.doreUp = new GameObject("DoreUp");
            rig.doreDown = new GameObject("DoreDown");
            rig.universeDore01 = new GameObject("UniverseDore01");
            rig.universeDore02 = new GameObject("UniverseDore02");
            // An empty array, so the rig receives no ship-name objects from this builder.
            rig.shipNames = new GameObject[0];
            rig.exitPopup = Gui.ExitPopup(gui);

            // The ship carousel on the platforms.
            rig.platforms = Gui.Go("Platforms", world, new Vector3(0, -4, 20));
            // Unity raycasts need a collider to hit an object, so the platforms get a 10 by 4 by 4
            // box.
            rig.platforms.AddComponent<BoxCollider>().size = new Vector3(10, 4, 4);
            var scroller = rig.platforms.AddComponent<ShipAngareScroller>();
            scroller.cam = main;
            scroller.player = player;
            scroller.carousel = Gui.Go("Carousel", rig.platforms.transform, Vector3.zero).transform;
            scroller.shipName = Gui.Font("ShipName", rig.platforms.transform, new Vector3(0, 3, 0));

            // GO / BACK, with the label the rig writes.
            var go = Gui.Button<ShipSelectorInput>("GoButton", null, Gui.At(0, -260), gui, Size);
            go.controll = rig;
            go.angareScroller = scroller;
            go.colorIdle = Color.white;
            go.colorPres = Color.gray;
            rig.back = go.gameObject.AddComponent<exSpriteFont>();
            // The starting label comes from the localized button texts, not from a literal string.
            rig.back.text = texts.GetButtonsInfo().goButtonText;

            // Hangar icons: settings, achievements, store, inventory (2 and 3 hide for the item popup).
            var settings = Gui.Button<GUIInput>("SettingsButton", null, Gui.At(0, 0), gui, Size, "SETTINGS");
            settings.controll = rig;
            settings.toScreen = AngarCameraControll.GUIScreen.Setting;
            var achievements = Gui.Button<GUIInput>("AchievementsButton", null, Gui.At(0, 0), gui, Size, "ACHIEVEMENTS");
            achievements.controll = rig;
            achievements.toScreen = AngarCameraControll.GUIScreen.Achivment;
            // The store and inventory icons get no rig here. They are linked to the StoreControler
            // and to each other further down, once the controller exists.
            var storeInput = Gui.Button<StoreInput>("StoreButton", null, Gui.At(0, 0), gui, Size, "STORE");
            var inventory = Gui.Button<InventoryInput>("InventoryButton", null, Gui.At(0, 0), gui, Size, "INVENTORY");
            // The array order is what the index-based hiding relies on. Swapping entries changes
            // which icons indices 2 and 3 reach.
            rig.guiAngar = new[]
            {
                Gui.Shower(settings.gameObject, gui, new Vector2(0.08f, 0.9f), new Vector2(-0.2f, 0.9f), true),
                Gui.Shower(achievements.gameObject, gui, new Vector2(0.08f, 0.78f), new Vector2(-0.2f, 0.78f), true),
                Gui.Shower(storeInput.gameObject, gui, new Vector2(0.92f, 0.9f), new Vector2(1.2f, 0.9f), true),
                Gui.Shower(inventory.gameObject, gui, new Vector2(0.92f, 0.78f), new Vector2(1.2f, 0.78f), true),
            };
            rig.store = storeInput;
            rig.inventory = inventory;

            // Store.
            var store = new GameObject("Store").AddComponent<StoreControler>();
            store.localizationContent = texts;
            store.player = player;
            store.cameraControler = rig;
            store.inventory = inventory;
            // The slot list is nested inside StorePanel at Gui.At(215, 110), and the soft clip on
            // it is 160 high.
            store.slotsObject = Gui.Go("StoreSlots", Gui.Go("StorePanel", null, Gui.At(215, 110)).transform, Vector3.zero).transform;
            store.soft = store.slotsObject.gameObject.AddComponent<exSoftClip>();
            store.soft.height = 160;
            store.selector = Gui.Go("StoreSelector", null, Gui.At(215, 150));
            store.curSelect = Gui.Font("StoreCategory", store.selector.transform, Vector3.zero);
            // The neighbouring category labels sit 85 to either side of the current one and 20
            // higher.
            store.prevSelect = Gui.Font("StorePrevCategory", store.selector.transform, new Vector3(-85, 20, 0));
            store.nextSelect = Gui.Font("StoreNextCategory", store.selector.transform, new Vector3(85, 20, 0));
            // The arrows flank the slot column (x 114.5 to 314.5), below the inventory icon.
            var prev = Gui.Button<StoreTypeInput>("StorePrevButton", null, Gui.At(80, 120), gui, new Vector2(60, 40), "<");
            prev.controler = store;
            // Only the left arrow sets toNext. The right arrow keeps whatever default
            // StoreTypeInput gives it.
            prev.toNext = false;
            var next = Gui.Button<StoreTypeInput>("StoreNextButton", null, Gui.At(350, 120), gui, new Vector2(60, 40), ">");
            next.controler = store;
            // The store receives prefabs for its slots and its item popup, not live screen
            // objects.
            store.slotPrefab = StoreSlot(gui, texts);
            store.itemPupUpPrefab = ItemPopUp(gui, texts).transform;
            var holded = Gui.Go("HoldedIcon", null, Gui.At(0, 0)).AddComponent<HoldedIcon>();
            holded.icon = holded.gameObject.AddComponent<exSprite>();
            // The held-item sprite starts disabled. It follows the GUI camera, because cam is set
            // to gui.
            holded.icon.enabled = false;
            holded.cam = gui;
            store.holded = holded;
            // This closes a loop: the store icon points at the controller and at the inventory
            // icon, and the inventory icon points back at the store icon.
            storeInput.controler = store;
            storeInput.inventory = inventory;
            storeInput.positioner = storeInput.gameObject.AddComponent<exViewportPosition>();
            rig.storeController = store;

            // Inventory: weapons 0-3, laser 4, armour 5, droids 6-9.
            inventory.store = storeInput;
            inventory.positioner = inventory.gameObject.AddComponent<exViewportPosition>();
            // Ten slots form a column at x -300, stepping 42 down from y 200: slot 0 is at 200 and
            // slot 9 at -178. Each 40-high slot therefore leaves a 2-unit gap.
            for (int i = 0; i < 10; i++)
            {
                var slot = Gui.Button<InventorySlot>("Slot" + i, null, Gui.At(-300, 200 - 42 * i), gui, new Vector2(40, 40));
                slot.slotType = i < 4 ? Player.EquipmentItem.EquipmentType.Weapon : i == 4 ? Player.EquipmentItem.EquipmentType.Laser
                    : i == 5 ? Player.EquipmentItem.EquipmentType.Armor : Player.EquipmentItem.EquipmentType.Droid;
                // The number is the slot's index within its own type. Slots 0 to 3 give 0 to 3,
                // the laser and the armour give 0, and slots 6 to 9 give 0 to 3 again (for
                // example, 8 maps to 2).
                slot.number = i < 4 ? i : i > 5 ? i - 6 : 0;
                slot.controler = store;
                slot.iconSprite = Gui.Sprite("SlotIcon", slot.transform, Vector3.zero);
                // The ammo counter sits 30 to the right of its slot and starts inactive.
                slot.ammoSlot = Gui.Go("AmmoSlot" + i, slot.transform, new Vector3(30, 0, 0));
                slot.ammoCount = slot.ammoSlot.AddComponent<exSpriteFont>();
                slot.ammoSlot.SetActive(false);
                // Slots are added in loop order, so list index i is slot i.
                inventory.slots.Add(slot);
            }

            // Item popup closing and the not-enough-money popup.
            var notEnough = new GameObject("NotEnoughMoney").AddComponent<NotEnoughMoney>();
            notEnough.cameraControler = rig;
            var nem = Gui.Go("NotEnoughMoneyPopup", null, Gui.At(0, 0));
            Gui.Font("NotEnoughMoneyText", nem.transform, Vector3.zero, "Not enough points");
            // The popup receives a prefab of the text object, not the object itself.
            notEnough.PopUpPrefab = Driver.MakePrefab(nem);
            rig.notEnoughMoney = notEnough;

            // Settings and About.
            var control = new GameObject("ControlSettings").AddComponent<ChangeControlSettings>();
            control.controlButton = Gui.Button<IconInput>("ControlButton", null, Gui.At(0, 0), gui, new Vector2(260, 60));
            control.soundButton = Gui.Button<IconInput>("SoundButton", null, Gui.At(0, 0), gui, new Vector2(260, 60));
            control.musicButton = Gui.Button<IconInput>("MusicButton", null, Gui.At(0, 0), gui, new Vector2(260, 60));
            // Each settings button carries its own font on the same object, which is where that
            // button's label is written.
            control.controlText = control.controlButton.gameObject.AddComponent<exSpriteFont>();
            control.soundText = control.soundButton.gameObject.AddComponent<exSpriteFont>();
            control.musicText = control.musicButton.gameObject.AddComponent<exSpriteFont>();
            // This is the same music component created at the top of Build.
            control.screenMusic = music;
            var about = Gui.Button<GUIInput>("AboutButton", null, Gui.At(0, 0), gui, new Vector2(260, 60), "ABOUT");
            about.controll = rig;
            about.toScreen = AngarCameraControll.GUIScreen.About;
            rig.controlSettings = control;
            // The four rows share x 0.2 and step down by 0.12, from y 0.7 to 0.34. Each one's
            // second point is at x -0.3.
            rig.guiSettings = new[]
            {
                Gui.Shower(control.controlButton.gameObject, gui, new Vector2(0.2f, 0.7f), new Vector2(-0.3f, 0.7f), false),
                Gui.Shower(control.soundButton.gameObject, gui, new Vector2(0.2f, 0.58f), new Vector2(-0.3f, 0.58f), false),
                Gui.Shower(control.musicButton.gameObject, gui, new Vector2(0.2f, 0.46f), new Vector2(-0.3f, 0.46f), false),
                Gui.Shower(about.gameObject, gui, new Vector2(0.2f, 0.34f), new Vector2(-0.3f, 0.34f), false),
            };
            var aboutPanel = Gui.Go("AboutPanel", null, Gui.At(0, 0));
            rig.aboutList = Gui.Go("AboutList", aboutPanel.transform, new Vector3(0, -80, 0));
            string[] credits = { "Credits", "Programming", "Art", "Sound", "Thanks for playing" };
            // The credit lines are 40 apart under the list, so the fifth line is at local y -160.
            for (int i = 0; i < credits.Length; i++) Gui.Font("Credits" + i, rig.aboutList.transform, new Vector3(0, -40 * i, 0), credits[i]);
            // The panel's first point is the centre of the view. Its second has y -1, below the 0
            // to 1 range.
            rig.guiAbout = new[] { Gui.Shower(aboutPanel, gui, new Vector2(0.5f, 0.5f), new Vector2(0.5f, -1f), false) };

            // Achievements and leaderboards.
            var achivePanel = Gui.Go("AchivePanel", null, Gui.At(0, 0));
            var achives = new GameObject("Achives").AddComponent<AchiveControler>();
            achives.player = player;
            achives.cameraControler = rig;
            achives.slotsObject = Gui.Go("AchiveSlots", Gui.Go("AchiveList", achivePanel.transform, new Vector3(0, 100, 0)).transform, Vector3.zero).transform;
            achives.soft = achives.slotsObject.gameObject.AddComponent<exSoftClip>();
            // The achievements list is clipped to a height of 108.
            achives.soft.height = 108;
            achives.slotPrefab = AchiveSlot(gui);
            achives.achivePupUpPrefab = AchivePopUp(texts);
            rig.achives = achives;
            var lbPanel = Gui.Go("LeaderBoards", null, Gui.At(0, 0));
            var lb = lbPanel.AddComponent<LeaderBoardControler>();
            lb.slotsObject = Gui.Go("LeaderBoardSlots", lbPanel.transform, Vector3.zero).transform;
            lb.soft = lb.slotsObject.gameObject.AddComponent<exSoftClip>();
            // The clip height of 36 just holds the single 34-high slot.
            lb.soft.height = 36;
            // There is only one leaderboard slot. lb.slots and openFeint.lbSlots are separate
            // lists that hold this same slot.
            var lbSlot = Gui.Button<LeaderBoardSlot>("TotalKmSlot", lb.slotsObject, Vector3.zero, gui, new Vector2(260, 34), "Total km");
            lbSlot.controler = lb;
            lbSlot.handler = totalKm;
            lbSlot.counter = Gui.Font("TotalKmCounter", lbSlot.transform, new Vector3(100, 0, -1));
            lb.slots = new List<LeaderBoardSlot> { lbSlot };
            var openFeint = Gui.Button<OFaintInput>("LeaderboardsButton", null, Gui.At(0, 0), gui, Size);
            openFeint.localizationContent = texts;
            openFeint.buttonText = openFeint.gameObject.AddComponent<exSpriteFont>();
            // The leaderboards button reaches the slot through its own list, and it also holds the
            // GO button and the achievements controller.
            openFeint.lbSlots = new List<LeaderBoardSlot> { lbSlot };
            openFeint.backButton = go;
            openFeint.achiveControler = achives;
            // The achievements panel's second point lies below the view, while the leaderboard
            // panel and its button have theirs to the right, at x 1.5.
            rig.guiAchivment = new[]
            {
                Gui.Shower(achivePanel, gui, new Vector2(0.4f, 0.5f), new Vector2(0.4f, -1f), false),
                Gui.Shower(lbPanel, gui, new Vector2(0.85f, 0.5f), new Vector2(1.5f, 0.5f), false),
                Gui.Shower(openFeint.gameObject, gui, new Vector2(0.85f, 0.3f), new Vector2(1.5f, 0.3f), false),
            };

            // The universe screen.
            var shower = new GameObject("UniverseGui").AddComponent<UniverseGuiShower>();
            // The rig and the GO button share this one shower.
            rig.universeGuiShower = shower;
            go.universeGuiShower = shower;
            var missionsButton = Gui.Button<MissionInput>("MissionsButton", null, Gui.At(0, 0), gui, Size, "MISSIONS");
            var vendorsButton = Gui.Button<VendorsInput>("VendorsButton", null, Gui.At(0, 0), gui, Size, "VENDORS");
            // A chained assignment that gives both buttons the same rig.
            missionsButton.CameraControll = vendorsButton.CameraControll = rig;
            shower.missionInput = missionsButton;
            shower.vendorsInput = vendorsButton;
            var missionsPanel = Gui.Go("MissionsPanel", null, Gui.At(0, 0));
            shower.missionsPanel = Gui.Shower(missionsPanel, gui, new Vector2(0.3f, 0.6f), new Vector2(-0.5f, 0.6f), false);
            shower.missionSlots = missionsPanel.transform;
            // The shower gets prefabs for mission slots and the mission popup, and the missions
            // panel itself is used as the slot parent.
            shower.missionSlotPrefab = MissionSlot(gui);
            shower.popupPrefab = MissionPopup(gui, texts, player);
            var vendorsPanel = Gui.Go("VendorsPanel", null, Gui.At(0, 0));
            shower.vendorsPanel = Gui.Shower(vendorsPanel, gui, new Vector2(0.7f, 0.6f), new Vector2(1.5f, 0.6f), false);
            shower.vendorRespects = new exSpriteFont[4];
            // Four vendor labels, 30 apart, matching the four respect fields in the mission popup.
            for (int i = 0; i < 4; i++) shower.vendorRespects[i] = Gui.Font("Vendor" + i, vendorsPanel.transform, new Vector3(0, -30 * i, 0));
            var universeGui = new List<IconShower>
            {
                Gui.Shower(missionsButton.gameObject, gui, new Vector2(0.08f, 0.9f), new Vector2(-0.2f, 0.9f), false),
                Gui.Shower(vendorsButton.gameObject, gui, new Vector2(0.08f, 0.78f), new Vector2(-0.2f, 0.78f), false),
            };
            // Five empty placeholders are added after the two buttons, so list index i holds
            // UniverseGui i. Their first points are at x 0.9 and y 0.1 times i, which runs from
            // 0.2 to 0.6.
            for (int i = 2; i < 7; i++)
                universeGui.Add(Gui.Shower(Gui.Go("UniverseGui" + i, null, Gui.At(0, 0)), gui, new Vector2(0.9f, 0.1f * i), new Vector2(1.5f, 0.1f * i), false));
            rig.guiUniverse = universeGui.ToArray();
            // Universe must run after the shower and the rig are set up, because the portal input
            // stores both of them.
            rig.universeInput = Universe(world, main, texts, player, rig, shower, trucker);
            // Four ship prefabs, the same count as the portal input's ships array and its portals.
            // Each one has a mapper aimed at its own Ship child.
            for (int i = 0; i < 4; i++)
            {
                var ship = Gui.Go("UniverseShip" + i, null, Vector3.zero);
                ship.AddComponent<UniversePlatformMapper>().ship = Gui.Go("Ship", ship.transform, Vector3.zero);
                rig.universeShips.Add(Driver.MakePrefab(ship));
            }

            // Never started in the first commit: the restore dialogue and the message popup.
            var of = new GameObject("OfDialogue").AddComponent<OfOverrideDialogue>();
            of.cameraControler = rig;
            var ofPopup = Gui.Go("OfPopup", null, Gui.At(0, 0));
            // The OK button's component is not kept. It is reached only as part of the popup
            // prefab.
            Gui.Button<OfAcceptButton>("OfAccept", ofPopup.transform, new Vector3(0, -80, 0), gui, Size, "OK");
            of.PopUpPrefab = Driver.MakePrefab(ofPopup);
            rig.ofDialogue = of;
            var message = Gui.Go("MessagePopup", null, Gui.At(0, 0)).AddComponent<MessagePopup>();
            message.messageText = Gui.Font("MessageText", message.transform, new Vector3(0, 40, -1));
            message.continueButton = Gui.Button<IconInput>("ContinueButton", message.transform, new Vector3(0, -80, -1), gui, Size, texts.GetButtonsInfo().continueButtonText);
            // The rig stores the MessagePopup component taken from the prefab, not the live object
            // built above.
            rig.messagePopupPrefab = Driver.MakePrefab(message.gameObject).GetComponent<MessagePopup>();
        }

        /// <summary>The sound keeper both scenes hold, with a named placeholder for each clip the game plays.</summary>
        internal static void Sounds()
        {
            // Effects, ambient sounds and music are three separate lists. Each list's clips share
            // one length, set by the first argument to Clips.
            var keeper = new GameObject("SoundKeeper").AddComponent<SoundKeeper>();
            keeper.Sounds = Clips(2, "Hangar_Rails", "Hangar_LiftUp", "Hangar_LiftDown", "Hangar_PushButton", "Hangar_Error", "Hangar_Doors",
                "Hangar_Doorsclose", "Hangar_FieldAppears", "Hangar_FieldGoesBack", "Hangar_StoreAcheivmentScroll", "Hangar_PalletScroll", "Flight_Acceleration",
                "Flight_Acheivment", "Flight_Mission", "EndOfFlyMedalGUI", "Flight_BlastBirth1", "Flight_BlastBirth2", "Flight_BlastBirth3");
            // The effects list uses length 2, this ambient list uses 10 and the music list uses
            // 120.
            keeper.AmbientSounds = Clips(10, "Hangar_Talks", "Hangar_Bubbles", "Hangar_Flight_Ambient");
            keeper.Musics = Clips(120, "Hangar_theme", "Space_theme", "Droid_theme", "Kakodemon_theme");
        }

        /// <summary>
        /// Returns one clip per name, in the order given, all with the same length. If no names are
        /// passed, the list is empty.
        /// </summary>
        static List<AudioClip> Clips(float length, params string[] names)
        {
            var clips = new List<AudioClip>();
            foreach (string n in names) clips.Add(new AudioClip(n, length));
            return clips;
        }

        /// <summary>
        /// Builds one store row and returns it as a prefab. The border reuses the button's own
        /// sprite. The icon, name and cost sit at x -80, -20 and 70, inside the 200-wide row.
        /// </summary>
        static GameObject StoreSlot(Camera gui, LocalizationContent texts)
        {
            var slot = Gui.Button<StoreSlot>("StoreSlot", null, Gui.At(0, 0), gui, new Vector2(200, 30));
            slot.localizationContent = texts;
            slot.border = slot.sprite;
            slot.icon = Gui.Sprite("ItemIcon", slot.transform, new Vector3(-80, 0, -1));
            slot.lines = Gui.Sprite("ItemLines", slot.transform, Vector3.zero);
            slot.itemname = Gui.Font("ItemName", slot.transform, new Vector3(-20, 0, -1));
            slot.itemCost = Gui.Font("ItemCost", slot.transform, new Vector3(70, 0, -1));
            return Driver.MakePrefab(slot.gameObject);
        }

        /// <summary>
        /// Builds the item popup prefab. The ammo controls are grouped under one AmmoObj, so that
        /// group can be shown or hidden as a unit. The BUY button is stored twice: the popup keeps
        /// it as button, and the button points back through popUp.
        /// </summary>
        static GameObject ItemPopUp(Camera gui, LocalizationContent texts)
        {
            var popup = Gui.Go("ItemPopUp", null, Gui.At(0, 0)).AddComponent<ItemPopUp>();
            Transform t = popup.transform;
            popup.localizationContent = texts;
            popup.icon = Gui.Sprite("PopupIcon", t, new Vector3(-150, 100, -1));
            popup.itemname = Gui.Font("PopupName", t, new Vector3(0, 120, -1));
            popup.itemDescription = Gui.Font("PopupDescription", t, new Vector3(0, 70, -1));
            popup.stat = Gui.Font("PopupStat", t, new Vector3(0, 30, -1));
            popup.cost = Gui.Font("PopupCost", t, new Vector3(0, -10, -1));
            var buy = Gui.Button<BuyInput>("BuyButton", t, new Vector3(0, -140, -1), gui, Size, "BUY");
            buy.popUp = popup;
            popup.button = buy.gameObject;
            popup.ammoObj = Gui.Go("AmmoObj", t, new Vector3(0, -70, -1));
            popup.ammoCount = Gui.Font("AmmoCount", popup.ammoObj.transform, new Vector3(-200, 0, 0));
            popup.ammoCost = Gui.Font("AmmoCost", popup.ammoObj.transform, new Vector3(200, 0, 0));
            popup.ammoMax = Gui.Font("AmmoMax", popup.ammoObj.transform, new Vector3(-200, -30, 0));
            popup.ammoAddOne = Gui.Button<AmmoAddInput>("AmmoAddOne", popup.ammoObj.transform, new Vector3(-70, 0, 0), gui, new Vector2(100, 40), "+1");
            popup.ammoAddTen = Gui.Button<AmmoAddInput>("AmmoAddTen", popup.ammoObj.transform, new Vector3(70, 0, 0), gui, new Vector2(100, 40), "+10");
            // Both ammo buttons point at the same popup. Only the +10 button sets count, so the +1
            // button keeps AmmoAddInput's default.
            popup.ammoAddOne.popUp = popup.ammoAddTen.popUp = popup;
            popup.ammoAddTen.count = 10;
            return Driver.MakePrefab(popup.gameObject);
        }

        /// <summary>
        /// The medals sit at x 90, 105 and 120. The watch button reuses its own sprite as mark.
        /// </summary>
        static GameObject AchiveSlot(Camera gui)
        {
            var slot = Gui.Button<AchiveSlot>("AchiveSlot", null, Gui.At(0, 0), gui, new Vector2(300, 34));
            slot.icon = Gui.Sprite("AchiveIcon", slot.transform, new Vector3(-130, 0, -1));
            slot.achiveName = Gui.Font("AchiveName", slot.transform, new Vector3(0, 0, -1));
            for (int i = 0; i < 3; i++) slot.medals[i] = Gui.Sprite("Medal" + i, slot.transform, new Vector3(90 + 15 * i, 0, -1));
            slot.watch = Gui.Button<AchiveWatchInput>("Watch", slot.transform, new Vector3(180, 0, 0), gui, new Vector2(30, 30));
            slot.watch.mark = slot.watch.sprite;
            return Driver.MakePrefab(slot.gameObject);
        }

        /// <summary>
        /// Unlike the item popup, this one takes no camera and gets no buttons, only an icon and
        /// three labels.
        /// </summary>
        static GameObject AchivePopUp(LocalizationContent texts)
        {
            var popup = Gui.Go("AchivePopUp", null, Gui.At(0, 0)).AddComponent<AchivePopUp>();
            popup.localizationContent = texts;
            popup.icon = Gui.Sprite("AchivePopupIcon", popup.transform, new Vector3(-150, 60, -1));
            popup.itemname = Gui.Font("AchivePopupName", popup.transform, new Vector3(0, 80, -1));
            popup.itemDescription = Gui.Font("AchivePopupDescription", popup.transform, new Vector3(0, 30, -1));
            popup.stat = Gui.Font("AchivePopupStat", popup.transform, new Vector3(0, -20, -1));
            return Driver.MakePrefab(popup.gameObject);
        }

        /// <summary>
        /// Each row is a 240 by 38 button with the icon on the left, at x -100, and the progress
        /// label on the right.
        /// </summary>
        static GameObject MissionSlot(Camera gui)
        {
            var slot = Gui.Button<MissionSlot>("MissionSlot", null, Gui.At(0, 0), gui, new Vector2(240, 38));
            slot.MissionName = Gui.Font("MissionName", slot.transform, new Vector3(-20, 0, -1));
            slot.MissionProgress = Gui.Font("MissionProgress", slot.transform, new Vector3(90, 0, -1));
            slot.MissionIcon = Gui.Sprite("MissionIcon", slot.transform, new Vector3(-100, 0, -1));
            return Driver.MakePrefab(slot.gameObject);
        }

        static GameObject MissionPopup(Camera gui, LocalizationContent texts, Player player)
        {
            var popup = Gui.Go("MissionPopUp", null, Gui.At(0, 0)).AddComponent<MissionPopUp>();
            Transform t = popup.transform;
            // The popup prefab starts in the TakeMission type.
            popup.type = MissionPopUp.PopupType.TakeMission;
            popup.player = player;
            popup.localizationContent = texts;
            popup.missionIcon = Gui.Sprite("MissionPopupIcon", t, new Vector3(-150, 100, -1));
            popup.vendorIcon = Gui.Sprite("MissionPopupVendor", t, new Vector3(150, 100, -1));
            popup.missName = Gui.Font("MissionPopupName", t, new Vector3(0, 120, -1));
            popup.descr = Gui.Font("MissionPopupDescription", t, new Vector3(0, 70, -1));
            popup.rew = Gui.Font("MissionPopupAward", t, new Vector3(0, 30, -1));
            // The four respect labels are 100 apart, from x -150 to 150.
            popup.respectSS = Gui.Font("RespectSS", t, new Vector3(-150, -20, -1));
            popup.respectCor = Gui.Font("RespectCor", t, new Vector3(-50, -20, -1));
            popup.respectEarth = Gui.Font("RespectEarth", t, new Vector3(50, -20, -1));
            popup.respectRebels = Gui.Font("RespectRebels", t, new Vector3(150, -20, -1));
            // The CLOSE button's component is not stored anywhere, only made part of the prefab.
            Gui.Button<MenuPopupInput>("ClosePopup", t, new Vector3(300, -200, -1), gui, Size, "CLOSE");
            return Driver.MakePrefab(popup.gameObject);
        }

        /// <summary>The portal carousel above the hangar, seen by the 3D camera once the rig has risen.</summary>
        static UniverseInput Universe(Transform world, Camera main, LocalizationContent texts, Player player, AngarCameraControll rig, UniverseGuiShower shower, THLongDistanceTrucker trucker)
        {
            // The portals sit 100 above the platforms' level under the same world transform. Their
            // 16 by 10 by 1 collider gives raycasts a target.
            var go = Gui.Go("Portals", world, new Vector3(0, 100, 30));
            go.AddComponent<BoxCollider>().size = new Vector3(16, 10, 1);
            var input = go.AddComponent<UniverseInput>();
            input.cam = main;
            input.localizationContent = texts;
            input.player = player;
            input.ships = new GameObject[4];
            input.cameraControll = rig;
            input.universeGuiShower = shower;
            input.LDTHandler = trucker;
            input.worldScroll = go.AddComponent<Animation>();
            // The animation gets one clip named PortalScroller, five long.
            input.worldScroll.clips.Add(new AnimationClip { name = "PortalScroller", length = 5 });
            input.lines.ur = Gui.Go("LineUR", go.transform, Vector3.zero).AddComponent<LineRenderer>();
            input.lines.ul = Gui.Go("LineUL", go.transform, Vector3.zero).AddComponent<LineRenderer>();
            input.lines.dr = Gui.Go("LineDR", go.transform, Vector3.zero).AddComponent<LineRenderer>();
            input.lines.dl = Gui.Go("LineDL", go.transform, Vector3.zero).AddComponent<LineRenderer>();
            // Four portals, spaced 20 apart along x, at 0, 20, 40 and 60. Each adds one entry to
            // locatorses and one to portals, so both lists share an index per portal.
            for (int i = 0; i < 4; i++)
            {
                var portal = Gui.Go("Portal" + i, go.transform, new Vector3(20 * i, 0, 0));
                input.locatorses.Add(new UniverseInput.Locators
                {
                    ur = Gui.Go("UR", portal.transform, new Vector3(5, 5, 0)).transform,
                    ul = Gui.Go("UL", portal.transform, new Vector3(-5, 5, 0)).transform,
                    dr = Gui.Go("DR", portal.transform, new Vector3(5, -5, 0)).transform,
                    dl = Gui.Go("DL", portal.transform, new Vector3(-5, -5, 0)).transform,
                    startColor = Color.white,
                    endColor = Color.blue,
                });
                input.portals.Add(new UniverseInput.Portal
                {
                    name = Gui.Font("PortalName" + i, portal.transform, new Vector3(0, 6, 0)),
                    state = Gui.Font("PortalState" + i, portal.transform, new Vector3(0, 0, 0)),
                    kmLeft = Gui.Font("PortalKmLeft" + i, portal.transform, new Vector3(0, -3, 0)),
                    renderers = new List<Renderer> { portal.AddComponent<MeshRenderer>() },
                    idleColors = new List<Color> { Color.white },
                    lockedColor = new List<Color> { Color.red },
                });
            }
            return input;
        }
    }
}
