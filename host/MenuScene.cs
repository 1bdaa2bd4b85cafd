/*
 * Builds the menu scene's object graph in code. It makes the camera and event system, then each
 * panel's manager with its child objects, buttons, labels and prefabs, filling the fields the game
 * scripts read and adding the button listeners. A few shared assets are created once and handed to
 * several consumers: the icon and skin data, the common button, the selected player's skeleton,
 * the main menu music and the characters scroll view. The helpers after TestLobby each build one
 * repeated piece under a given parent and return its component. Build is the only entry point, and
 * its closing loop activates the collected roots, with the menu manager's object last.
 */
using System.Collections.Generic;
using Coffee.UIExtensions;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    /// <summary>
    /// The objects the menu scene (build index 1) holds, made as the scene would make them: the menu manager with its
    /// eleven panels, the tutorial, the missions popup, the chest slots, the market cards, the characters, the waiting
    /// panels, the social views, the tooltip, the room manager, the nickname panel and the test lobby, with the prefabs
    /// they instantiate and the listeners the inspector wires. Every object is built inactive and activated at the end,
    /// the menu manager last, since its Awake sets up the whole menu. Panels start hidden (canvas off) but the currency
    /// counters, and the nickname panel while the account has not chosen its name.
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            // Roots is emptied before this build adds any root, so the activation loop at the end
            // acts only on what is added below.
            Roots.Clear();
            // Camera.main finds a camera by the MainCamera tag, so this tag is what makes the
            // object the scene's main camera; it carries a CameraManager here rather than a bare
            // Camera.
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<CameraManager>();
            // Commands.Select sets the selected object only while EventSystem.current is non-null,
            // and Press builds its PointerEventData from it; this is the scene's one event system
            // for that.
            new GameObject("EventSystem").AddComponent<EventSystem>();

            var alert = Root("AlertManager").AddComponent<AlertManager>();
            // The alert panel is a child object that is switched off at once, and its Text goes
            // under the panel's transform.
            alert.panel = Child("AlertPanel", alert);
            // Because the panel is inactive, the alert text under it is not activeInHierarchy, so
            // Commands.Visible hides it and screen does not list it until the panel is switched
            // on.
            alert.panel.SetActive(false);
            alert.text = Add<Text>("AlertText", alert.panel.transform);
            // Commands.Open looks this object up by the exact name "InviteLink" with
            // GameObject.Find and sends it ScRoomURLOpened, so the root must keep this name and be
            // active.
            Root("InviteLink").AddComponent<InviteLink>();

            // These four data assets are created once and shared: power-up icons go to the menu,
            // chest icons to the slots and the mission prefab, reward icons to the mission and
            // earning prefabs.
            var powerupIcons = ScriptableObject.CreateInstance<PowerupIconData>();
            var skins = ScriptableObject.CreateInstance<CharacterSkinDataMenu>();
            var chestIcons = ScriptableObject.CreateInstance<ChestIconData>();
            var rewardIcons = ScriptableObject.CreateInstance<RewardIconData>();

            // The MenuManager root also carries the UIScaler and the music source below; it is
            // kept out of the activation loop and switched on by itself at the very end.
            var menuObject = Root("MenuManager");
            menuObject.AddComponent<UIScaler>();
            var menu = menuObject.AddComponent<MenuManager>();
            menu.IconData = powerupIcons;
            menu.SkillIconsData = ScriptableObject.CreateInstance<SkillIconData>();
            // The same AudioSource is later handed to the waiting panel and to the friends'
            // waiting panel as their MainMenuMusic, so all three share one source.
            menu.MainMenuMusic = menuObject.AddComponent<AudioSource>();

            // One CommonButton object is shared by four owners: the menu, the waiting panel, the
            // friends' waiting panel and the tutorial all hold this same object.
            var commonObject = Root("CommonButton");
            commonObject.AddComponent<Button>();
            commonObject.AddComponent<Image>();
            menu.CommonButtonObject = commonObject.AddComponent<CommonButton>();
            menu.BackGroundImage = Root("Background").AddComponent<BackgroundImageUI>();
            var playerObject = Root("SelectedPlayer");
            playerObject.AddComponent<MeshRenderer>();
            // The player's SkeletonAnimation sits beside a MeshRenderer. The characters panel
            // later gets this same skeleton as its CharacterSkeleton, so both drive one animation.
            var playerSkeleton = playerObject.AddComponent<SkeletonAnimation>();
            menu.SelectedPlayer = playerObject.AddComponent<SelectedPlayerOnMainMenu>();
            menu.SelectedPlayer._animationController = playerSkeleton;

            // Currency counters and the play panel's info text.
            var commons = Panel<CommonsPanelManager>(Root("CommonsPanel"), true);
            // The commons panel is built as shown from the start (Panel's second argument is
            // true), so its info text and the two counters are visible before any other panel
            // opens.
            commons.PlayPanelInfoText = Label("InfoText", commons);
            commons.GoldContainer = Currency<CurrencyUIObject>("Gold", commons);
            commons.DiamondContainer = Currency<CurrencyUIObject>("Diamond", commons);
            // The commons panel's UIObjects are exactly the two currency counters, gold first and
            // diamond second.
            commons.UIObjects = new UIObject[] { commons.GoldContainer, commons.DiamondContainer };
            menu.CommonsPanel = commons;

            // Main menu: the buttons, their translated labels, the chest slots, the daily chest and the missions.
            var main = Panel<MainMenuPanelManager>(Root("MainMenuPanel"), false);
            menu.MainMenuPanel = main;
            main.PlayPanelButton = Button("PlayButton", main);
            main.CharactersPanelButton = Button("CharactersButton", main);
            main.CharactersInvisibleButton = Button("CharactersInvisibleButton", main);
            main.MarketPanelButton = Button("MarketButton", main);
            main.SocialPanelButton = Button("SocialButton", main);
            main.MissionsPanelButton = Button("MissionsButton", main);
            main.GoldButton = Button("GoldButton", main);
            main.DiamondButton = Button("DiamondButton", main);
            // The LanguageGroup on the main panel translates the labels of the buttons in the
            // array below.
            var names = main.gameObject.AddComponent<LanguageGroup>();
            names.textGroupType = LanguageManager.TextContentType.MainMenuKeyButtonNames;
            // Each label's translationID is its index in this array: Play 0, Market 1, Characters
            // 2, Missions 3, Social 4. Reordering the array changes which translation each label
            // shows.
            Button[] named = { main.PlayPanelButton, main.MarketPanelButton, main.CharactersPanelButton, main.MissionsPanelButton, main.SocialPanelButton };
            names.languageElements = new LanguageGroupElement[named.Length];
            for (int i = 0; i < named.Length; i++)
            {
                // Each of these buttons gets a child named "Label". Commands' screen lists a
                // button with the non-empty texts under it, so these labels become the button's
                // displayed text.
                names.languageElements[i] = Label("Label", named[i]).gameObject.AddComponent<LanguageGroupElement>();
                names.languageElements[i].translationID = i;
            }
            // The test lobby button opens the test UI whose canvas is built, disabled, near the
            // end of Build.
            Button("TestLobbyButton", main).onClick.AddListener(menu.OpenTestUI);
            // AchivementsButton and ShowAchievents are the game's own member names. The listener
            // goes on the Button of the same object.
            var achievements = Button("AchievementsButton", main).gameObject.AddComponent<AchivementsButton>();
            achievements.GetComponent<Button>().onClick.AddListener(achievements.ShowAchievents);
            var slots = Add<SlotsUIObject>("Slots", main);
            slots.IconData = chestIcons;
            // Four chest slots named Slot1 to Slot4. Chests[i] holds the object named "Slot" + (i
            // + 1), so index 0 is Slot1.
            slots.Chests = new SlotChest[4];
            for (int i = 0; i < 4; i++)
            {
                slots.Chests[i] = Slot("Slot" + (i + 1), slots);
            }
            main.SlotPanel = slots;
            // The daily chest is a plain Button with a DailyChest component. Its icon rect, time
            // label and UIShiny shine all hang on this same object.
            var dailyObject = Child("DailyChest", main);
            dailyObject.AddComponent<Button>();
            var daily = dailyObject.AddComponent<DailyChest>();
            daily.chestIcon = Rect("ChestIcon", daily);
            daily.DailyChestTimeText = Label("DailyChestTime", daily);
            daily.Shine = dailyObject.AddComponent<UIShiny>();
            // The main panel's UIObjects pair the slots with the DailyBonusUIObject added on the
            // daily chest's object.
            main.UIObjects = new UIObject[] { slots, dailyObject.AddComponent<DailyBonusUIObject>() };

            var missions = Panel<MissionsPanelManager>(Root("MissionsPanel"), false);
            main.MissionsPanel = missions;
            missions.MissionsPopUpPanel = Add<MissionsPopUp>("MissionsPopUp", missions);
            missions.MissionsPopupButton = Button("MissionsPopupButton", missions);
            missions.CloseButton = Button("MissionsClose", missions);
            missions.BgButton = Button("MissionsBackground", missions);
            missions.MissionParentTransform = Child("Missions", missions).transform;
            missions._viewPortRect = Rect("Viewport", missions);
            // The missions count and time labels, and their backgrounds, are parented under the
            // main menu's MissionsButton rather than the missions panel, so they show with the
            // main menu's button.
            missions.MissionsPanelButtonCountText = Label("MissionsCount", main.MissionsPanelButton);
            missions.MissionsPanelButtonBackground = Add<Image>("MissionsCountBackground", main.MissionsPanelButton);
            // NotificationAnimation goes on the count's background object, beside its Image.
            missions.MissionsPanelButtonBackground.gameObject.AddComponent<NotificationAnimation>();
            missions.MissionTimeCountText = Label("MissionsTime", main.MissionsPanelButton);
            missions.MissionTimeCountBackground = Add<Image>("MissionsTimeBackground", main.MissionsPanelButton);
            missions.DescriptionText = Label("MissionsDescription", missions);
            // Every mission entry is instantiated from this one prefab, which shares the scene's
            // chest and reward icon data.
            missions.MissionPrefab = MissionPrefab(chestIcons, rewardIcons);

            // Settings: the popup with the mute button, the mode layout buttons and the layout window with its buttons.
            var settings = Panel<SettingsPanelManager>(Root("SettingsPanel"), false);
            var settingsPopUp = Add<SettingsPopUp>("SettingsPopUp", settings);
            // The settings popup gets its own Canvas. Unlike the config window's canvas below, it
            // is not switched off here.
            settingsPopUp.gameObject.AddComponent<Canvas>();
            settings.SettingsPopUpPanel = settingsPopUp;
            settings.CloseButton = Button("SettingsClose", settingsPopUp);
            Button soundButton = Button("SoundButton", settingsPopUp);
            // Tapping SoundButton runs ChangeSoundSetting. The UISoundButton and its case Image
            // sit on the same object as the Button.
            soundButton.onClick.AddListener(settings.ChangeSoundSetting);
            settings.SoundButton = soundButton.gameObject.AddComponent<UISoundButton>();
            settings.SoundButton.CaseImage = soundButton.gameObject.AddComponent<Image>();
            // Both sprites are new, named "Muted" and "Sound". The sound button has no text child,
            // so screen falls back to the name of the sprite on its Image, for example [button]
            // SoundButton "Muted".
            settings.SoundButton.MuteImage = new Sprite { name = "Muted" };
            settings.SoundButton.UnMuteImage = new Sprite { name = "Sound" };
            // The foreach variable is fresh on each pass, so each lambda keeps its own mode.
            // RunControls opens OpenConfigWindow("Run"), RopeControls opens "Rope", and
            // CarControls opens "Car".
            foreach (string mode in new[] { "Run", "Rope", "Car" })
            {
                Button(mode + "Controls", settingsPopUp).onClick.AddListener(() => settings.OpenConfigWindow(mode));
            }
            var configObject = Child("ConfigWindow", settingsPopUp);
            // The config window's canvas starts disabled. Commands.Visible treats a disabled
            // Canvas on the object or any parent as hidden, so its Up, Down, Powerup and revert
            // buttons cannot be tapped until it is enabled.
            configObject.AddComponent<Canvas>().enabled = false;
            var config = configObject.AddComponent<ConfigWindow>();
            config.UpButton = Add<UIUpButton>("UpButton", config);
            // The up and down buttons each get their own child rect named InteractionArea. The
            // name repeats, so a command needs the path suffix, as in "UpButton/InteractionArea".
            config.UpButton.InteractionArea = Rect("InteractionArea", config.UpButton);
            config.DownButton = Add<UIDownButton>("DownButton", config);
            config.DownButton.InteractionArea = Rect("InteractionArea", config.DownButton);
            config.PowerupButton = Add<UIPowerUpButton>("PowerupButton", config);
            Button("ShortRevert", config).onClick.AddListener(settings.ShortRevert);
            Button("LongRevert", config).onClick.AddListener(settings.LongRevert);
            settings.ConfigWindow = config;
            menu.SettingsPanel = settings;
            // The same settings panel is set on both the menu manager and the main menu panel.
            main.SettingsPanel = settings;

            // Characters: the card list, the power-up icons, the upgrade button and popup.
            var characters = Panel<CharactersPanelManager>(Root("CharactersPanel"), false);
            menu.CharactersPanel = characters;
            var scroll = Add<CharactersScrollViewUIObject>("CharacterList", characters);
            scroll.Content = Child("Cards", scroll).transform;
            // Character cards are instantiated from this prefab, which carries a Button and a
            // CharacterCard, under the scroll view's Cards object.
            scroll.CharacterCardPrefab = Prefab("CharacterCard");
            scroll.CharacterCardPrefab.AddComponent<Button>();
            scroll.CharacterCardPrefab.AddComponent<CharacterCard>();
            characters.CharactersScrollView = scroll;
            characters.PowerUpIcons = Add<PowerUpIconContainer>("PowerUps", characters);
            characters.PowerUpIcons.IconsPool = IconsPool("PowerUpIcons", characters.PowerUpIcons);
            characters.UpgradeRequirementPanel = Add<CharacterUpgradeRequirementPanel>("UpgradeRequirement", characters);
            var upgradeButton = Add<UpgradeButton>("UpgradeButton", characters.UpgradeRequirementPanel);
            // UpgradeButton's Button is added to the same object, and its label text goes in a
            // child named "Label".
            upgradeButton.Button = upgradeButton.gameObject.AddComponent<Button>();
            upgradeButton.ButtonText = Label("Label", upgradeButton);
            characters.UpgradeRequirementPanel.UpgradeButtonObject = upgradeButton;
            var upgradeObject = Child("UpgradePopUp", characters);
            // The upgrade popup is a child of the characters panel whose own canvas starts
            // disabled, so it stays hidden even when that panel is shown.
            upgradeObject.AddComponent<Canvas>().enabled = false;
            var upgrade = upgradeObject.AddComponent<CharacterUpgradePopUp>();
            upgrade.LevelHeader = Add<UpgradeLevelHeader>("LevelHeader", upgrade);
            // The header and glow sprite arrays have three slots each, all left null by new
            // Sprite[3].
            upgrade.LevelHeader.LevelHeaders = new Sprite[3];
            upgrade.LevelHeader.LevelHeaderGlows = new Sprite[3];
            upgrade.LevelHeader.HeaderImage = Add<Image>("HeaderImage", upgrade.LevelHeader);
            upgrade.LevelHeader.HeaderGlowImage = Add<Image>("HeaderGlow", upgrade.LevelHeader);
            upgrade.IconContainers = new OneLevelPowerUpIconContainer[3];
            // Three icon containers, one per GameType value 0, 1 and 2. Each is named after the
            // enum member's name plus "Icons", and its SelectedTab equals its index in
            // IconContainers.
            for (int i = 0; i < 3; i++)
            {
                var icons = Add<OneLevelPowerUpIconContainer>(((GameType)i) + "Icons", upgrade);
                icons.SelectedTab = (GameType)i;
                // Each container gets its own icon pool. IconsPool builds a separate PowerUpIcon
                // prefab for every call, so the pools share no prefab.
                icons.IconsPool = IconsPool("Pool", icons);
                icons.noneText = Label("None", icons);
                icons.CharacterUpgradePopUpReference = upgrade;
                upgrade.IconContainers[i] = icons;
            }
            upgrade.CostText = Label("Cost", upgrade);
            upgrade.ConfirmButton = Button("UpgradeConfirm", upgrade);
            upgrade.CloseButton = Button("UpgradeClose", upgrade);
            characters.UpgradePopUp = upgrade;
            characters.SelectButton = Button("SelectButton", characters);
            // This is the same skeleton as the main menu's selected player, so the characters
            // panel animates the character shown in the menu.
            characters.CharacterSkeleton = playerSkeleton;
            characters.CurrencyTooltipButtons = Add<CurrencyTooltipButtonContainer>("Tokens", characters);
            // Four tooltip buttons, Gold, Shoe, Hook and Wheel, hang under the Tokens container.
            characters.CurrencyTooltipButtons.GoldButton = Button("Gold", characters.CurrencyTooltipButtons);
            characters.CurrencyTooltipButtons.ShoeButton = Button("Shoe", characters.CurrencyTooltipButtons);
            characters.CurrencyTooltipButtons.HookButton = Button("Hook", characters.CurrencyTooltipButtons);
            characters.CurrencyTooltipButtons.WheelButton = Button("Wheel", characters.CurrencyTooltipButtons);
            // The shoe and hook token counts, beside their tooltip buttons; each follows its count from its Init.
            characters.UIObjects = new UIObject[]
            {
                characters.PowerUpIcons, Currency<RunTokenContainer>("ShoeTokens", characters.CurrencyTooltipButtons),
                Currency<RopeTokenContainer>("HookTokens", characters.CurrencyTooltipButtons)
            };

            // Play: the three mode buttons (the inspector wires each to SelectMode) and the quick match's waiting panel.
            var play = Panel<PlayPanelManager>(Root("PlayPanel"), false);
            menu.PlayPanel = play;
            play.CharactersPanel = characters;
            play.CancelSearchButton = Button("CancelSearch", play);
            play.ModeButtons = new ModeSelectionButton[]
            {
                ModeButton<ModeSelectionButton>("RunMode", play), ModeButton<RopeModeSelectionButton>("RopeMode", play),
                ModeButton<ModeSelectionButton>("CarMode", play)
            };
            // Each index's listener passes its mode's name: 0 Run, 1 Rope, 2 Car.
            play.ModeButtons[0].GetComponent<Button>().onClick.AddListener(() => play.SelectMode("Run"));
            // Index 1 is built as a RopeModeSelectionButton. The tutorial casts ModeButtons[1] to
            // that type further down, so the Rope entry must stay second and keep its type.
            play.ModeButtons[1].GetComponent<Button>().onClick.AddListener(() => play.SelectMode("Rope"));
            play.ModeButtons[2].GetComponent<Button>().onClick.AddListener(() => play.SelectMode("Car"));
            var waiting = Panel<WaitingPanelManager>(Root("WaitingPanel"), false);
            play.WaitingPanel = waiting;
            waiting.ParentPanelManager = play;
            waiting.MainMenuMusic = menu.MainMenuMusic;
            waiting.CommonButtonGameObject = commonObject;
            // The chained assignment makes the waiting panel's UIObjects and CharacterCards the
            // same four-element array: the player card at 0 and OpponentCards at 1 to 3.
            waiting.UIObjects = waiting.CharacterCards = Cards<OpponentCard>(waiting, skins);

            // Market: the bundle cards, made from the market config.
            var market = Panel<MarketPanelManager>(Root("MarketPanel"), false);
            menu.MarketPanel = market;
            var items = Add<MarketItemManager>("Bundles", market);
            // The bundle factory sits on the Bundles object itself and instantiates every market
            // card from BundlePrefab's single prefab.
            items.BundleProductFactory = items.gameObject.AddComponent<MarketBundleProductFactory>();
            items.BundleProductFactory.MarketBundleProductPrefab = BundlePrefab();
            items.SkinData = ScriptableObject.CreateInstance<MarketSkinData>();
            items.CommonGoldButton = Button("GoldTab", market);
            items.CommonDiamondButton = Button("DiamondTab", market);
            market._marketItemManager = items;

            // Social: the main view, the create and join views, and the room's waiting panel.
            var friends = Panel<FriendsPanelManager>(Root("FriendsPanel"), false);
            menu.FriendsPanel = friends;
            // The social main view is itself a Panel, nested under the friends panel and hidden at
            // first. Its two view buttons are built as children of it.
            friends.SocialMainPanel = Panel<SocialMainViewPanel>(Child("SocialMainView", friends), false);
            friends.OpenCreateRoomView = ViewButton<OpenCreateRoomViewButton>("OpenCreateRoom", friends.SocialMainPanel);
            friends.OpenJoinRoomView = ViewButton<OpenJoinRoomViewButton>("OpenJoinRoom", friends.SocialMainPanel);
            // The create and join views are further Panels under the friends panel, each with its
            // own TMP input field for the room name.
            var create = Panel<CreateRoomView>(Child("CreateRoomView", friends), false);
            create.RoomNameField = Add<TMP_InputField>("CreateRoomName", create);
            create.CreateRoomButton = Button("CreateRoom", create);
            create.GameTypeText = Label("GameType", create);
            // Each setting has a + and a - button beside its text. The names "GameType+", "Map-"
            // and the like must be used exactly in tap commands.
            create.GameTypeButtonIncrease = Button("GameType+", create);
            create.GameTypeButtonDecrease = Button("GameType-", create);
            create.MapTypeText = Label("Map", create);
            create.MapTypeButtonIncrease = Button("Map+", create);
            create.MapTypeButtonDecrease = Button("Map-", create);
            create.PlayerNumberText = Label("Players", create);
            create.PlayerNumberIncrease = Button("Players+", create);
            create.PlayerNumberDecrease = Button("Players-", create);
            friends.CreateRoomViewSubUIObjects = create;
            var join = Panel<JoinRoomView>(Child("JoinRoomView", friends), false);
            join.RoomNameField = Add<TMP_InputField>("JoinRoomName", join);
            join.JoinRoomButton = Button("JoinRoom", join);
            friends.JoinRoomViewSubUIObjects = join;

            var room = Panel<FriendsWaitingPanelManager>(Root("FriendsWaitingPanel"), false);
            menu.FriendsWaitingPanel = room;
            // The friends' waiting panel, like the quick match's, uses the play panel as its
            // ParentPanelManager, and it also holds the friends panel.
            room.ParentPanelManager = play;
            room.FriendsPanel = friends;
            room.StartButton = Button("StartRoom", room);
            room.MainMenuMusic = menu.MainMenuMusic;
            room.CommonButtonGameObject = commonObject;
            room.friendsLayoutGroup = Add<HorizontalLayoutGroup>("Friends", room);
            room.friendsLayoutGroupRect = room.friendsLayoutGroup.GetComponent<RectTransform>();
            // Cards fills index 0 with the player's card and 1 to 3 with SocialOpponentCards here,
            // so the casts in the loop below hold.
            room.UIObjects = room.CharacterCards = Cards<SocialOpponentCard>(room, skins);
            // Only the three opponent cards get a Share button with an InviteButtonUIObject. The
            // player's card at index 0 has none.
            for (int i = 1; i < 4; i++)
            {
                var card = (SocialOpponentCard)room.CharacterCards[i];
                card.ShareButton = Button("Share", card);
                card.ShareButtonUIObject = card.ShareButton.gameObject.AddComponent<InviteButtonUIObject>();
            }

            var loading = Panel<LoadingPanelManager>(Root("LoadingPanel"), false);
            // The loading panel only holds the LoadingCircle, kept in its _loadingCircle field.
            loading._loadingCircle = Add<LoadingCircle>("LoadingCircle", loading);
            menu.LoadingPanel = loading;

            // Earnings: the chest opening, the reward items and the collect button.
            var earnings = Panel<AnimationPanelManager>(Root("AnimationPanel"), false);
            menu.AnimationPanel = earnings;
            earnings.FinalRewards = Child("FinalRewards", earnings);
            earnings.FinalRewardsGroup = Add<HorizontalLayoutGroup>("FinalRewardsGroup", earnings);
            // ShowcaseEarningItems starts as an empty list.
            earnings.ShowcaseEarningItems = new List<EarningItem>();
            earnings.CollectButton = Button("Collect", earnings);
            earnings.CollectButtonUIObject = earnings.CollectButton.gameObject.AddComponent<CollectButtonUIObject>();
            earnings.TitleUIObject = Add<NewCharacterTitleUIObject>("EarningsTitle", earnings);
            earnings.BackgroundImage = Add<Image>("EarningsBackground", earnings);
            var earningList = Add<EarningListManager>("Earnings", earnings);
            earningList.AnimationPanel = earnings;
            // The two earning prefabs share the reward icon data and skin data. Each is named
            // after its item type, as EarningPrefab uses typeof(T).Name.
            earningList.CurrencyEarningItemPrefab = EarningPrefab<CurrencyEarningItem>(rewardIcons, skins);
            earningList.CharacterEarningItemPrefab = EarningPrefab<CharacterEarningItem>(rewardIcons, skins);
            earnings.EarningManager = earningList;
            var chest = Add<ChestOpeningAnimation>("ChestAnimation", earnings);
            chest.chestImage = Add<Image>("Chest", chest);
            chest.lightGlare = Add<Image>("Glare", chest);
            chest.lightBase = Add<Image>("LightBase", chest);
            chest.bgImage = Add<Image>("ChestBackground", chest);
            // The opened and closed chest sprite lists each hold three null entries, so indexes 0
            // to 2 exist but hold no sprite.
            chest.OpenedImages = new List<Sprite> { null, null, null };
            chest.ClosedImages = new List<Sprite> { null, null, null };
            earnings.ChestAnimation = chest;
            earnings.ChestBg = Child("ChestBg", earnings);

            // A new or upgraded character, shared with the character shown on it.
            var unlocked = Panel<CharacterUnlockedPanelManager>(Root("CharacterUnlockedPanel"), false);
            menu.CharacterUnlockedPanel = unlocked;
            unlocked.SkinData = skins;
            unlocked.ShowNextButton = Button("ShowNext", unlocked);
            unlocked.showNextCharacterButtonUIObject = unlocked.ShowNextButton.gameObject.AddComponent<ShowNextCharacterButton>();
            // The unlocked panel reuses the characters panel's scroll view as its character
            // container.
            unlocked.characterContainer = scroll;
            unlocked.NewCharacterTitle = Label("NewCharacterTitle", unlocked);
            unlocked.NewCharacterDescription = Label("NewCharacterDescription", unlocked);
            // The title and description label objects also carry the UIObjects that the unlocked
            // player is handed below.
            unlocked.CharacterTitleUIObject = unlocked.NewCharacterTitle.gameObject.AddComponent<NewCharacterTitleUIObject>();
            unlocked.CharacterDescriptionUIObject = unlocked.NewCharacterDescription.gameObject.AddComponent<NewCharacterDescriptionUIObject>();
            unlocked.LowerFrameObject = Add<LowerDescriptionUIObject>("LowerFrame", unlocked);
            var unlockedObject = Root("UnlockedPlayer");
            unlockedObject.AddComponent<MeshRenderer>();
            var unlockedPlayer = unlockedObject.AddComponent<UnlockedCharacterOnMenu>();
            // The chained assignment gives one SkeletonAnimation to both the panel's
            // skeletonAnimation and the unlocked player's _animationController.
            unlockedPlayer._animationController = unlocked.skeletonAnimation = unlockedObject.AddComponent<SkeletonAnimation>();
            unlockedPlayer.unlockFlashEffect = Add<UnlockFlashEffect>("Flash", unlocked);
            unlockedPlayer.showNextCharacterButton = unlocked.showNextCharacterButtonUIObject;
            unlockedPlayer.characterTitleUIObject = unlocked.CharacterTitleUIObject;
            unlockedPlayer.characterDescriptionUIObject = unlocked.CharacterDescriptionUIObject;
            unlockedPlayer.LowerFrameObject = unlocked.LowerFrameObject;
            // The mask change particle system is added to the unlocked player's root object
            // itself.
            unlockedPlayer.maskChangeParticle = unlockedObject.AddComponent<ParticleSystem>();
            unlocked.UnlockedPlayer = unlockedPlayer;

            // The menu tutorial: its rectangle, hands and click detectors over the panels above.
            var tutorial = Panel<MenuTutorialManager>(Root("TutorialPanel"), false);
            menu.TutorialPanel = tutorial;
            var rectangle = Add<TutorialRect>("TutorialRect", tutorial);
            rectangle.Pointer = Add<TutorialRectPointer>("Pointer", rectangle);
            rectangle.TextContainer = Label("TutorialText", rectangle);
            tutorial.TutorialRectangle = rectangle;
            tutorial.UIObjects = new UIObject[] { rectangle };
            tutorial.NextStepButton = Button("NextStep", tutorial);
            // NextStep runs ContinueTutorial, so "tap NextStep" advances the tutorial one step.
            tutorial.NextStepButton.onClick.AddListener(tutorial.ContinueTutorial);
            tutorial.CommonButtonObject = commonObject;
            // A hand for each click area of a step, in its order: the play step's Run, Car and Rope, the chest step's chest.
            tutorial.ModeSelectionHands = new List<RectTransform> { Rect("RunHand", tutorial), Rect("CarHand", tutorial), Rect("RopeHand", tutorial) };
            tutorial.MainMenuHands = new List<RectTransform> { Rect("ChestHand", tutorial) };
            var detector = Prefab("ClickDetector");
            detector.AddComponent<Button>();
            detector.AddComponent<TutorialClickDetector>();
            // The click detector pool is read from the tutorial's object, not added here, so this
            // line needs that component to be there already. Its detectors come from a prefab with
            // a Button and a TutorialClickDetector.
            tutorial.GetComponent<TutorialClickDetectorPool>().ClickDetectorPrefab = detector;
            tutorial.PlayPanelReference = play;
            tutorial.SlotsPanelReference = slots;
            tutorial.CancelSearchButton = play.CancelSearchButton;
            // The cast needs ModeButtons[1] to be the RopeModeSelectionButton built above.
            tutorial.RopeSelectionButton = (RopeModeSelectionButton)play.ModeButtons[1];
            // This UIShiny is added to the main menu's play button, so that button carries the
            // tutorial's shine.
            tutorial.PlayButtonShine = main.PlayPanelButton.gameObject.AddComponent<UIShiny>();

            var tooltip = Panel<Tooltip>(Root("Tooltip"), false);
            // The tooltip keeps top and bottom arrows and placement rects, in addition to its
            // panel rect and its three labels.
            tooltip.panel = Rect("TooltipPanel", tooltip);
            tooltip.arrowTop = Add<Image>("ArrowTop", tooltip);
            tooltip.arrowBottom = Add<Image>("ArrowBottom", tooltip);
            tooltip.placementTop = Rect("PlacementTop", tooltip);
            tooltip.placementBottom = Rect("PlacementBottom", tooltip);
            tooltip.title = Label("TooltipTitle", tooltip);
            tooltip.info = Label("TooltipInfo", tooltip);
            tooltip.description = Label("TooltipDescription", tooltip);

            Root("RoomManager").AddComponent<RoomManager>();
            // The nickname panel's second argument reads the NickNamePopupShown pref. An unset
            // pref gives the default 0, so false is passed, as for the hidden panels; only a
            // stored 1 passes true.
            var nickname = Panel<NicknamePanel>(Root("NicknamePanel"), PlayerPrefs.GetInt("NickNamePopupShown", 0) == 1);
            nickname.NickInputField = Add<TMP_InputField>("NickInputField", nickname);
            nickname.DoneButton = Button("DoneButton", nickname);

            var lobbyObject = Root("TestCanvas");
            // The test lobby's canvas is disabled at start, so Commands.Visible hides everything
            // under TestCanvas until the canvas is enabled.
            menu.TestUICanvas = lobbyObject.AddComponent<Canvas>();
            menu.TestUICanvas.enabled = false;
            TestLobby(lobbyObject, menu);

            // Every collected root except the menu manager's is activated here.
            foreach (GameObject root in Roots)
            {
                if (root != menuObject)
                {
                    root.SetActive(true);
                }
            }
            // The menu manager's object is activated only after every other root is live.
            menuObject.SetActive(true);
        }

        /// <summary>The test lobby: the room by mode, player count and map, with the inspector's listeners.</summary>
        static void TestLobby(GameObject lobbyObject, MenuManager menu)
        {
            // The test lobby's MainMenu sits on the TestCanvas object and holds both the menu
            // manager and that same canvas.
            var lobby = lobbyObject.AddComponent<MainMenu>();
            lobby._menuManager = menu;
            lobby.TestCanvas = menu.TestUICanvas;
            Button("CloseTestLobby", lobby).onClick.AddListener(lobby.OpenMainCanvas);
            // The wait panel and the login panel are children of the lobby. The wait text and the
            // legacy room InputField go under them.
            lobby.waitPanel = Child("WaitPanel", lobby);
            lobby.waitText = Label("WaitText", lobby.waitPanel.transform);
            lobby.loginPanel = Child("LoginPanel", lobby);
            lobby.roomField = Add<InputField>("RoomField", lobby.loginPanel.transform);
            lobby.rooms = new List<RoomButton>();
            var handler = lobbyObject.AddComponent<NicknameHandler>();
            handler.NicknameInputField = Add<TMP_InputField>("NicknameInputField", lobby);
            // The listener drops the edited text and just calls NicknameEntered. Commands'
            // TypeText ends by invoking onEndEdit, so "type NicknameInputField NAME" reaches it.
            handler.NicknameInputField.onEndEdit.AddListener(_ => handler.NicknameEntered());

            // Each lobby mode button selects its toggle. Each toggle's change calls ChangeToggle.
            lobby.runToggle = ModeToggle("LobbyRun", lobby, lobby.SelectRunToggle);
            lobby.ropeToggle = ModeToggle("LobbyRope", lobby, lobby.SelectRopeToggle);
            lobby.carToggle = ModeToggle("LobbyCar", lobby, lobby.SelectCarToggle);
            // The bot toggle is kept in a local only; the lobby reaches it through the listener
            // alone.
            var bots = Add<Toggle>("BotToggle", lobby);
            bots.onValueChanged.AddListener(lobby.BotToggle);
            lobby.dropdownAILevel = Add<TMP_Dropdown>("AILevel", lobby);
            // The AI level dropdown passes its selected index to SetAILevel.
            lobby.dropdownAILevel.onValueChanged.AddListener(lobby.SetAILevel);

            lobby.runList = Child("RunCounts", lobby);
            lobby.ropeList = Child("RopeCounts", lobby);
            lobby.carList = Child("CarCounts", lobby);
            var counts = new RectTransform[4];
            // The loop fills the three count lists with buttons named mode plus count: Run1 to
            // Run4, Rope1 to Rope4 and Car1 to Car4.
            for (int count = 1; count <= 4; count++)
            {
                // A for-loop variable is shared by every pass, so lambdas capturing count would
                // all see its value after the loop ends. Copying it to players fixes each button's
                // number, for example Rope3 calls PlayerButtonForRope(3).
                int players = count;
                Button run = Button("Run" + count, lobby.runList.transform);
                run.onClick.AddListener(() => lobby.PlayerButtonForRun(players));
                // Only the Run list's RectTransforms are stored. button1 to button4 below are Run1
                // to Run4.
                counts[count - 1] = run.GetComponent<RectTransform>();
                Button("Rope" + count, lobby.ropeList.transform).onClick.AddListener(() => lobby.PlayerButtonForRope(players));
                Button("Car" + count, lobby.carList.transform).onClick.AddListener(() => lobby.PlayerButtonForCar(players));
            }
            lobby.button1 = counts[0];
            lobby.button2 = counts[1];
            lobby.button3 = counts[2];
            lobby.button4 = counts[3];
            lobby.mapParent = Child("Maps", lobby);
            // Three map buttons under Maps, each with a legacy Text named "Online".
            lobby.map1 = MapButton("Map1", lobby.mapParent);
            lobby.map2 = MapButton("Map2", lobby.mapParent);
            lobby.map3 = MapButton("Map3", lobby.mapParent);
        }

        // ---- repeated pieces ----

        static SlotChest Slot(string name, Component parent)
        {
            var slotObject = Child(name, parent);
            slotObject.AddComponent<Button>();
            var slot = slotObject.AddComponent<SlotChest>();
            // The rect and text arrays start empty, not null.
            slot.RectTransforms = new RectTransform[0];
            slot.Texts = new TextMeshProUGUI[0];
            slot.OpenNowText = Label("OpenNow", slot);
            slot.DiamondPriceText = Label("DiamondPrice", slot);
            slot.LockedTimeText = Label("LockedTime", slot);
            slot.LockedText = Label("Locked", slot);
            slot.WaitingForOpeningText = Label("WaitingForOpening", slot);
            slot.OpenText = Label("Open", slot);
            // Only the Open label starts with text ("Open"), so screen shows it by that text; the
            // slot's other labels start empty.
            slot.OpenText.text = "Open";
            slot.ChestSlotText = Label("SlotText", slot);
            slot.ChestBackgroundImage = Add<Image>("ChestBackground", slot);
            slot.ChestImage = Add<Image>("Chest", slot);
            slot.DiamondImage = Add<Image>("Diamond", slot);
            // Each slot carries its own Button, SlotChest and UIShiny on one object.
            slot.shinyScript = slotObject.AddComponent<UIShiny>();
            return slot;
        }

        /// <summary>A counter (currency or token) with its value text, starting at "0".</summary>
        static T Currency<T>(string name, Component parent) where T : CurrencyUIObject
        {
            var currency = Add<T>(name, parent);
            // The value label is named after the counter plus "Value". For the characters panel's
            // "ShoeTokens" that gives "ShoeTokensValue".
            currency.ValueText = Label(name + "Value", currency);
            // Starting at "0" keeps the counter's text non-empty, so screen lists it before any
            // value arrives.
            currency.ValueText.text = "0";
            return currency;
        }

        static GameObject MissionPrefab(ChestIconData chestIcons, RewardIconData rewardIcons)
        {
            // The mission prefab carries an Image, a Button and a UIShiny beside its MissionUI.
            // Its labels and icons are children.
            var prefab = Prefab("Mission");
            prefab.AddComponent<Image>();
            prefab.AddComponent<Button>();
            prefab.AddComponent<UIShiny>();
            var mission = prefab.AddComponent<MissionUI>();
            mission.MissionHeaderText = Label("Header", mission);
            mission.MissionCountText = Label("Count", mission);
            mission.MissionText = Label("Text", mission);
            mission.IconImage = Add<Image>("Icon", mission);
            mission.CaseText = Label("Case", mission);
            mission.PriceText = Label("Price", mission);
            mission.GoldIconImage = Add<Image>("GoldIcon", mission);
            mission.ChestIconImage = Add<Image>("ChestIcon", mission);
            mission.GreenTick = Add<Image>("Tick", mission);
            mission.ChestIconData = chestIcons;
            mission.RewardIconData = rewardIcons;
            // Each mission prefab gets its own new MissionsIconData, while the chest and reward
            // icon data come from the caller.
            mission.missionsIconData = ScriptableObject.CreateInstance<MissionsIconData>();
            mission.RewardParent = Rect("Reward", mission);
            return prefab;
        }

        static IconsPool IconsPool(string name, Component parent)
        {
            // Each call makes a new PowerUpIcon prefab, with a Button and a SpecialPowerUIIcon
            // with background and icon images.
            var pool = Add<IconsPool>(name, parent);
            pool.IconPrefab = Prefab("PowerUpIcon");
            pool.IconPrefab.AddComponent<Button>();
            var icon = pool.IconPrefab.AddComponent<SpecialPowerUIIcon>();
            icon.BackgroundImage = Add<Image>("Background", icon);
            icon.IconImage = Add<Image>("Icon", icon);
            return pool;
        }

        /// <summary>
        /// Works for both ModeSelectionButton and its Rope subtype, since T is only added as a
        /// component.
        /// </summary>
        static T ModeButton<T>(string name, Component parent) where T : ModeSelectionButton
        {
            var modeObject = Child(name, parent);
            modeObject.AddComponent<Button>();
            var mode = modeObject.AddComponent<T>();
            mode.ModeBackgroundImage = Add<Image>("Background", mode);
            mode.ModeLogo = Add<ModeLogoUIObject>("Logo", mode);
            // The logo's reward images start as an empty array.
            mode.ModeLogo.rewardImages = new UIObject[0];
            mode.ModeOnlineText = Add<ModeOnlineTextUIObject>("Online", mode);
            // The OnlineCount label goes under the Online object, but no field keeps it.
            Label("OnlineCount", mode.ModeOnlineText);
            mode.TargetRect = Rect("Target", mode);
            return mode;
        }

        /// <summary>The player's card and three opponent cards of a waiting panel.</summary>
        static CharacterCardUIObject[] Cards<TOpponent>(WaitingPanelManager panel, CharacterSkinDataMenu skins) where TOpponent : OpponentCard
        {
            // The loop builds four cards: index 0 is always a PlayerCardUIObject named PlayerCard,
            // and 1 to 3 are TOpponent cards named Opponent1 to Opponent3.
            var cards = new CharacterCardUIObject[4];
            for (int i = 0; i < 4; i++)
            {
                CharacterCardUIObject card = i == 0 ? Add<PlayerCardUIObject>("PlayerCard", panel) : Add<TOpponent>("Opponent" + i, panel);
                card.SkinData = skins;
                card.CharacterImage = Add<Image>("Character", card);
                card.BackgroundRect = Rect("Background", card);
                card.PlayerName = Label("Name", card);
                card.PlayerLevel = Label("Level", card);
                card.PowerupRects = new PowerupRect[3];
                // Every card, the player's included, gets three PowerupRects named Powerup1 to
                // Powerup3, each with a Button and an Image child.
                for (int k = 0; k < 3; k++)
                {
                    var powerup = Add<PowerupRect>("Powerup" + (k + 1), card);
                    powerup.gameObject.AddComponent<Button>();
                    Add<Image>("Image", powerup);
                    card.PowerupRects[k] = powerup;
                }
                // Only opponent cards get the searching animation, with its own Canvas and two
                // question mark rects.
                if (card is OpponentCard opponent)
                {
                    var searching = Add<SearchingOpponentAnimation>("Searching", opponent);
                    searching.gameObject.AddComponent<Canvas>();
                    searching._currentQuestionMark = Rect("QuestionMark", searching);
                    searching._mirrorQuestionMark = Rect("MirrorQuestionMark", searching);
                    opponent._searchingOpponentAnim = searching;
                }
                cards[i] = card;
            }
            return cards;
        }

        /// <summary>The market card the factory makes every card from: its picture, price, badge, back face and what it gives.</summary>
        static GameObject BundlePrefab()
        {
            var prefab = Prefab("Bundle");
            var bundle = prefab.AddComponent<CurrencyMarketBundleProduct>();
            // What the card gives: the amount of its first reward, or a chest's name.
            bundle.RewardInfoView = Add<RewardInfoView>("RewardInfo", bundle);
            // The reward info text is a child of the RewardInfo view, not of the bundle itself.
            bundle.RewardInfoView.RewardInfoTextContainer = Label("RewardInfoText", bundle.RewardInfoView);
            bundle.BundleImage = Add<Image>("Image", bundle);
            bundle.Price = Add<PriceView>("Price", bundle);
            bundle.Price.CurrencyIcon = Add<Image>("Currency", bundle.Price);
            // The price view gets its own new CurrencyIconData for its currency icon.
            bundle.Price.IconData = ScriptableObject.CreateInstance<CurrencyIconData>();
            bundle.Price.PriceTextContainer = Label("PriceText", bundle.Price);
            bundle.Badge = Add<BadgeView>("Badge", bundle);
            bundle.Badge.PercentageTextContainer = Label("Percentage", bundle.Badge);
            // The bundle's Info button sits beside its Tooltip, Value and Cost labels.
            bundle.InfoButton = Button("Info", bundle);
            bundle.BackgroundImage = Add<Image>("Background", bundle);
            bundle.ItemImage = Add<Image>("Item", bundle);
            bundle.TooltipText = Label("Tooltip", bundle);
            bundle.ValueText = Label("Value", bundle);
            bundle.CostText = Label("Cost", bundle);
            bundle.CurrencyImage = Add<Image>("CurrencyImage", bundle);
            return prefab;
        }

        static T ViewButton<T>(string name, Component parent) where T : ButtonUIObject
        {
            // The view button's Button and its T component share one object, and the T is
            // returned.
            var buttonObject = Child(name, parent);
            buttonObject.AddComponent<Button>();
            return buttonObject.AddComponent<T>();
        }

        static T EarningPrefab<T>(RewardIconData icons, CharacterSkinDataMenu skins) where T : EarningItem
        {
            var prefab = Prefab(typeof(T).Name);
            var item = prefab.AddComponent<T>();
            // The item's rectTransform field is filled from the prefab's own RectTransform.
            item.rectTransform = prefab.GetComponent<RectTransform>();
            item.BackgroundImage = Add<Image>("Background", item);
            item.ItemImage = Add<Image>("Item", item);
            item.TooltipText = Label("Tooltip", item);
            item.IconData = icons;
            item.InfoButton = Button("Info", item);
            // For any T only the matching branch applies: currency items get a Value label, and
            // character items get the skin data, a character image and a Count label.
            if (item is CurrencyEarningItem currency)
            {
                currency.ValueText = Label("Value", currency);
            }
            if (item is CharacterEarningItem character)
            {
                character.SkinData = skins;
                character.CharacterImage = Add<Image>("Character", character);
                character.CountText = Label("Count", character);
            }
            // The item component is returned, and the callers store it as the prefab.
            return item;
        }

        /// <summary>A mode button of the test lobby that selects its mode's toggle; a toggle's change shows that mode's counts.</summary>
        static Toggle ModeToggle(string name, MainMenu lobby, UnityEngine.Events.UnityAction select)
        {
            Button mode = Button(name, lobby);
            mode.onClick.AddListener(select);
            // The toggle is a child of its mode button and named after it, for example
            // LobbyRunToggle under LobbyRun.
            var toggle = Add<Toggle>(name + "Toggle", mode);
            toggle.onValueChanged.AddListener(_ => lobby.ChangeToggle());
            return toggle;
        }

        static MapButton MapButton(string name, GameObject parent)
        {
            var mapObject = Child(name, parent);
            mapObject.AddComponent<Button>();
            var map = mapObject.AddComponent<MapButton>();
            // The map's online label is a legacy UnityEngine.UI.Text, not TextMeshPro.
            map.onlineText = Add<Text>("Online", map);
            return map;
        }
    }
}
