using UnityEngine;

/// <summary>
/// Music (game loop, start jingle, high-mode party) and sound effects; the music and sound
/// sliders set their volumes.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public AudioSource bgGame, bgStart, bgParty;
    public AudioSource soundSource, audioSpin, misionSource, openPiceSource, playerUpSource;
    public AudioClip buttonNormal, buttonBack, buySeed, harvest, popupRain, popUpParty;
    public AudioClip[] discover, goldReach, oto, piece;

    public void ChangeMusic(float value)
    {
        bgGame.volume = value;
        bgStart.volume = value;
        bgParty.volume = value;
    }

    public void ChangeSound(float value)
    {
        soundSource.volume = value;
        audioSpin.volume = value;
        misionSource.volume = value;
        openPiceSource.volume = value;
        playerUpSource.volume = value;
    }

    public void OpenBgGame()
    {
        bgGame.loop = true;
        bgGame.Play();
    }

    public void OpenBgStart()
    {
        bgStart.Play();
    }

    /// <summary>High mode: the party music replaces the game music.</summary>
    public void OpenParty()
    {
        bgGame.Pause();
        bgParty.loop = true;
        bgParty.Play();
    }

    /// <summary>High mode ended: back to the game music.</summary>
    public void CloseBg()
    {
        bgParty.Stop();
        bgGame.UnPause();
    }

    public void OpenAudioSpin()
    {
        if (!audioSpin.isPlaying) audioSpin.Play();
    }

    public void CloseAudioSpin()
    {
        audioSpin.Stop();
    }

    public void OpenButtonNormal() { Play(buttonNormal); }
    public void OpenButtonBack() { Play(buttonBack); }
    public void BuySeed() { Play(buySeed); }
    public void OpenHarvest() { Play(harvest); }
    public void OpenPopupRain() { Play(popupRain); }
    public void OpenPopUpParty() { Play(popUpParty); }
    public void Discover(int index) { Play(discover[index]); }
    public void GoldReach(int index) { Play(goldReach[index]); }
    /// <summary>The truck: 0 arriving, 1 leaving for the market.</summary>
    public void Oto(int index) { Play(oto[index]); }
    /// <summary>A box piece of tier index (0..4) shown.</summary>
    public void OpenPiece(int index) { Play(piece[index]); }

    void Play(AudioClip clip)
    {
        soundSource.PlayOneShot(clip);
    }
}
