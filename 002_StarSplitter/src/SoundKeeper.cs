/*
 * Plays the game's audio from named clip lists: one-shot effects, looping ambient sounds, presence
 * cues that never overlap themselves, and a single music track. Each request looks up a clip by
 * name in the matching inspector list and creates a GameObject with its own AudioSource. One-shots
 * and cues are destroyed after the clip length; ambient loops stay until StopPlayingAmbient fades
 * them. Music uses one AudioSource on the MusicPlayer child, and a higher-priority request fades
 * the current track through MusicVolume before NewMusic replaces it. The ShipInput sound and music
 * flags gate every request.
 */
using UnityEngine;
using System.Collections.Generic;



    public class SoundKeeper : MonoBehaviour
    {
        /// <summary>
        /// Static handle assigned in Awake; if several instances wake, the last one assigned is
        /// kept.
        /// </summary>
        public static SoundKeeper soundKeeper;
        /// <summary>
        /// Clips are matched by their asset name, so the names in these lists are the tags passed
        /// to the Play methods.
        /// </summary>
        public List <AudioClip> Musics;//Хранить муз треки
        public List <AudioClip> Sounds;//Хранить Звуки полетов
        public List<AudioClip> AmbientSounds;///Хранить Фоновые Звуки
        public List<AudioClip> SoundsOnSight;///Хранить Звуки присутствия
        private bool dontMakeObject = false;

        public GameObject musicPlayer;
        public AudioSource music;
        public AudioSource newMusic;
        public AudioSource onSightAudioSource;
        /// <summary>
        /// Priority of the current track. A new track with an equal or lower value is ignored while
        /// this one plays; Update resets it to 0.
        /// </summary>
        public int curPriority;
        /// <summary>
        /// Time.time when the current track started; Update compares the elapsed time with the clip
        /// length.
        /// </summary>
        private float startingTime;
        private float timePassed;

        /// <summary>
        /// Looping sources started by PlaySoundAmbient, at most three. Entries read as null once
        /// their GameObject is destroyed.
        /// </summary>
        public List<AudioSource> playingAmbient;
        /// <summary>
        /// Presence cues started so far. Destroyed ones compare equal to null and stop blocking a
        /// replay.
        /// </summary>
        private List<AudioSource> playingOnSight;

        void Awake()
        {
            soundKeeper = this;
            curPriority = 0;
            playingAmbient = new List<AudioSource>();
            playingOnSight = new List<AudioSource>();
            // Created as a child at this object's position; PlayMusic later reparents it to a
            // scene camera.
            musicPlayer = new GameObject("MusicPlayer");
            musicPlayer.transform.parent = gameObject.transform;
            musicPlayer.transform.position = gameObject.transform.position;
        }

        /// <summary>
        /// Linear scan by clip name. Null slots are skipped, and an empty list gives false.
        /// </summary>
        private bool CheckListIfContains(List<AudioClip> list, string theTag)
        {
            foreach(AudioClip clip in list)
            {
                if(clip!=null)
                    if(clip.name == theTag)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// One-shot effect: each call makes its own GameObject and destroys it once the clip has
        /// played, so overlapping calls play overlapping copies. With a null transf the object
        /// stays at the world origin.
        /// </summary>
        public void PlaySound(string soundTag, Transform transf, float volume)
        {
            if (!ShipInput.SoundsState) return;

            if (soundTag == string.Empty)
            {
                return;
            }

            // Guarantees a clip is assigned below, so clip.length can be read at the end.
            if (!CheckListIfContains(Sounds, soundTag))
            {
                Debug.Log("\"" + soundTag + "\" ? ????? \"Sounds\"");
                return;
            }

            var audioObject = new GameObject("Audio");
            var audioSource = audioObject.AddComponent<AudioSource>(); //Создать источник звука

            if (transf != null)
                audioObject.transform.position = transf.position;

            // If several clips share the name, the last one in the list wins because the loop
            // keeps assigning.
            foreach (var audio in Sounds) //Если тэг совпадает с искомым, определить аудиоклип и задать источнику звука
            {
                if (audio != null)
                    if (audio.name == soundTag)
                    {
                        audioSource.clip = audio;
                    }
            }
            audioSource.volume = volume; // сила звука = значению указанному при вызове

            audioSource.rolloffMode = AudioRolloffMode.Linear; //Быстро затухает

            // Names containing Hangar or GUI are interface sounds. They are parented to the keeper
            // and made flat with panLevel 0. Their volume is forced to 0.7, overriding the
            // argument.
            if (soundTag.Contains("Hangar") || soundTag.Contains("GUI"))
            {
                audioObject.transform.parent = transform;
                audioSource.panLevel = 0f;
                audioSource.volume = 0.7f;
            }
            audioSource.dopplerLevel = 0f;
            // Only Flight_Sight gets 3D treatment: Doppler on, linear fall-off between 1 and 600
            // units, full spread, and volume fixed at 0.4.
            if (soundTag == "Flight_Sight")
            {
                audioSource.dopplerLevel = 1.0f;
                audioSource.rolloffMode = AudioRolloffMode.Linear;
                audioSource.minDistance = 1.0f;
                audioSource.maxDistance = 600.0f;
                audioSource.spread = 360.0f;
                audioSource.pitch = 1.0f;
                audioSource.volume = 0.4f;
            }
            audioSource.Play(); // проиграть звук и уничтожить объект-источник через время равное длинне аудиоклипа
           
            Destroy(audioObject, audioSource.clip.length);
        }

        /// <summary>
        /// Starts a looping clip attached to transf, which must not be null because its position is
        /// read. Unknown tags, a fourth loop, or a clip that is already looping are ignored.
        /// </summary>
        public void PlaySoundAmbient(string soundTag, Transform transf, float volume)
        {
            if (!ShipInput.SoundsState) return;
            if (!CheckListIfContains(AmbientSounds, soundTag))
            {
                return;
            }

            // Loops destroyed with their caller no longer count toward the three.
            playingAmbient.RemoveAll(ambient => ambient == null);
            // Example: with loops A, B and C playing, a request for D returns here even though D
            // is new.
            if (playingAmbient.Count >= 3)
            {
                return;
            }

            // A tag that is already looping is not layered a second time.
            foreach (var ambient in playingAmbient)
            {
                if(ambient!=null)
                    if (ambient.clip.name == soundTag)
                    {
                        return;
                    }
            }

            var audioObject = new GameObject("AmbientAudio");

            // Parented to the caller, so destroying that object also destroys the loop and leaves
            // a null entry in the list until the next request.
            audioObject.transform.parent = transf;
            audioObject.transform.position = transf.position;

            var audioSource = audioObject.AddComponent<AudioSource>(); //Создать источник звука

            foreach (var audio in AmbientSounds) //Если тэг совпадает с искомым, определить аудиоклип и задать источнику звука
            {
                if (audio != null)
                    if (audio.name == soundTag)
                    {
                        audioSource.clip = audio;
                    }
            }
            audioSource.volume = volume; // сила звука = значению указанному при вызове

            audioSource.rolloffMode = AudioRolloffMode.Linear; //Быстро затухает
            audioSource.dopplerLevel = 0f;
            audioSource.loop = true;
            audioSource.Play();

            // Tracked so StopPlayingAmbient, PauseAmbient and RestoreAmbient can reach it.
            playingAmbient.Add(audioSource);
        }

        /// <summary>
        /// A cue whose clip is still playing from an earlier request is not started again.
        /// </summary>
        public void PlaySoundOnSight(string soundTag, Transform transf, float volume)
        {
            if (!ShipInput.SoundsState) return;
            // Runs before the tag lookup. A cue whose source has not been destroyed yet blocks the
            // request; once Destroy runs after the clip length, the entry reads as null and the
            // cue may play again.
            foreach (var source in playingOnSight)
            {
                if (source != null)
                    if (source.clip.name == soundTag)
                    {
                        return;
                    }
            }

            if (!CheckListIfContains(SoundsOnSight, soundTag))
            {
                return;
            }

            var audioObject = new GameObject("OnSightAudio");

            // Parented to transf, so the cue moves with that object; transf must not be null.
            audioObject.transform.parent = transf;
            audioObject.transform.position = transf.position;

            // Held in a field, so after the call it still refers to the latest cue's source.
            onSightAudioSource = audioObject.AddComponent<AudioSource>(); //Создать источник звука

            foreach (var audio in SoundsOnSight) //Если тэг совпадает с искомым, определить аудиоклип и задать источнику звука
            {
                if (audio != null)
                    if (audio.name == soundTag)
                    {
                        onSightAudioSource.clip = audio;
                    }
            }
            if (onSightAudioSource.clip == null)
            {
                Debug.Log("\"" + soundTag + "\" ? ????? \"SoundsOnSight\"");
                return;
            }

            // Every presence cue plays at 0.7.
            onSightAudioSource.volume = 0.7f;

            onSightAudioSource.rolloffMode = AudioRolloffMode.Linear; //Быстро затухает
            onSightAudioSource.dopplerLevel = 0f;
            onSightAudioSource.Play(); // проиграть звук и уничтожить объект-источник через время равное длинне аудиоклипа
            playingOnSight.Add(onSightAudioSource);
            // The timed destroy is what later frees the duplicate check at the top.
            Destroy(onSightAudioSource.gameObject, onSightAudioSource.clip.length);
        }


        /// <summary>
        /// Single-track music. With no source, a new AudioSource is created and played at once.
        /// While a track plays, a request with the same tag, or with a priority not above
        /// curPriority, is ignored. Otherwise the current track fades out and NewMusic starts the
        /// request. A paused track blocks all requests.
        /// </summary>
        public void PlayMusic(string musicTag, float volume, int priority)
        {
            if (!ShipInput.MusicState) return;

            if (!CheckListIfContains(Musics, musicTag))
            {
                Debug.Log("\"" + musicTag + "\" ? ????? \"Music\"");
                return;
            }

            if (musicPlayer == null) 
                musicPlayer = new GameObject("MusicPlayer");
            // Scenes 1 and 6 attach the player to the object named Main Camera, and scene 2 to
            // FlayerCam. In other scenes it stays where it is.
            if (Application.loadedLevel == 1 || Application.loadedLevel == 6)
            {
                musicPlayer.transform.parent = GameObject.Find("Main Camera").transform;
                musicPlayer.transform.position = GameObject.Find("Main Camera").transform.position;
            }
            if (Application.loadedLevel == 2)
            {
                musicPlayer.transform.parent = GameObject.Find("FlayerCam").transform;
                musicPlayer.transform.position = GameObject.Find("FlayerCam").transform.position;
            }
            if (music != null)
            {
                if (music.isPlaying)
                {
                    if (music.clip.name == musicTag) return;
                    if (priority <= curPriority) return;

                    // Fades from 0.3 to 0 over one second, calling MusicVolume at each step. On
                    // completion iTween calls NewMusic with the stored request.
                    iTween.ValueTo(gameObject,
                                   iTween.Hash("from", 0.3f,
                                               "to", 0,
                                               "time", 1f,
                                               "onupdate", "MusicVolume",
                                               "oncomplete", "NewMusic",
                                               "oncompleteparams", new OnComliteParams(musicTag,volume,priority)
                                              )
                               );
                    // Raised at once, so equal-priority requests arriving during the fade are
                    // rejected.
                    curPriority = priority;
                }
            }
            else
            {
                music = (AudioSource)musicPlayer.AddComponent(typeof(AudioSource));

                // When names repeat, the last matching clip is used.
                foreach (AudioClip clip in Musics)
                {
                    if (clip != null)
                        if (clip.name == musicTag)
                            music.clip = clip;
                }
                music.volume = volume;
                // Only scene 1 loops; a track that does not loop is destroyed after one clip length.
                if(Application.loadedLevel == 1)
                    music.loop = true;
                else
                    music.loop = false;
                music.dopplerLevel = 0f;
                music.Play();
                startingTime = Time.time;
                // Only the AudioSource component is destroyed, which keeps MusicPlayer for the
                // next track; music then reads as null.
                if (!music.loop)
                    Destroy(music, music.clip.length);
                curPriority = priority;
            }
        }
        void Update()
        {
            // Once more time than the clip length has passed since startingTime, any priority can
            // take over. Example: a 90-second track started at time 10 drops to priority 0 after
            // time 100, even if it loops.
            if(music!=null)
                if (music.clip!=null)
                    if (Time.time - startingTime > music.clip.length)
                        curPriority = 0;
            // A source left without a clip is removed, so the next PlayMusic builds a fresh one.
            if (music != null && music.clip == null)
                Destroy(music);
        }

        /// <summary>
        /// The onupdate target of the fade in PlayMusic; iTween passes the interpolated value.
        /// </summary>
        void MusicVolume(float volume)
        {
            if (music != null)
                music.volume = volume;
        }

        public void NewMusic(OnComliteParams p)
        {
            // DestroyImmediate makes music read as null before the next line runs. With a deferred
            // Destroy, PlayMusic would still see the old playing source with curPriority already
            // equal to this priority, and would return.
            DestroyImmediate(music);
            PlayMusic(p.musicTag, p.volume, p.priority );
        }

        public void PauseMusic()
        {
            if (music != null)
                music.Pause();
        }

        public void ResumeMusic()
        {
            // Play on a paused source resumes it.
            if (music != null)
                music.Play();
        }

        /// <summary>
        /// Each live loop fades to silence over three seconds, and each fade calls DestroyAmbient
        /// when it completes.
        /// </summary>
        public void StopPlayingAmbient()
        {
            foreach (AudioSource source in playingAmbient)
            {
                if (source != null)
                {
                    iTween.AudioTo(gameObject, iTween.Hash(
                        "audiosource", source,
                        "volume", 0,
                        "time", 3f,
                        "oncomplete", "DestroyAmbient"
                        ));
                }
            }
        }

        /// <summary>
        /// Stops and destroys every tracked loop, then empties the list, so a repeat call has
        /// nothing left to do.
        /// </summary>
        void DestroyAmbient()
        {
            foreach (AudioSource source in playingAmbient)
            {
                if (source != null)
                {
                    source.Stop();
                    if (source.gameObject != null)
                        Destroy(source.gameObject);
                }
            }
            playingAmbient.Clear();
        }

        public void PauseAmbient()
        {
            foreach (AudioSource source in playingAmbient)
            {
                if (source != null)
                {
                    source.Pause();
                }
            }
        }
        public void RestoreAmbient()
        {
            foreach (AudioSource source in playingAmbient)
            {
                if (source != null)
                {
                    source.Play();
                }
            }
        }

        /// <summary>
        /// Carries a music request through iTween's oncompleteparams, so NewMusic can replay it
        /// after the fade.
        /// </summary>
        public class OnComliteParams
        {
            public string musicTag;
            public float volume;
            public int priority;

            public OnComliteParams(string musicTag, float volume, int priority)
            {
                this.musicTag = musicTag;
                this.volume = volume;
                this.priority = priority;
            }
        }
    }
