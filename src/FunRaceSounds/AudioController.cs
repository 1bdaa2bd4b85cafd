/*
 * Maps SoundTypes values to clips assigned in the inspector and plays them, mostly through pooled
 * AudioSources that are handed back after each clip's length. One persistent instance survives
 * scene loads: Awake destroys any later copy and fills the pool, so Awake must run before anything
 * plays. Init, which Awake does not call, takes this object's own AudioSource for music, caches
 * the main camera and starts an endless coroutine of bird tweets near the controlled player. Short
 * effects go through PlayFromPool at a given point or at the camera. Music goes through a single
 * long source that is stopped and swapped on each call, and coroutines sequence repeated, arrayed
 * and ticking sounds.
 */
using UnityEngine;
using System.Collections;

namespace FunRaceSounds
{
    /// <summary>
    /// This audioController helps manages when and how music and game specific audio are played.
    /// </summary>
    public class AudioController : MonoBehaviour
    {
        #region Variables
        #region Local Variables
        /// <summary>
        /// Shared access point; the first controller to wake claims it and keeps it across scene
        /// loads.
        /// </summary>
        public static AudioController Instance;
        /// <summary>
        /// Cached main camera transform. GetCamPosition reloads it from Camera.main whenever it is
        /// null, for example after the cached camera is destroyed along with its scene.
        /// </summary>
        private Transform camTransform;
        //Store the last random index to not play the sound again
        private int lastRandomIndex = -1;
        #endregion

        #region Exposed Variables
        #region Audio Sources
        /// <summary>
        /// Carries music and other long clips. Init overwrites any inspector value with the
        /// AudioSource on this same GameObject, and PlayMusicSound does the same lookup when this
        /// is null.
        /// </summary>
        public AudioSource longAudioSource;
        public AudioSource tickingAudio;
        /// <summary>
        /// Supplies the source for every PlayFromPool call; it is filled in Awake, before any sound
        /// can be played.
        /// </summary>
        public AudioPool AudioPool;
        #endregion

        /// <summary>
        /// DefaultSound is what GetAudioClip returns for the environment type and for any type its
        /// switch does not list.
        /// </summary>
        [Space(3)]
        [Header("DEFAULT WARNING SOUND")]
        public AudioClip DefaultSound;

        /// <summary>
        /// BirdTweets feeds the environment loop, one clip picked at random every 2 to 10 seconds,
        /// so it needs at least one clip once Init has run.
        /// </summary>
        [Space(3)]
        [Header("Environment Sounds")]
        public AudioClip[] BirdTweets;

        /// <summary>
        /// JumpVoices is drawn from at random; when it holds two or more clips, the same index
        /// never plays twice in a row.
        /// </summary>
        [Space(3)]
        [Header("Player Sounds")]
        public AudioClip[] JumpVoices;

        [Space(3)]
        [Header("Game Start and End Sounds")]
        public AudioClip OneSound;
        public AudioClip TwoSound;
        public AudioClip ThreeSound;
        public AudioClip GoSound;
        public AudioClip BlinkSound;
        public AudioClip RaceStartSound;
        public AudioClip PlayerWonSound;

        [Space(3)]
        [Header("In Game Sounds")]
        public AudioClip PowerUpReadySound;
        public AudioClip GameFinishSound;
        public AudioClip GroundSound;

        [Space(3)]
        [Header("UI Sounds")]
        public AudioClip PowerUpButtonTriggeredSound;
        public AudioClip CharacterUpgradeSound;

        [Space(3)]
        [Header("Common Power Up Sounds")]
        public AudioClip JetpackSound;
        public AudioClip FreezingActivateSound;
        public AudioClip FreezingDeactivateSound;
        public AudioClip MineDropSound;
        public AudioClip MineExplosionSound;
        public AudioClip ShieldActivateSound;
        public AudioClip ShieldDeactivateSound;
        public AudioClip SpeederUseSound;
        public AudioClip DeathSound;
        public AudioClip PowerUpCollectSound;
        public AudioClip WindSound;
        public AudioClip TeleportActivateSound;
        public AudioClip TeleportDeactivateSound;
        public AudioClip SizeIncreaseSound;
        public AudioClip SizeDecreaseSound;

