/*
 * Plays the game's sounds through the static instance. Each method picks one of several
 * AudioSources and either plays a one-shot clip or swaps the looping background track. Awake keeps
 * the first instance and removes later copies of the component. The music methods stop every
 * running coroutine before they touch the background source, so a fade in progress never fights a
 * newly set volume. The fades change the volume by fadeOutSpeed per second, one step each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    #region Field

    public static AudioManager instance;

    // AudioSource backgound,self,enemy,soild
    public AudioSource backgoundAudio;
    public AudioSource selfGunAudio;
    public AudioSource enemyGunAudio;
    public AudioSource selfAudio;
    public AudioSource enemyAudio;
    public AudioSource uIAudioSource;

    // AudioClip from other object
    public AudioClip gunFire;
    public AudioClip gunReload;
    public AudioClip bornDrop;
    public List<AudioClip> death;
    public AudioClip cowMoo;


    //AudioClip from background
    public AudioClip mainPageBGM;
    public AudioClip battlePageBGM;


    //AudioClip from uI
    public AudioClip buy;
    public AudioClip combine;
    public AudioClip popUp;
    public AudioClip shopOpen;
    public AudioClip recycle;
    public AudioClip buttonClick;
    public AudioClip win;
    public AudioClip defeat;

    public float fadeOutSpeed;

    #endregion
    #region Unity method

    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        // The first instance to wake keeps the slot. Any later copy destroys only its own
        // component and leaves its GameObject in place.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null && instance != this)
        {
            //如果instance已經有指定且也不等於自己就刪除自己
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Custom method



    IEnumerator FadeOut(AudioSource audioSource, float volume = 0)
    {
        while (audioSource.volume >= volume)
        {
            audioSource.volume -= fadeOutSpeed * Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Raises the volume until it passes the target, so it ends slightly above it. For example, a
    /// target of 0.3 with speed 0.5 at 60 fps adds about 0.0083 per frame and takes roughly 0.6 s.
    /// </summary>
    IEnumerator FadeIn(AudioSource audioSource, float volume = 1)
    {
        while (audioSource.volume <= volume)
        {
            audioSource.volume += fadeOutSpeed * Time.deltaTime;
            yield return null;
        }
    }
    public void PlayBattleMusic()
    {
        StopAllCoroutines();
        backgoundAudio.volume = 0.3f;
        backgoundAudio.clip = battlePageBGM;
        backgoundAudio.Play();
    }

    public void FadeInBattleMusic()
    {
        // PlayBattleMusic must come first because it stops coroutines and sets the volume to 0.3.
        // The next line then resets the volume to 0, so the fade starts from silence.
        PlayBattleMusic();
        backgoundAudio.volume = 0;
        StartCoroutine(FadeIn(backgoundAudio, 0.3f));
    }

    public void FadeOutBGM()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut(backgoundAudio, 0));
    }


    public void PlayMainPageMusic()
    {
        StopAllCoroutines();
        backgoundAudio.volume = 0.3f;
        backgoundAudio.clip = mainPageBGM;
        backgoundAudio.Play();
    }

    public void SelfGunFire()
    {
        selfGunAudio.PlayOneShot(gunFire);
    }

    public void EnemyGunFire()
    {
        enemyGunAudio.PlayOneShot(gunFire);
    }

    public void SelfGunReload()
    {
        selfGunAudio.PlayOneShot(gunReload);
    }

    public void SelfDeath()
    {
        // Picks a random clip from death, so the list needs at least one entry.
        selfAudio.PlayOneShot(death[Random.Range(0, death.Count)]);
    }

    public void EnemyDeath()
    {
        enemyAudio.PlayOneShot(death[Random.Range(0, death.Count)]);
    }

    public void BornDrop()
    {
        enemyAudio.PlayOneShot(bornDrop);
    }

    public void CowMoo()
    {
        // Uses the background source, so the moo is scaled by the current music volume.
        backgoundAudio.PlayOneShot(cowMoo);
    }

    public void Defeat()
    {
        uIAudioSource.PlayOneShot(defeat, 0.5f);
    }

    public void Win()
    {
        uIAudioSource.PlayOneShot(win, 0.5f);
    }

    public void Buy()
    {
        uIAudioSource.PlayOneShot(buy);
    }

    public void Combine()
    {
        uIAudioSource.PlayOneShot(combine);
    }

    public void PopUp()
    {
        uIAudioSource.PlayOneShot(popUp);
    }

    public void ShopOpen()
    {
        uIAudioSource.PlayOneShot(shopOpen);
    }

    public void Recycle()
    {
        uIAudioSource.PlayOneShot(recycle);
    }

    public void ButtonClick()
    {
        uIAudioSource.PlayOneShot(buttonClick);
    }
    #endregion
}
