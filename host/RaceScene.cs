using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using Spine.Unity;
using Spine.Unity.Modules;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static FunRaceCommons.ButtonCommons;
using static Host.SceneParts;

namespace Host
{
    /// <summary>
    /// The objects a race scene (build index 2 run, 3 rope, 4 vehicle) holds, made as the scene would make them: the
    /// camera, the level builder and map of the mode, the race controller with the mode's character builder and its
    /// racer prefab, the power-up, effect and box managers with the power-up prefabs, the race UI (countdown, in-game
    /// panel with the spectate button, end panels with their reward and ranking rows, the leave and continue buttons),
    /// the notices, the ruler, the input manager with its three control buttons and the in-game tutorial. Every object
    /// is built inactive and activated at the end, the race controller last, since its Start builds the race.
    /// </summary>
    public static class RaceScene
    {
        public static void Build(GameType mode)
        {
            Roots.Clear();
            var cameraObject = World("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<CameraManager>();
            var cameraMovement = cameraObject.AddComponent<CameraMovementManager>();
            // Followed until the local racer is made; it stays where it is.
            cameraMovement.follower = World("CameraTarget").AddComponent<Rigidbody2D>();
            cameraMovement.follower.simulated = false;
            new GameObject("EventSystem").AddComponent<EventSystem>();

            // The mode's part: its level builder, racer, power-ups, screen effects and control layout.
            var data = ScriptableObject.CreateInstance<BuilderData>();
            data.StartPointPrefab = WorldPrefab("StartPoint");
            data.EndPointPrefab = WorldPrefab("FinishPoint");
            var levelObject = World("Level");
            var powerUpObject = World("PowerUps");
            var inputObject = Root("InputManager");
            switch (mode)
            {
                case GameType.Run: Run(data, levelObject, powerUpObject, inputObject); break;
                case GameType.Rope: Rope(data, levelObject, powerUpObject, inputObject); break;
                case GameType.Car: Car(data, levelObject, powerUpObject, inputObject); break;
            }
            var builder = levelObject.GetComponent<Builder>();
            builder.Data = data;
            var map = levelObject.AddComponent<Map>();
            map.RenderChecker = levelObject.AddComponent<CameraRenderChecker>();
            map._environmentElementPool = levelObject.AddComponent<EnvironmentElementPool>();
            powerUpObject.AddComponent<PowerUpBoxManager>();
            powerUpObject.AddComponent<PowerUpEventManager>();

            // The race UI: the leave and continue buttons over the countdown, in-game and end panels.
            var uiObject = Root("GameUI");
            uiObject.AddComponent<Canvas>();
            GameUIManager ui = mode == GameType.Run ? uiObject.AddComponent<GameUIManager>()
                : mode == GameType.Rope ? uiObject.AddComponent<RopeUIManager>() : uiObject.AddComponent<VehicleUIManager>();
            ui.CloseButton = Button("Leave", ui);
            ui.ContinueButton = Button("Continue", ui);
            // Kept at scale 0, as Leave, until the results bring both in.
            ui.ContinueButton.transform.localScale = Vector3.zero;
            Label("Label", ui.CloseButton).text = "Leave";
            Label("Label", ui.ContinueButton).text = "Continue";

            var countdown = Panel<CountDownPanelManager>(Child("CountDownPanel", ui), false);
            countdown.counterSprite = Add<Image>("Counter", countdown);
            countdown.counterThree = new Sprite { name = "3" };
            countdown.counterTwo = new Sprite { name = "2" };
            countdown.counterOne = new Sprite { name = "1" };
            ui.CountDownPanel = countdown;

            var inGame = Panel<InGamePanelManager>(Child("InGamePanel", ui), true);
            inGame.WaitingForOthersText = Label("WaitingForOthers", inGame).gameObject;
            inGame.WaitingForOthersText.GetComponent<TextMeshProUGUI>().text = "Waiting for others";
            inGame.WaitingForOthersText.SetActive(false);
            var jump = ControlButton<UIUpButton>("JumpButton", inGame, ButtonType.Control3Button);
            var slide = ControlButton<UIDownButton>("SlideButton", inGame, ButtonType.Control2Button);
            var special = ControlButton<UIPowerUpButton>("PowerUpButton", inGame, ButtonType.Control1Button);
            inGame.IngameButtons = new List<GameObject> { jump.gameObject, slide.gameObject, special.gameObject };
            ui.InGamePanel = inGame;
            // Spectate: at scale 0 until the player finishes; then each tap follows the next racer, until the game ends.
            Button spectate = Button("Spectate", inGame);
            spectate.transform.localScale = Vector3.zero;
            Label("Label", spectate).text = "Spectate";
            inGame.UIObjects = new UIObject[] { spectate.gameObject.AddComponent<SpectateButton>() };

            // The power-up button shows the power-up held.
            var powerUpUI = inputObject.GetComponent<PowerupUIController>();
            powerUpUI.RandomPowerupButton = special.gameObject.AddComponent<Button>();
            powerUpUI.RandomPowerupImage = special.gameObject.AddComponent<Image>();
            special.gameObject.AddComponent<Animation>();
            powerUpUI.PowerupNewEffect = Child("NewPowerUp", special);

            var end = Panel<EndGamePanelManager>(Child("EndGamePanel", ui), false);
            end.RewardsPanel = RewardsPanel(end, ui);
            ui.EndGamePanel = end;

            // The notices of hits, finishes and leavers.
            var feedObject = Root("GameFlowInfo");
            var feed = feedObject.AddComponent<GameFlowInfo>();
            feed.IconData = ScriptableObject.CreateInstance<PowerupIconData>();
            feed.panel = Child("Notices", feed);
            feed.justText = Notice<JustTextUI>();
            feed.oneText = Notice<OneTextUI>();
            feed.twoText = Notice<TwoTextUI>();

            // The ruler: a head marker for each racer between the start and finish marks.
            var rulerObject = Root("Ruler");
            var rulerUI = rulerObject.AddComponent<RulerUI>();
            rulerUI.RulerBGImage = Add<Image>("RulerBackground", rulerUI).transform;
            rulerUI.UIStartPosition = Rect("RulerStart", rulerUI);
            rulerUI.UIEndPosition = Rect("RulerEnd", rulerUI);
            var ruler = rulerObject.AddComponent<RulerManager>();
            ruler.RulerObjectContainer = rulerObject;
            ruler.HeadIcons = ScriptableObject.CreateInstance<CharacterSkinDataMenu>();
            ruler.RulerObjectPrefab = Prefab("RulerMarker");
            ruler.RulerObjectPrefab.AddComponent<Image>();
            Label("Order", ruler.RulerObjectPrefab.transform);

            // The control buttons' layout from the saved settings, and the keys.
            var applier = inputObject.GetComponent<ControlSettingsApplier>();
            applier.UpButton = jump;
            applier.DownButton = slide;
            applier.PowerupButton = special;
            inputObject.AddComponent<FunRaceInputManager>().SettingsApplier = applier;

            // The in-game tutorial of a mode's first race: it pulses the control buttons.
            var tutorial = Panel<RunInGameTutorialManager>(Root("TutorialPanel"), false);
            var rectangle = Add<TutorialRect>("TutorialRect", tutorial);
            rectangle.Pointer = Add<TutorialRectPointer>("Pointer", rectangle);
            tutorial.TutorialRectangle = rectangle;
            tutorial.UIObjects = new UIObject[] { rectangle };
            tutorial.UpButton = jump.gameObject;
            tutorial.DownButton = slide.gameObject;
            tutorial.SpecialButton = special.gameObject;
            tutorial.PlayAgainShine = ui.ContinueButton.gameObject.AddComponent<UIShiny>();

            var controllerObject = World("FunRaceGameController");
            var race = controllerObject.AddComponent<FunRaceGameController>();
            race.LevelBuilder = builder;
            race.ParallaxController = controllerObject.AddComponent<ParallaxController>();
            race.ParallaxController.Backgrounds = new List<Background>();
            race.InGameTutorialManager = tutorial;
            race.CharacterBuilder = levelObject.GetComponent<FunRaceCharacterBuilder>();

            foreach (GameObject root in Roots)
            {
                if (root != controllerObject)
                {
                    root.SetActive(true);
                }
            }
            controllerObject.SetActive(true);
        }

        /// <summary>The end panel's rewards: the reward cards, the ranking rows with the title, the background.</summary>
        static EndGameRewardsPanel RewardsPanel(EndGamePanelManager end, GameUIManager ui)
        {
            var rewards = Panel<EndGameRewardsPanel>(Child("RewardsPanel", end), false);
            rewards.gameUIManager = ui;
            rewards.CanvasScaler = rewards.GetComponent<CanvasScaler>();
            rewards.ContentTransform = Child("Rewards", rewards).transform;
            rewards.horizontalLayoutGroup = rewards.ContentTransform.gameObject.AddComponent<HorizontalLayoutGroup>();
            rewards.NoRewardsText = Label("NoRewards", rewards);
            var chestIcons = ScriptableObject.CreateInstance<ChestIconData>();
            var rewardIcons = ScriptableObject.CreateInstance<RewardIconData>();
            var factory = rewards.gameObject.AddComponent<EndGameRewardUIFactory>();
            factory.IconData = rewardIcons;
            factory.ChestIconData = chestIcons;
            factory.EndGameRewardUIPrefab = RewardCard();
            rewards.endGameRewardUIFactory = factory;

            var ranking = Add<EndGameRankingPanel>("Ranking", rewards);
            ranking.ContentTransform = Child("Rows", ranking).transform;
            ranking.InGameMusicSource = ranking.gameObject.AddComponent<AudioSource>();
            var title = Add<EndGameRankTitle>("RankTitle", ranking);
            title.titleImage = Add<Image>("Title", title);
            title.titleBg = Add<Image>("TitleBackground", title);
            title.crown = Add<Image>("Crown", title);
            title.rankTitles = new[] { new Sprite { name = "1st" }, new Sprite { name = "2nd" }, new Sprite { name = "3rd" }, new Sprite { name = "4th" } };
            ranking.EndGameRankingTitle = title;
            var rows = ranking.gameObject.AddComponent<EndGameRankingUIFactory>();
            rows.RankingUIPrefab = RankingRow();
            ranking.rankingUIFactory = rows;
            rewards.endGameRankingPanel = ranking;
            rewards.endGamePanelBackground = Add<EndGamePanelBackgroundObject>("Background", rewards);
            rewards.UIObjects = new UIObject[] { ranking, rewards.endGamePanelBackground };
            return rewards;
        }

        /// <summary>
        /// The run part: the terrain builder with a ground piece, the box, the accelerator and the paddle (its skeleton
        /// plays its jump), the runner, the run power-ups and their effects, the pictures of those a racer is given, the
        /// run layout of the buttons.
        /// </summary>
        static void Run(BuilderData data, GameObject levelObject, GameObject powerUpObject, GameObject inputObject)
        {
            levelObject.AddComponent<TerrainBuilder>();
            data.MossyTerrainPrefab = TerrainPrefab("MossyTerrain");
            data.RunnerPowerBox = PowerBox("PowerBox");
            data.RunnerAccelerator = Booster("Accelerator", "Accelerator");
            data.RunnerPaddle = Booster("Paddle", "Paddle");
            data.RunnerPaddle.AddComponent<SkeletonAnimation>();
            data.RunnerPaddle.AddComponent<Paddle>().animationName = "jump";
            levelObject.AddComponent<RunCharacterBuilder>().PlayerPrefab = Runner();
            RunPowerUps(powerUpObject.AddComponent<PowerUpManager>());
            var effects = powerUpObject.AddComponent<RunEnvironmentEffectManager>();
            effects.Data = ScriptableObject.CreateInstance<EnvironmentEffectData>();
            effects.Data.RunSnowCloudsEnvironmentEffect = Effect<WeatherEnvironmentEffect>("SnowClouds");
            effects.Data.ThunderCloudsEnvironmentEffect = Effect<WeatherEnvironmentEffect>("ThunderClouds");
            effects.Data.MagnetEnvironmentEffect = Effect<MagnetEnvironmentEffect>("MagnetEffect");
            var powerUpUI = inputObject.AddComponent<SpecialPowerUpUIController>();
            powerUpUI.SpeederButtonSprite = new Sprite { name = "Speeder" };
            powerUpUI.FreezeButtonSprite = new Sprite { name = "Freeze" };
            powerUpUI.LightningButtonSprite = new Sprite { name = "Lightning" };
            powerUpUI.ShieldButtonSprite = new Sprite { name = "Shield" };
            powerUpUI.MineButtonSprite = new Sprite { name = "Mine" };
            powerUpUI.SawButtonSprite = new Sprite { name = "Saw" };
            powerUpUI.MissileButtonSprite = new Sprite { name = "Missile" };
            powerUpUI.MagnetButtonSprite = new Sprite { name = "Magnet" };
            powerUpUI.RocketButtonSprite = new Sprite { name = "Rocket" };
            inputObject.AddComponent<RunSettingsApplier>();
        }

        /// <summary>
        /// The rope part: the rope builder with a ground piece, a ceiling the rope hooks on, the box and the accelerator,
        /// the rope racer, the rope power-ups with the items they drop or send (the mine, the fog's zone, the missile)
        /// and their effects, the collision controller that cuts a rope passing a mine, the pictures of the power-ups
        /// a racer is given, the rope layout of the buttons.
        /// </summary>
        static void Rope(BuilderData data, GameObject levelObject, GameObject powerUpObject, GameObject inputObject)
        {
            levelObject.AddComponent<RopeTerrainBuilder>();
            data.PipeGroundMaterialTerrainPrefab = TerrainPrefab("PipeGround");
            data.PipeGroundMaterialTerrainPrefab.AddComponent<Tile>().TileLevel = ETileLevel.low;
            data.PipeTerrainPrefab = TerrainPrefab("PipeCeiling");
            data.PipeTerrainPrefab.AddComponent<Tile>().TileLevel = ETileLevel.upper;
            // On the layer the racers' ground checks and the bots' soundings look at, as the rope builder leaves them.
            data.PipeGroundMaterialTerrainPrefab.layer = data.PipeTerrainPrefab.layer = LayerMask.NameToLayer("Terrain");
            data.RunnerPowerBox = PowerBox("PowerBox");
            // The accelerator, as high as the pipe, so that a racer passes it at any height.
            data.RopeAccelerator = OnPowerUpLayer(Booster("RopeAccelerator", "Accelerator"));
            data.RopeAccelerator.GetComponent<BoxCollider2D>().size = new Vector2(2, 8);
            levelObject.AddComponent<RopeCharacterBuilder>().PlayerPrefab = RopeRacer();
            var powerUps = powerUpObject.AddComponent<RopePowerUpManager>();
            powerUps.SpeederPrefab = PowerUpPrefab<RopeSpeederPower>("RopeSpeederPower");
            powerUps.MinePrefab = PowerUpPrefab<RopeMinePowerUp>("RopeMinePower");
            powerUps.MinePrefab.GetComponent<RopeMinePowerUp>().MinePrefab = OnPowerUpLayer(MineItem<RopeMineView>("RopeMine"));
            powerUps.FreezePrefab = PowerUpPrefab<RopeFreezingPowerUp>("RopeFreezePower");
            powerUps.ShieldPrefab = PowerUpPrefab<RopeShieldPowerUp>("RopeShieldPower");
            powerUps.TeleportPrefab = PowerUpPrefab<RopeTeleportPowerUp>("RopeTeleportPower");
            powerUps.IncreaseSizePrefab = PowerUpPrefab<RopeMagnificationPowerUp>("RopeIncreaseSizePower");
            powerUps.PropellerPrefab = PowerUpPrefab<PropellerPowerUp>("PropellerPower");
            powerUps.RocketPrefab = PowerUpPrefab<RopeRocketPowerUp>("RopeRocketPower");
            powerUps.FogPrefab = PowerUpPrefab<RopeFogPowerUp>("RopeFogPower");
            // The fog's picture on the zone that closes in on the local racer.
            var fogZone = WorldPrefab("FogZone");
            fogZone.AddComponent<RopeFogZone>();
            fogZone.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Fog" };
            var fog = Item<RopeFog>("RopeFog");
            fog.GetComponent<RopeFog>().FogPrefab = fogZone;
            powerUps.FogPrefab.GetComponent<RopeFogPowerUp>().FogPrefab = fog;
            powerUps.MissilePrefab = MissilePower();
            OnPowerUpLayer(powerUps.MissilePrefab.GetComponent<BazookaPowerUp>().BazookaPrefab);
            powerUpObject.AddComponent<PowerupCollisionController>();
            var effects = powerUpObject.AddComponent<RopeEnvironmentEffectManager>();
            effects.Data = ScriptableObject.CreateInstance<EnvironmentEffectData>();
            effects.Data.RunSnowCloudsEnvironmentEffect = Effect<WeatherEnvironmentEffect>("SnowClouds");
            effects.Data.PropellerEnvironmentEffect = Effect<PropellerEnvironmentEffect>("PropellerEffect");
            var powerUpUI = inputObject.AddComponent<RopeSpecialPowerUpUIController>();
            powerUpUI.SpeederButtonSprite = new Sprite { name = "Speeder" };
            powerUpUI.ShieldButtonSprite = new Sprite { name = "Shield" };
            powerUpUI.MineButtonSprite = new Sprite { name = "Mine" };
            powerUpUI.FreezeButtonSprite = new Sprite { name = "Freeze" };
            powerUpUI.MissileButtonSprite = new Sprite { name = "Missile" };
            powerUpUI.IncreaseButtonSprite = new Sprite { name = "IncreaseSize" };
            powerUpUI.PropellerButtonSprite = new Sprite { name = "Propeller" };
            powerUpUI.RocketButtonSprite = new Sprite { name = "Rocket" };
            powerUpUI.FogButtonSprite = new Sprite { name = "Fog" };
            inputObject.AddComponent<RopeSettingsAppylier>();
        }

        /// <summary>A rope piece on the Powerup layer, which the rope's cast passes through.</summary>
        static GameObject OnPowerUpLayer(GameObject prefab)
        {
            prefab.layer = LayerMask.NameToLayer("Powerup");
            return prefab;
        }

        /// <summary>
        /// The vehicle part: the vehicle builder with a ground piece, the vehicle box, the accelerator and the ramp,
        /// the car with its rider and its racer on the podium, the vehicle power-ups with the items the mine, missile
        /// and unbalancer drop or send, their effect, the pictures of those a racer is given, the car layout of the
        /// buttons.
        /// </summary>
        static void Car(BuilderData data, GameObject levelObject, GameObject powerUpObject, GameObject inputObject)
        {
            levelObject.AddComponent<VehicleTerrainBuilder>();
            data.MossyTerrainPrefab = TerrainPrefab("MossyTerrain");
            data.VehiclePowerupBox = PowerBox("VehiclePowerBox");
            data.VehicleAccelerator = Booster("VehicleAccelerator", "Accelerator");
            // The ramp launches a car along the line from its start to its end point: up and ahead.
            data.VehicleRamp = Booster("VehicleRamp", "Ramp");
            var ramp = data.VehicleRamp.AddComponent<VehicleRampView>();
            ramp.StartPoint = WorldChild("RampStart", data.VehicleRamp).transform;
            ramp.EndPoint = WorldChild("RampEnd", data.VehicleRamp).transform;
            ramp.EndPoint.localPosition = new Vector3(1, 1, 0);
            var cars = levelObject.AddComponent<CarCharacterBuilder>();
            cars.PlayerPrefab = Vehicle();
            cars.PlatformPlayerPrefab = PlatformPlayer();
            var powerUps = powerUpObject.AddComponent<VehiclePowerUpManager>();
            powerUps.SpeederPrefab = PowerUpPrefab<VehicleSpeederPowerUp>("VehicleSpeederPower");
            powerUps.MinePrefab = PowerUpPrefab<VehicleMinePowerUp>("VehicleMinePower");
            powerUps.MinePrefab.GetComponent<VehicleMinePowerUp>().MinePrefab = MineItem<VehicleMine>("VehicleMine");
            powerUps.FreezePrefab = PowerUpPrefab<VehicleFreezePowerUp>("VehicleFreezePower");
            powerUps.ShieldPrefab = PowerUpPrefab<VehicleShieldPowerUp>("VehicleShieldPower");
            powerUps.TeleportPrefab = PowerUpPrefab<VehicleTeleportPowerUp>("VehicleTeleportPower");
            powerUps.MissilePrefab = PowerUpPrefab<VehicleMissilePowerUp>("VehicleMissilePower");
            var missile = Trigger(Item<VehicleMissile>("VehicleMissile"), "Missile");
            missile.GetComponent<VehicleMissile>().ExplosionParticle = missile.AddComponent<ParticleSystem>();
            powerUps.MissilePrefab.GetComponent<VehicleMissilePowerUp>().MissilePrefab = missile;
            powerUps.UnBalancerPrefab = PowerUpPrefab<VehicleUnBalancerPowerUp>("VehicleUnBalancerPower");
            // The spring trap: its sprite, swapped for the hidden spring skeleton once a wheel sets it off.
            var unBalancer = Trigger(Item<VehicleUnBalancer>("VehicleUnBalancer"), "UnBalancer");
            unBalancer.AddComponent<SpriteRenderer>();
            var spring = WorldChild("Spring", unBalancer);
            spring.SetActive(false);
            spring.AddComponent<SkeletonAnimation>();
            unBalancer.GetComponent<VehicleUnBalancer>().animGameobject = spring;
            powerUps.UnBalancerPrefab.GetComponent<VehicleUnBalancerPowerUp>().UnBalancerPrefab = unBalancer;
            powerUps.MinimilisationPrefab = PowerUpPrefab<VehicleMinimilisationPowerUp>("VehicleMinimilisationPower");
            powerUps.NitroPowerUpPrefab = PowerUpPrefab<NitroPowerUp>("NitroPower");
            var effects = powerUpObject.AddComponent<CarEnvironmentEffectManager>();
            effects.Data = ScriptableObject.CreateInstance<EnvironmentEffectData>();
            effects.Data.CarSnowCloudsEnvironmentEffect = Effect<WeatherEnvironmentEffect>("CarSnowClouds");
            var powerUpUI = inputObject.AddComponent<VehicleSpecialPowerUpUIController>();
            powerUpUI.SpeederButtonSprite = new Sprite { name = "Speeder" };
            powerUpUI.ShieldButtonSprite = new Sprite { name = "Shield" };
            powerUpUI.MineButtonSprite = new Sprite { name = "Mine" };
            powerUpUI.FreezeButtonSprite = new Sprite { name = "Freeze" };
            powerUpUI.MissileButtonSprite = new Sprite { name = "Missile" };
            powerUpUI.UnBalancerButtonSprite = new Sprite { name = "Unbalancer" };
            powerUpUI.MinimilisationButtonSprite = new Sprite { name = "Minimalisation" };
            powerUpUI.NitroButtonSprite = new Sprite { name = "Nitro" };
            inputObject.AddComponent<CarSettingsApplier>();
        }

        /// <summary>
        /// The run power-ups, each on its own prefab; the mine (a sounding trigger), saw (a body that strikes sparks off
        /// what it rolls on, with a wider trigger, its blade, that strikes the racers) and missile with the item each
        /// keeps ready.
        /// </summary>
        static void RunPowerUps(PowerUpManager powerUps)
        {
            powerUps.SpeederPrefab = PowerUpPrefab<SpeederPower>("SpeederPower");
            powerUps.MinePrefab = PowerUpPrefab<MinePower>("MinePower");
            powerUps.MinePrefab.GetComponent<MinePower>().MinePrefab = MineItem<Mine>("Mine");
            powerUps.FreezePrefab = PowerUpPrefab<FreezePower>("FreezePower");
            powerUps.ShieldPrefab = PowerUpPrefab<ShieldPower>("ShieldPower");
            powerUps.TeleportPrefab = PowerUpPrefab<TeleportPower>("TeleportPower");
            powerUps.LightningPrefab = PowerUpPrefab<LightningPower>("LightningPower");
            powerUps.MagnetPrefab = PowerUpPrefab<MagnetPower>("MagnetPower");
            powerUps.RocketPrefab = PowerUpPrefab<RocketPower>("RocketPower");
            powerUps.SawPrefab = PowerUpPrefab<SawPower>("SawPower");
            var saw = Item<Saw>("Saw");
            saw.tag = "Saw";
            saw.AddComponent<Rigidbody2D>();
            saw.AddComponent<CircleCollider2D>().radius = 0.5f;
            var blade = saw.AddComponent<CircleCollider2D>();
            blade.radius = 0.6f;
            blade.isTrigger = true;
            saw.GetComponent<Saw>()._metalHit = WorldChild("MetalHit", saw).AddComponent<ParticleSystem>();
            powerUps.SawPrefab.GetComponent<SawPower>().SawPrefab = saw;
            powerUps.MissilePrefab = MissilePower();
        }

        /// <summary>
        /// The missile power-up of the run and the rope, with its rocket: a trigger turned so that its up, which it flies
        /// along, points ahead, and its explosion.
        /// </summary>
        static GameObject MissilePower()
        {
            var power = PowerUpPrefab<BazookaPowerUp>("MissilePower");
            var missile = Trigger(Item<Bazooka>("Missile"), "Missile");
            missile.transform.rotation = Quaternion.Euler(0, 0, -90);
            missile.GetComponent<Bazooka>().particleSystem = missile.AddComponent<ParticleSystem>();
            power.GetComponent<BazookaPowerUp>().BazookaPrefab = missile;
            return power;
        }

        /// <summary>
        /// The runner: body, capsule, abilities and the effect of each run power-up (the teleport's does nothing) on the
        /// root; its slide, rocket, lightning orb and shock effects, the skeleton, the nickname, the shadow and, last, the
        /// arrow over the local racer as children.
        /// </summary>
        static GameObject Runner()
        {
            var prefab = RacerPrefab("Player");
            var runner = prefab.AddComponent<Player>();
            runner.PlayerFootStepsAudioSource = prefab.AddComponent<AudioSource>();
            runner.SlidingSoundSource = prefab.AddComponent<AudioSource>();
            runner.PowerUpComponents = new BasePowerUpComponent[]
            {
                prefab.AddComponent<RunSpeederPowerUpComponent>(), prefab.AddComponent<RunShieldPowerUpComponent>(),
                prefab.AddComponent<RunFreezePowerUpComponent>(), prefab.AddComponent<RunLightningPowerUpComponent>(),
                prefab.AddComponent<MagnetPowerUpComponent>(), prefab.AddComponent<RocketPowerUpComponent>()
            };
            runner.abilities = new List<PlayerAbility>
            {
                prefab.AddComponent<RunAbility>(), prefab.AddComponent<JumpAbility>(), prefab.AddComponent<SlideAbility>()
            };
            ((SlideAbility)runner.abilities[2]).slideTime = 1f;
            runner.CharacterSprite = RacerParts<SpineAnimController, SpineRebornProtectionVisualComponent>(runner,
                EffectChild<SlideVisualComponent, ParticleSystem>("Slide", prefab),
                EffectChild<RocketVisualComponent, ParticleSystem>("Rocket", prefab),
                EffectChild<LightningVisualComponent, ParticleSystem>("LightningOrb", prefab),
                EffectChild<ShockedSpriteVisualComponent, SpriteRenderer>("Shocked", prefab),
                OneShot<LightningStrikeVisualComponent>("LightningStrike", prefab));
            return prefab;
        }

        /// <summary>
        /// The rope racer: as the runner, with the rope's joint, line and swing (its anchor, rope sprite and rope
        /// effect), the components of every rope power-up that acts on it (the teleport's is empty), the hot shoes'
        /// flames of its rocket and the dust where the rope hooks.
        /// </summary>
        static GameObject RopeRacer()
        {
            var prefab = RacerPrefab("RopePlayer");
            prefab.AddComponent<DistanceJoint2D>();
            prefab.AddComponent<LineRenderer>();
            var racer = prefab.AddComponent<RopePlayer>();
            racer.PlayerFootStepAudioSource = prefab.AddComponent<AudioSource>();
            racer.PowerUpComponents = new BasePowerUpComponent[]
            {
                prefab.AddComponent<RopeSpeederPowerUpComponent>(), prefab.AddComponent<RopeShieldPowerUpComponent>(),
                prefab.AddComponent<RopeFreezePowerUpComponent>(), prefab.AddComponent<RopeIncreaseSizePowerUpComponent>(),
                prefab.AddComponent<PropellerPowerUpComponent>(), prefab.AddComponent<RopeRocketPowerUpComponent>()
            };
            var swing = prefab.AddComponent<SwingAbility>();
            swing.AnchorPrefab = WorldPrefab("Anchor");
            swing.AnchorPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
            swing.AnchorPrefab.AddComponent<Anchor>();
            swing.ropeNew = WorldChild("Rope", prefab).AddComponent<SpriteRenderer>();
            swing.RopeEffect = WorldPrefab("RopeEffect");
            swing.RopeEffect.AddComponent<ParticleSystem>();
            racer.RopePlayerAbilities = new List<RopeAbility> { prefab.AddComponent<RopeRunAbility>(), prefab.AddComponent<RopeJumpAbility>(), swing };
            RacerParts<RopeSpineAnimController, RopeSpineRebornProtection>(racer,
                EffectChild<HotShoeVisualComponent, ParticleSystem>("HotShoes", prefab),
                OneShot<CeilDustVisualComponent>("CeilDust", prefab));
            return prefab;
        }

        /// <summary>
        /// The car: its child 0 is the car body (body, collider, sprite, ghosts, engine sound, the effects of the car's
        /// power-ups but the teleport's empty one, drive and rotate abilities) with the rider, its nitro flames and
        /// other effects, the nickname, the shadow and, last, the arrow over the local racer as children; the two
        /// wheels below the body are its siblings, as a wheel reckons its distance from the body.
        /// </summary>
        static GameObject Vehicle()
        {
            var prefab = WorldPrefab("Car");
            var body = WorldChild("CarBody", prefab);
            body.layer = LayerMask.NameToLayer("Player");
            // The car's mass from the start: the speeder's push is reckoned from it before the car sets it again.
            body.AddComponent<Rigidbody2D>().mass = 35;
            body.transform.localPosition = new Vector3(0, 0.15f, 0);
            body.AddComponent<BoxCollider2D>().size = new Vector2(3.4f, 0.6f);
            var sprite = body.AddComponent<SpriteRenderer>();
            var car = body.AddComponent<VehiclePlayer>();
            car.lm = LayerMask.GetMask("Terrain");
            car.carSprites = new List<Sprite> { new Sprite { name = "Car1" }, new Sprite { name = "Car2" }, new Sprite { name = "Car3" }, new Sprite { name = "Car4" } };
            car.GhostSpriteController = body.AddComponent<GhostSprites>();
            car.GhostSpriteController.SourceRenderer = sprite;
            car.EngineAudioSource = body.AddComponent<AudioSource>();
            car.Body = body.transform;
            car.PowerUpComponents = new BasePowerUpComponent[]
            {
                body.AddComponent<CarSpeederPowerUpComponent>(), body.AddComponent<CarShieldPowerUpComponent>(),
                body.AddComponent<CarFreezePowerUpComponent>(), body.AddComponent<CarMinimilisationPowerUpComponent>(),
                body.AddComponent<NitroPowerUpComponent>()
            };
            car.VehiclePlayerAbilities = new List<VehicleAbility>
            {
                body.AddComponent<VehiclePlayerDriveAbilityArcade>(), body.AddComponent<VehiclePlayerRotateAbility>()
            };
            car.FrontWheelData = CarWheel("FrontWheel", prefab, 1.5f, true);
            car.frontWheelRigidbody = car.FrontWheelData.GetComponent<Rigidbody2D>();
            car.RearWheelData = CarWheel("RearWheel", prefab, -1.5f, false);
            car.rearWheelRigidbody = car.RearWheelData.GetComponent<Rigidbody2D>();

            var rider = WorldChild("Rider", body);
            rider.AddComponent<MeshRenderer>();
            rider.AddComponent<SkeletonAnimation>();
            car.animController = rider.AddComponent<VehicleSpineAnimController>();
            car.animController.SkinData = ScriptableObject.CreateInstance<CharacterSkinDataGame>();
            car.animController.CharacterSprite = rider.AddComponent<SpriteRenderer>();
            var reborn = body.AddComponent<SpriteRebornProtectionVisualComponent>();
            reborn.CharacterSprite = sprite;
            body.GetComponent<VisualComponentController>().VisualComponents = new PlayerVisualComponent[]
            {
                body.AddComponent<VehiclePlayerDeathComponent>(), reborn, body.AddComponent<GhostSpriteVisualComponent>(),
                EffectChild<NitroVisualComponent, ParticleSystem>("Nitro", body),
                OneShot<ChangeSizeVisualComponent>("ChangeSize", body)
            }.Concat(Effects(car)).Concat(car.FrontWheelData.GetComponents<PlayerVisualComponent>())
                .Concat(car.RearWheelData.GetComponents<PlayerVisualComponent>()).ToArray();
            Labels(car);
            return prefab;
        }

        /// <summary>A car racer on the podium: its skeleton and nickname.</summary>
        static GameObject PlatformPlayer()
        {
            var prefab = WorldPrefab("PlatformPlayer");
            var racer = prefab.AddComponent<PlatformPlayer>();
            var spine = WorldChild("Skeleton", prefab);
            spine.AddComponent<MeshRenderer>();
            spine.AddComponent<SkeletonAnimation>();
            racer.AnimController = spine.AddComponent<SpineAnimController>();
            racer.NickNameContainer = Child("Nickname", prefab.transform).AddComponent<TextMeshPro>();
            return prefab;
        }

        static Wheel CarWheel(string name, GameObject car, float x, bool front)
        {
            var wheelObject = WorldChild(name, car);
            wheelObject.layer = LayerMask.NameToLayer("Player");
            wheelObject.transform.localPosition = new Vector3(x, -0.6f, 0);
            // Scaled, so the ground ray (one collider radius long) reaches past the rim.
            wheelObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            wheelObject.AddComponent<Rigidbody2D>();
            wheelObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            var wheel = wheelObject.AddComponent<Wheel>();
            wheelObject.AddComponent<SpriteRenderer>();
            wheel.AllowedLayer = LayerMask.GetMask("Terrain");
            wheel.isFrontWheel = front;
            // The wheel's effects: it stops while its car is not alive; its dust and its hard landing play where it is.
            wheelObject.AddComponent<WheelSpinVisualComponent>();
            OneShot<WheelDustVisualComponent>("WheelDust", wheelObject).IsFront = front;
            OneShot<WheelFallEffectVisualComponent>("WheelFall", wheelObject).isFrontWheel = front;
            return wheel;
        }

        // ---- repeated pieces ----

        /// <summary>A racer's root on the Player layer: its body and capsule.</summary>
        static GameObject RacerPrefab(string name)
        {
            var prefab = WorldPrefab(name);
            prefab.layer = LayerMask.NameToLayer("Player");
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<CapsuleCollider2D>().size = new Vector2(0.6f, 1.2f);
            return prefab;
        }

        /// <summary>
        /// A runner's or rope racer's skeleton with the mode's animation controller, its death, reborn, ghost, dust and
        /// hard landing effects, those of every racer and the mode's own, the ground it checks, and the labels; the
        /// skeleton.
        /// </summary>
        static SkeletonAnimation RacerParts<TAnimation, TReborn>(BasePlayer racer, params PlayerVisualComponent[] modeEffects)
            where TAnimation : BaseSpineAnimController where TReborn : SpineRebornProtectionVisualComponent
        {
            racer.lm = LayerMask.GetMask("Terrain");
            var spine = WorldChild("Skeleton", racer.gameObject);
            spine.AddComponent<MeshRenderer>();
            var skeleton = spine.AddComponent<SkeletonAnimation>();
            racer.AnimController = spine.AddComponent<TAnimation>();
            racer.AnimController.skins = new[] { "Wooden", "Thunder" };
            var reborn = racer.gameObject.AddComponent<TReborn>();
            reborn.CharacterSkeletonAnimation = skeleton;
            spine.AddComponent<SkeletonGhost>();
            racer.GetComponent<VisualComponentController>().VisualComponents = new PlayerVisualComponent[]
            {
                racer.gameObject.AddComponent<PlayerDeathVisualComponent>(), reborn,
                racer.gameObject.AddComponent<SpineGhostVisualComponent>(),
                OneShot<DustVisualComponent>("Dust", racer.gameObject), OneShot<BigFallVisualComponent>("Fall", racer.gameObject)
            }.Concat(Effects(racer)).Concat(modeEffects).ToArray();
            Labels(racer);
            return skeleton;
        }

        /// <summary>
        /// The effects of every racer: the shield, the ice of a freeze (full size on a car), the tornado and the
        /// teleport, each on a hidden child of the racer's body that it shows and hides, and the explosion where the
        /// racer is hit.
        /// </summary>
        static PlayerVisualComponent[] Effects(BasePlayer racer)
        {
            var freeze = EffectChild<FreezeVisualComponent, SpriteRenderer>("Freeze", racer.gameObject);
            freeze.isCar = racer is VehiclePlayer;
            return new PlayerVisualComponent[]
            {
                EffectChild<ShieldComponent, ParticleSystem>("Shield", racer.gameObject), freeze,
                EffectChild<TornadoVisualComponent, ParticleSystem>("Tornado", racer.gameObject),
                EffectChild<TeleportVisualComponent, ParticleSystem>("Teleport", racer.gameObject),
                OneShot<ExplosionVisualComponent>("Explosion", racer.gameObject)
            };
        }

        /// <summary>An effect that shows and hides its own object: a hidden child of the racer, with particles or a sprite.</summary>
        static T EffectChild<T, TPicture>(string name, GameObject racer)
            where T : PlayerVisualComponent where TPicture : Component
        {
            var child = WorldChild(name, racer);
            child.SetActive(false);
            child.AddComponent<TPicture>();
            return child.AddComponent<T>();
        }

        /// <summary>An effect played once where its holder is: the holder's component, with the particles it copies.</summary>
        static T OneShot<T>(string name, GameObject holder) where T : OneShotPlayVisualComponent
        {
            var effect = holder.AddComponent<T>();
            effect.EffectPrefab = WorldPrefab(name);
            effect.EffectPrefab.AddComponent<ParticleSystem>();
            return effect;
        }

        /// <summary>The racer's nickname, its shadow and, as its last child, the arrow over the local racer.</summary>
        static void Labels(BasePlayer racer)
        {
            racer.NicknameContainer = WorldChild("Nickname", racer.gameObject).AddComponent<TextMeshPro>();
            racer.shadow = WorldChild("Shadow", racer.gameObject).transform;
            WorldChild("Arrow", racer.gameObject);
        }

        /// <summary>A control button: the inspector's pointer down and up to its FunRaceButton, and its layout.</summary>
        static T ControlButton<T>(string name, Component parent, ButtonType type) where T : UIButton
        {
            var buttonObject = Child(name, parent);
            var button = buttonObject.AddComponent<FunRaceButton>();
            button.ButtonType = type;
            var trigger = buttonObject.AddComponent<EventTrigger>();
            var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddListener(_ => button.ButtonDown());
            var up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            up.callback.AddListener(_ => button.ButtonUp());
            trigger.triggers.Add(down);
            trigger.triggers.Add(up);
            buttonObject.AddComponent<Animator>();
            buttonObject.AddComponent<UIShiny>();
            var layout = buttonObject.AddComponent<T>();
            layout.InteractionArea = Rect("InteractionArea", layout);
            return layout;
        }

        /// <summary>A terrain piece: the Ferr2D path with its colliders.</summary>
        static GameObject TerrainPrefab(string name)
        {
            var prefab = WorldPrefab(name);
            prefab.AddComponent<Ferr2DT_PathTerrain>();
            prefab.AddComponent<PolygonCollider2D>();
            return prefab;
        }

        /// <summary>A power-up box: a trigger tagged PowerUp with its visual as child 0.</summary>
        static GameObject PowerBox(string name)
        {
            var prefab = WorldPrefab(name);
            prefab.tag = "PowerUp";
            prefab.AddComponent<MapObject>();
            prefab.AddComponent<PowerupBox>();
            prefab.AddComponent<BoxCollider2D>().isTrigger = true;
            WorldChild("Box", prefab);
            return prefab;
        }

        static GameObject PowerUpPrefab<T>(string name) where T : PowerUp
        {
            var prefab = WorldPrefab(name);
            prefab.AddComponent<T>();
            return prefab;
        }

        /// <summary>What the racers meet by its tag (an item, a booster): a trigger with that tag.</summary>
        static GameObject Trigger(GameObject prefab, string tag)
        {
            prefab.tag = tag;
            prefab.AddComponent<BoxCollider2D>().isTrigger = true;
            return prefab;
        }

        /// <summary>A mine of a mode: a trigger tagged Mine, with the sound it beeps.</summary>
        static GameObject MineItem<T>(string name) where T : PowerUpItem
        {
            var mine = Trigger(Item<T>(name), "Mine");
            mine.AddComponent<AudioSource>();
            return mine;
        }

        /// <summary>A booster of a mode's levels, placed by its MapObject: a trigger with the tag the racers check.</summary>
        static GameObject Booster(string name, string tag)
        {
            var prefab = Trigger(WorldPrefab(name), tag);
            prefab.AddComponent<MapObject>();
            return prefab;
        }

        static GameObject Item<T>(string name) where T : PowerUpItem
        {
            var prefab = WorldPrefab(name);
            prefab.AddComponent<T>();
            return prefab;
        }

        static GameObject Effect<T>(string name) where T : EnvironmentEffect
        {
            var prefab = WorldPrefab(name);
            prefab.AddComponent<ParticleSystem>();
            prefab.AddComponent<T>();
            return prefab;
        }

        static GameObject Notice<T>() where T : JustTextUI
        {
            var prefab = Prefab(typeof(T).Name);
            var notice = prefab.AddComponent<T>();
            notice.LeftTextContainer = Label("Left", notice);
            if (notice is OneTextUI one) one.IconContainer = Add<Image>("Icon", one);
            if (notice is TwoTextUI two) two.RightTextContainer = Label("Right", two);
            return prefab;
        }

        static GameObject RewardCard()
        {
            var prefab = Prefab("Reward");
            var card = prefab.AddComponent<EndGameRewardUI>();
            card.Icon = Add<Image>("Icon", card);
            card.RewardTextContainer = Label("RewardText", card);
            card.Shine = prefab.AddComponent<UIShiny>();
            card.IconButton = card.Icon.gameObject.AddComponent<Button>();
            return prefab;
        }

        static GameObject RankingRow()
        {
            var prefab = Prefab("RankingRow");
            var row = prefab.AddComponent<EndGameRankingUI>();
            row.RankTextContainer = Label("Rank", row);
            row.NameTextContainer = Label("Name", row);
            row.FinishTimeTextContainer = Label("Time", row);
            row.RewardsTextContainer = Label("RowRewards", row);
            row.NewRecordIcon = Add<Image>("NewRecord", row);
            return prefab;
        }
    }
}