        [Space(3)]
        [Header("Run Power Up Sounds")]
        public AudioClip MagnetSound;
        public AudioClip MagnetHitSound;
        public AudioClip SawHitSound;
        public AudioClip PaddleJumpSound;
        public AudioClip ThunderCloudSound;
        public AudioClip ThunderSound;

        [Space(3)]
        [Header("Run Sounds")]
        public AudioClip SlidingSound;

        [Space(3)]
        [Header("Rope Sounds")]
        public AudioClip PropellerSound;
        public AudioClip FogSound;
        public AudioClip[] RopeAttachSounds;

        [Space(3)]
        [Header("Car Sounds")]
        public AudioClip MissileGoingSound;
        public AudioClip MissileExplosionSound;
        public AudioClip unbalancerDropSound;
        public AudioClip unBalancerHitSound;

        [Space(3)]
        [Header("General/Menu")]
        public AudioClip ButtonDown;
        public AudioClip ButtonUp;
        public AudioClip CloseButtonDown;
        public AudioClip CloseButtonUp;
        public AudioClip InactiveButtonDown;

        public AudioClip UpgradeCurrencyFail;
        public AudioClip ChestOpenDiamondFail;
        public AudioClip UpgradeSuccess;
        public AudioClip Correct;
        public AudioClip CloseUpX;
        public AudioClip CharacterSelected;
        public AudioClip CharacterImageDoing;
        public AudioClip Tooltip;
        public AudioClip PopupOpening;
        public AudioClip SelectCharacter;

        //5 Chest/loot related
        [Space(3)]
        [Header("Chest/Loot")]
        public AudioClip ChestAppear;
        public AudioClip ChestUnlocked;
        public AudioClip LootCollected;
        public AudioClip PurchaseSuccess;
        public AudioClip NewCharacterUnlocked;
        public AudioClip ChestLootComes;
        public AudioClip SpawnToken;
        public AudioClip Gather;

        //4 Matching Sounds
        [Space(3)]
        [Header("Matching/End Race")]
        public AudioClip OpponentSearchingMusic;
        /// <summary>
        /// The length of the slot tick clip sets the interval between ticks in PlayTickingAudio.
        /// </summary>
        public AudioClip OpponentSearchingSlotTick;
        public AudioClip OpponentsFound;
        public AudioClip FirstPlaceMusic;
        public AudioClip SecondPlaceMusic;
        public AudioClip ThirdPlaceMusic;
        public AudioClip LastPlaceMusic;
        public AudioClip NewWaitingPanel;

        //3 Game Mode selection
        public AudioClip RunModeSelect;
        public AudioClip CarModeSelect;
        public AudioClip RopeModeSelect;

        //2 particles
        [Space(3)]
        [Header("Particle Series")]
        public AudioClip[] DiamondParticleSpawn;
        /// <summary>
        /// Both particle arrays are played in order, one clip after another, by PlayAudioArray;
        /// they are the only arrays GetAudioArray returns.
        /// </summary>
        public AudioClip[] GoldParticleSpawn;

        #endregion
        #endregion
        #region Functions
        #region Audio Functions
        #region Initialization Functions
        /// <summary>
        /// Call after Awake and only once a main camera and the controlling player exist. The
        /// environment coroutine reads the player's transform as soon as it is started, before its
        /// first wait, so that player must already be available.
        /// </summary>
        public void Init()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            longAudioSource = this.GetComponent<AudioSource>();

            StartSimulateEnvironmentSounds();
            camTransform = Camera.main.transform;
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Keeps a single controller: the first becomes Instance, persists across scene loads and
        /// fills the pool with its starting sources, while any later copy destroys its whole
        /// GameObject without touching its own pool.
        /// </summary>
        public void Awake()
        {

            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
                AudioPool.Init();//Store Audiosources into their respective positions
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        #endregion
        #region Audio Clip Related Functions
        #region Getting Functions
        /// <summary>
        /// Only the two loot-spawn types map to arrays; every other type yields null, so
        /// PlayAudioArray must be given one of these two.
        /// </summary>
        private AudioClip[] GetAudioArray(SoundTypes soundType)
        {
            switch (soundType)
            {
                case SoundTypes.diamondLootSpawn:
                    return DiamondParticleSpawn;
                case SoundTypes.goldLootSpawn:
                    return GoldParticleSpawn;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Plain lookup from sound type to clip field, and a field left unassigned in the inspector
        /// comes back null. Jump and rope-attached pick a clip at random on each call, and sliding
        /// also writes a log line.
        /// </summary>
        public AudioClip GetAudioClip(SoundTypes soundType)
        {
            switch (soundType)
            {
                case SoundTypes.environment:
                    return DefaultSound;
                case SoundTypes.jump:
                    //Return a random jumpsound clip so it doesn't sound repetitious
                    return GetJumpSound();
                case SoundTypes.jetpack:
                    return JetpackSound;
                case SoundTypes.freezingActivate:
                    return FreezingActivateSound;
                case SoundTypes.freezingDeactivate:
                    return FreezingDeactivateSound;
                case SoundTypes.magnet:
                    return MagnetSound;
                case SoundTypes.magnetHit:
                    return MagnetHitSound;
                case SoundTypes.mineDrop:
                    return MineDropSound;
                case SoundTypes.mineExplode:
                    return MineExplosionSound;
                case SoundTypes.shieldActivate:
                    return ShieldActivateSound;
                case SoundTypes.shieldDeactivate:
                    return ShieldDeactivateSound;
                case SoundTypes.sawHit:
                    return SawHitSound;
                case SoundTypes.death:
                    return DeathSound;
                case SoundTypes.paddleJump:
                    return PaddleJumpSound;
                case SoundTypes.powerUpCollect:
                    return PowerUpCollectSound;
                case SoundTypes.countDownOne:
                    return OneSound;
                case SoundTypes.countDownTwo:
                    return TwoSound;
                case SoundTypes.countDownThree:
                    return ThreeSound;
                case SoundTypes.countDownGo:
                    return GoSound;
                case SoundTypes.blink:
                    return BlinkSound;
                case SoundTypes.raceStart:
                    return RaceStartSound;
                case SoundTypes.playerWon:
                    return PlayerWonSound;
                case SoundTypes.powerUpReady:
                    return PowerUpReadySound;
                case SoundTypes.powerUpButtonTriggered:
                    return PowerUpButtonTriggeredSound;
                case SoundTypes.characterUpgraded:
                    return CharacterUpgradeSound;
                case SoundTypes.thunderCloud:
                    return ThunderCloudSound;
                case SoundTypes.thunder:
                    return ThunderSound;
                case SoundTypes.wind:
                    return WindSound;
                case SoundTypes.sliding:
                    Debug.Log("Slide Sound");
                    return SlidingSound;
                case SoundTypes.gameFinish:
                    return GameFinishSound;
                case SoundTypes.speeder:
                    return SpeederUseSound;
                case SoundTypes.propeller:
                    return PropellerSound;
                case SoundTypes.fog:
                    return FogSound;
                case SoundTypes.sizeIncrease:
                    return SizeIncreaseSound;
                case SoundTypes.sizeDecrease:
                    return SizeDecreaseSound;
                case SoundTypes.ropeAttached:
                    return GetRopeAttachedSound();
                case SoundTypes.teleportActivate:
                    return TeleportActivateSound;
                case SoundTypes.teleportDeactivate:
                    return TeleportDeactivateSound;
                case SoundTypes.missileGo:
                    return MissileGoingSound;
                case SoundTypes.missileExplode:
                    return MissileExplosionSound;
                case SoundTypes.unbalancerDrop:
                    return unbalancerDropSound;
                case SoundTypes.unbalancerHit:
                    return unBalancerHitSound;
                case SoundTypes.ground:
                    return GroundSound;
                case SoundTypes.uiButtonDown:
                    return ButtonDown;
                case SoundTypes.uiButtonUp:
                    return ButtonUp;
                case SoundTypes.uiCloseDown:
                    return CloseButtonDown;
                case SoundTypes.uiCloseUp:
                    return CloseButtonUp;
                case SoundTypes.inactiveButtonDown:
                    return InactiveButtonDown;
                case SoundTypes.upgradeCurrencyFail:
                    return UpgradeCurrencyFail;
                case SoundTypes.chestOpenDiamondFail:
                    return ChestOpenDiamondFail;
                case SoundTypes.upgradeSuccess:
                    return UpgradeSuccess;
                case SoundTypes.correct:
                    return Correct;
                case SoundTypes.uiCloseUpX:
                    return CloseUpX;
                case SoundTypes.characterSelected:
                    return CharacterSelected;
                case SoundTypes.characterImageDoing:
                    return CharacterImageDoing;
                case SoundTypes.tooltip:
                    return Tooltip;
                case SoundTypes.popupOpening:
                    return PopupOpening;
                case SoundTypes.selectCharacter:
                    return SelectCharacter;

                case SoundTypes.chestAppearInPlace:
                    return ChestAppear;
                case SoundTypes.chestUnlock:
                    return ChestUnlocked;
                case SoundTypes.lootCollected:
                    return LootCollected;
                case SoundTypes.purchaseSuccess:
                    return PurchaseSuccess;
                case SoundTypes.newCharacterUnlocked:
                    return NewCharacterUnlocked;
                case SoundTypes.chestLootComes:
                    return ChestLootComes;
                case SoundTypes.spawnToken:
                    return SpawnToken;
                case SoundTypes.gather:
                    return Gather;
                case SoundTypes.searchingOpponentsMusic:
                    return OpponentSearchingMusic;
                case SoundTypes.searchingOpponentsSlotTick:
                    return OpponentSearchingSlotTick;
                case SoundTypes.opponentsFound:
                    return OpponentsFound;
                case SoundTypes.firstPlaceMusic:
                    return FirstPlaceMusic;
                case SoundTypes.secondPlaceMusic:
                    return SecondPlaceMusic;
                case SoundTypes.thirdPlaceMusic:
                    return ThirdPlaceMusic;
                case SoundTypes.lastPlaceMusic:
                    return LastPlaceMusic;
                case SoundTypes.newWaitingPanel:
                    return NewWaitingPanel;

                case SoundTypes.runModeSelect:
                    return RunModeSelect;
                case SoundTypes.carModeSelect:
                    return CarModeSelect;
                case SoundTypes.ropeModeSelect:
                    return RopeModeSelect;


                // Unlisted types, including the loot-spawn types that only have arrays, fall back
                // to DefaultSound.
                default:
                    return DefaultSound;
            }
        }

        /// <summary>
        /// Redraws until the index differs from the previous jump's index, then remembers it. With
        /// three clips and a last index of 1, a draw of 1 is rejected and a following draw of 2 is
        /// returned and stored. With one clip the length check accepts index 0 every time, so the
        /// loop ends. lastRandomIndex starts at -1, so the first draw is always kept.
        /// </summary>
        private AudioClip GetJumpSound()
        {
            int rand = 0;
            while (true)
            {
                // The integer overload excludes the upper bound, so indices run from 0 to Length -
                // 1.
                rand = Random.Range(0, JumpVoices.Length);
                if (this.lastRandomIndex != rand || JumpVoices.Length < 2)
                {
                    this.lastRandomIndex = rand;
                    break;
                }
            }

            return JumpVoices[rand];
        }

        private AudioClip GetRopeAttachedSound()
        {
            // No repeat check here, so the same rope clip can play twice in a row.
            int rand = UnityEngine.Random.Range(0, RopeAttachSounds.Length);
            return RopeAttachSounds[rand];
        }
        #endregion
        #region Simulated Environment Sounds Related

        private void StartSimulateEnvironmentSounds()
        {
            StartCoroutine(StartEnvironmentSounds());
        }
        /// <summary>
        /// Loops forever on this component. The player transform is fetched once, but its position
        /// is read again for each tweet, so tweets follow the player as it moves.
        /// </summary>
        IEnumerator StartEnvironmentSounds()
        {
            Transform playerTransform = FunRaceGameController.Instance.GetControllingPlayer().objectTransform;

            WaitForSeconds wait;
            while (true)
            {
                // Float overload, so each gap is a new random delay between 2 and 10 seconds.
                wait = new WaitForSeconds(Random.Range(2f, 10f));
                yield return wait;
                PlayRandomBirdTweet(playerTransform.position);
            }
        }

        private void PlayRandomBirdTweet(Vector3 position)
        {
            int rand = Random.Range(0, BirdTweets.Length);
            AudioSource.PlayClipAtPoint(BirdTweets[rand], position, Random.Range(0.1f, 1));
            PlayFromPool(BirdTweets[rand], position);
        }
        #endregion
        #endregion

        #region Music/SoundEffect Related
        /// <summary>
        /// Plays at a world position at volume 1 through the pool.
        /// </summary>
        public void PlaySound(SoundTypes soundType, Vector3 position)
        {
            PlayFromPool(GetAudioClip(soundType), position);
        }

        /// <summary>
        /// Uses the camera's current position instead of a caller-supplied point, at volume 1.
        /// </summary>
        public void PlayUISound(SoundTypes soundType)
        {
            PlayFromPool(GetAudioClip(soundType), GetCamPosition());
        }

        public void PlaySoundWithVolume(SoundTypes soundType, Vector3 soundPos, float volume)
        {
            PlayFromPool(GetAudioClip(soundType), soundPos, volume);
        }

        public void PlaySoundAtCamPos(SoundTypes soundType, float volume = 1f)
        {
            PlayFromPool(GetAudioClip(soundType), GetCamPosition(), volume);
        }
        /// <summary>
        /// Unity's null check also treats a destroyed transform as null, so a camera lost on a
        /// scene change is replaced by the current Camera.main.
        /// </summary>
        private Vector3 GetCamPosition()
        {
            if (camTransform == null)
            {
                camTransform = Camera.main.transform;
            }

            Vector3 camPosition = camTransform.position;
            return camPosition;
        }
        /// <summary>
        /// Only one music clip plays at a time: the current clip is stopped and replaced on each
        /// call. If no AudioSource is found on this object, the call does nothing.
        /// </summary>
        public void PlayMusicSound(SoundTypes soundType)
        {
            if (longAudioSource == null)
            {
                longAudioSource = this.GetComponent<AudioSource>();
            }
            if (longAudioSource != null)
            {
                longAudioSource.Stop();
                longAudioSource.clip = GetAudioClip(soundType);
                longAudioSource.Play();
            }
        }

        /// <summary>
        /// Stops only the long source; pooled one-shots carry on until their clips end.
        /// </summary>
        public void StopMusicSound()
        {
            if (longAudioSource != null)
            {
                longAudioSource.Stop();
            }
        }

        /// <summary>
        /// Plays the type's clip count times, each start spaced by that clip's length; a count of
        /// zero or less plays nothing.
        /// </summary>
        public void StartAudioRepeat(SoundTypes soundType, int count)
        {
            StopCoroutine("PlayAudioRepeat");
            StartCoroutine(PlayAudioRepeat(soundType, count));
        }

        /// <summary>
        /// Plays the first count clips of a loot-spawn array in order, with count clamped to the
        /// array length.
        /// </summary>
        public void StartAudioArrayCoroutine(SoundTypes soundType, int count)
        {
            StopCoroutine("PlayAudioArray");
            StartCoroutine(PlayAudioArray(soundType, count));
        }
        #endregion
        #region Ticking
        /// <summary>
        /// Started by method name so that StopTicking can stop it by the same name; the string form
        /// of StopCoroutine does not stop a coroutine that was started from an IEnumerator.
        /// </summary>
        public void StartTicking()
        {
            StartCoroutine("PlayTickingAudio");
        }
        public void StopTicking()
        {
            StopCoroutine("PlayTickingAudio");
        }

        /// <summary>
        /// Plays one tick at the world origin and waits exactly that clip's length, so ticks run
        /// back to back until StopTicking is called.
        /// </summary>
        private IEnumerator PlayTickingAudio()
        {
            while (true)
            {
                PlayFromPool(GetAudioClip(SoundTypes.searchingOpponentsSlotTick), Vector3.zero);
                yield return new WaitForSeconds(GetAudioClip(SoundTypes.searchingOpponentsSlotTick).length);
            }
        }
        #endregion
        #region Coroutine Related
        /// <summary>
        /// Example: count 5 with a three-clip array is clamped to 3, so clips 0, 1 and 2 play at
        /// the camera, each waiting its own length before the next one starts.
        /// </summary>
        IEnumerator PlayAudioArray(SoundTypes soundType, int count)
        {
            AudioClip[] audioArray = GetAudioArray(soundType);
            if (count > audioArray.Length)
            {
                count = audioArray.Length;
            }
            for (int i = 0; i < count; i++)
            {
                PlayFromPool(audioArray[i], GetCamPosition());
                float waitSeconds = audioArray[i].length;
                yield return new WaitForSeconds(waitSeconds);
            }
        }

        /// <summary>
        /// Example: count 3 plays the clip at the world origin three times, starting each one after
        /// the clip length has passed.
        /// </summary>
        IEnumerator PlayAudioRepeat(SoundTypes soundType, int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayFromPool(GetAudioClip(soundType), Vector3.zero);
                yield return new WaitForSeconds(GetAudioClip(soundType).length);
            }
        }
        #endregion
        #region Mute/Unmute
        /// <summary>
        /// Sets the global listener volume, silencing every source, music and pooled sounds alike.
        /// UnMute sets it back to 1 rather than to any earlier level.
        /// </summary>
        public void Mute()
        {
            AudioListener.volume = 0;
        }

        public void UnMute()
        {
            AudioListener.volume = 1;
        }
        #endregion
        #region Audio Pool Related
        //Play sound using pools
        private void PlayFromPool(AudioClip audioClip, Vector3 audioPosition, float volume = 1)
        {
            // Pops a source, or grows the pool by one when it is empty, so any number of
            // overlapping sounds can play at once; the pool never shrinks.
            AudioSource audioSource = AudioPool.GetAudioSource();//Get the Audio
            audioSource.volume = volume;//Set the volume
            audioSource.PlayOneShot(audioClip);//Play the audio clip
            audioSource.transform.position = audioPosition;//Set the audio position
            // The string overload of StartCoroutine takes a single argument, so the clip length
            // and the source are packed into one array that ReturnAudioSourceBackToPool reads back
            // at index 0 and 1. A 2-second clip returns its source 2 seconds later, after which
            // another call may reuse it.
            StartCoroutine(nameof(ReturnAudioSourceBackToPool), new object[] { audioClip.length, audioSource });//Wait and return the audio back to pool
        }

        /// <summary>
        /// Element order must match PlayFromPool: the boxed float length comes first, then the
        /// AudioSource.
        /// </summary>
        IEnumerator ReturnAudioSourceBackToPool(object[] data)
        {
            yield return new WaitForSeconds((float)data[0]);//Extract and wait for the audioClip length
            AudioPool.ReturnToPool((AudioSource)data[1]);//Extract and return the AudioSource
        }
        #endregion
        #endregion
        #endregion
    }
}
