/*
 * Defines serializable wrappers that pair an audio clip, or a set of clips, with a volume and play
 * it through SoundManager, plus a ScriptableObject that holds one wrapper for each game sound.
 * Sound wrappers play on SoundManager.Instance.SoundSource, music wrappers on musicSource, and the
 * intro wrapper hands over an intro clip and a loop clip together. Every Play method checks for a
 * missing clip first and then does nothing, so empty inspector slots stay silent. Callers reach a
 * sound through the config asset's field and call Play on it, leaving playback itself to
 * SoundManager.
 */
using UnityEngine;

[System.Serializable]
public class AudioContainerSound
{
    public AudioClip clip;
    /// <summary>
    /// Range limits the inspector slider to 0 to 1; the 0.8 default applies to newly created
    /// entries.
    /// </summary>
    [Range(0f, 1f)]
    public float volume = 0.8f;
    public bool usePitchVariation;


    /// <summary>
    /// Passes the clip, volume and pitch flag straight to SoundManager; a null clip returns without
    /// playing anything.
    /// </summary>
    public void Play() 
    {
        if (clip != null) 
        {
            SoundManager.Instance.PlayClip(SoundManager.Instance.SoundSource, clip, volume, usePitchVariation);
        }
    }

    /// <summary>
    /// The fade variant takes no pitch flag, so usePitchVariation has no effect on this path;
    /// fadeOutDelay and fadeOutTime go to SoundManager unchanged.
    /// </summary>
    public void PlayWithFadeOut(float fadeOutDelay, float fadeOutTime)
    {
        if (clip != null)
        {
            SoundManager.Instance.PlayClipWithFadeOut(SoundManager.Instance.SoundSource, clip, volume, fadeOutDelay, fadeOutTime);
        }
    }
}

/// <summary>
/// Holds several clips for one event so that repeated triggers can vary; the same volume and pitch
/// flag apply to every clip in the set.
/// </summary>
[System.Serializable]
public class AudioContainerSoundArray
{
    public AudioClip[] clips;
    [Range(0f, 1f)]
    public float volume = 0.8f;
    public bool usePitchVariation;


    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so with three clips the index is
    /// 0, 1 or 2, each equally likely. A null entry that gets picked makes this call silent rather
    /// than drawing again.
    /// </summary>
    public void Play() 
    {
        if (clips.Length > 0) 
        {
            AudioClip randomClipOfThese = clips[Random.Range(0,clips.Length)];
            if (randomClipOfThese != null) 
            {
                SoundManager.Instance.PlayClip(SoundManager.Instance.SoundSource, randomClipOfThese, volume, usePitchVariation);
            }
        }
    }

    /// <summary>
    /// clipNumber is used as an index without a range check, so callers must keep it between 0 and
    /// clips.Length - 1; the Length check only skips empty arrays.
    /// </summary>
    public void Play(int clipNumber) 
    {
        if (clips.Length > 0) 
        {
            AudioClip chosenClip = clips[clipNumber];
            if (chosenClip != null) 
            {
                SoundManager.Instance.PlayClip(SoundManager.Instance.SoundSource, chosenClip, volume, usePitchVariation);
            }
        }
    }

    /// <summary>
    /// Same as the indexed Play, with startTime passed on to SoundManager as the extra argument of
    /// PlayClip.
    /// </summary>
    public void Play(int clipNumber, float startTime)
    {
        if (clips.Length > 0)
        {
            AudioClip chosenClip = clips[clipNumber];
            if (chosenClip != null)
            {
                SoundManager.Instance.PlayClip(SoundManager.Instance.SoundSource, chosenClip, volume, usePitchVariation, startTime);
            }
        }
    }
}

/// <summary>
/// Music counterpart of AudioContainerSound: it plays on musicSource and always passes false for
/// pitch variation, so music never gets pitch changes from this wrapper.
/// </summary>
[System.Serializable]
public class AudioContainerMusic
{
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume = 0.8f;


    public void Play()
    {
        if (clip != null)
        {
            SoundManager.Instance.PlayClip(SoundManager.Instance.musicSource, clip, volume, false);
        }
    }

    public void PlayWithFadeOut(float fadeOutDelay, float fadeOutTime)
    {
        if (clip != null)
        {
            SoundManager.Instance.PlayClipWithFadeOut(SoundManager.Instance.musicSource, clip, volume, fadeOutDelay, fadeOutTime);
        }
    }
}

/// <summary>
/// Intro and loop share one music source call and carry separate volumes.
/// </summary>
[System.Serializable]
public class AudioContainerMusicWithIntro
{
    public AudioClip introClip;
    public AudioClip loopClip;
    [Range(0f, 1f)]
    public float introVolume = 0.8f;
    [Range(0f, 1f)]
    public float loopVolume = 0.8f;
    /// <summary>
    /// Passed on to SoundManager as the point at which the loop starts; SoundManager does not check it against the intro length.
    /// </summary>
    public float secondsBeforeLoop;

    public void Play()
    {
        // Both clips must be set; if either is null nothing plays, not even the intro on its own.
        if (introClip != null && loopClip != null)
        {
            SoundManager.Instance.PlayClipWithIntro(SoundManager.Instance.musicSource, introClip, loopClip, introVolume, loopVolume, secondsBeforeLoop);
        }
    }
}


/// <summary>
/// Each field is one sound event, and its wrapper type decides the behaviour: a single clip, a
/// random or indexed pick from several clips, or music on the music source. Header and Space only
/// group the fields in the inspector.
/// </summary>
public class SoundConfig : ScriptableObject
{
    [Header("General")]
    public AudioContainerSound generalClickOnButtonDown;
    public AudioContainerSound generalClickOnButtonConfirm;
    public AudioContainerSound generalMainMenuOpen;
    public AudioContainerSound generalMainMenuClose;
    public AudioContainerSound generalSwipe;
    public AudioContainerSound generalBack;
    public AudioContainerSound generalClose;
    public AudioContainerSound generalConfirmButtonAppears;
    public AudioContainerSound generalChangesMadeSaved;
    public AudioContainerSound generalOpenStaffModal;
    public AudioContainerMusic generalBackGroundMusic;

    [Header("Sign-up Flow"), Space]
    public AudioContainerMusic teamSelectMusic;
    public AudioContainerSound teamSelectConfirmSelectedTeamExplosion;
    public AudioContainerSound teamSelectShirtWobble;
    public AudioContainerSound teamSelectShritExplode;
    public AudioContainerSound teamSelectFistPumpYeah;

    [Header("Next Match Page"), Space]
    public AudioContainerSound nextMatchLandingOnHomeAfterLogin;
    public AudioContainerSound nextMatchChangingTabsTeamsSlideIn;


    [Header("Squad Book"), Space]
    public AudioContainerSound squadBookAppearsAndOpens;
    /// <summary>
    /// Array wrappers like this one let the caller choose per call between a random clip and a
    /// specific index.
    /// </summary>
    public AudioContainerSoundArray squadCardsAreAddedOnBook;
    public AudioContainerSound squadBookIsSwipedToNextPage;
    public AudioContainerSound squadBookIsSwipedToPreviousPage;


    [Header("Player Cards"), Space]
    public AudioContainerSound playerCardSmallIsClicked;
    public AudioContainerSound playerCardOpened;
    public AudioContainerSound playerCardSwiped;
    public AudioContainerSound playerCardPlayerSold;
    public AudioContainerSound playerCardPlayerBought;
    public AudioContainerSound playerCardBoughtSoldStamp;
    public AudioContainerSound playerCardTrainEffectFlexmanAnimation;

    [Header("Prematch"), Space]
    public AudioContainerSound preMatchBlueBoxEntryAndRollOutAnimation;
    public AudioContainerSound preMatchThreeBestPlayersAppear;
    public AudioContainerSound preMatchPlayersGetPlacedOnField;
    public AudioContainerSound preMatchSwipeToSeeOtherTeamsField;
    public AudioContainerMusic preMatchMusic;
    public AudioContainerMusic preMatchMiniGameMusic;

    [Header("Match"), Space]
    public AudioContainerSound matchTShirtsFlyIn;
    public AudioContainerSound matchKickOffWhistle;
    /// <summary>
    /// matchBackgroundAtmosphere uses the music wrapper, so it plays on musicSource rather than on
    /// the sound source used by the other match effects.
    /// </summary>
    public AudioContainerMusic matchBackgroundAtmosphere;
    public AudioContainerSoundArray matchNoChanceAtmosphere;
    public AudioContainerSound matchGoalCheering;
    public AudioContainerSoundArray matchMissedChance;
    public AudioContainerSoundArray matchSavedChance;
    public AudioContainerSoundArray matchBooing;
    public AudioContainerSound matchSubstitutionsClappingForInjuries;
    public AudioContainerSoundArray matchStadiumAnnouncer;
    public AudioContainerSound matchPenaltyGiven;
    public AudioContainerSound matchHalfTimeWhistle;
    public AudioContainerSound matchFullTimeWhistle;
    public AudioContainerSound matchBooster;
    public AudioContainerSound matchPenaltyMiss;


    [Header("Postmatch"), Space]
    public AudioContainerSound postMatchWonMatch;
    public AudioContainerSound postMatchDrawnMatch;
    public AudioContainerSound postMatchLostMatch;

    [Header("Training Card Presentation"), Space]
    public AudioContainerSound trainingPlayerCardsAppear;
    public AudioContainerSound trainingFlexmanAppears;
    public AudioContainerSound trainingExplosion;
    public AudioContainerSound trainingPointsAllocated;

    [Header("Report"), Space]
    public AudioContainerSound reportPointsAddedOnField;
    public AudioContainerSound reportPointsAddedOnFieldLoud;
    public AudioContainerSound reportFeelGoodAfterTraining;
    public AudioContainerSound reportTotalTiAppears;

    [Header("Youth"), Space]
    public AudioContainerSoundArray youthSearchBarTicks;
    public AudioContainerSound youthPackAppears;
    public AudioContainerSound youthPackExplodes;
    public AudioContainerSound youthCardsBad;
    public AudioContainerSound youthCardsDecent;
    public AudioContainerSound youthCardsGood;
    public AudioContainerSound youthCardsAwesome;
    public AudioContainerSound youthCardsSell;

    [Header("Sponsor"), Space]
    public AudioContainerSound sponsorDealSigned;
    public AudioContainerSound sponsorStamp;

    [Header("Tactics"), Space]
    public AudioContainerSoundArray tacticsAdjustMentality;
    public AudioContainerSound tacticsPlayerIsRemovedFromField;
    public AudioContainerSound tacticsTabPlayerSelected;
    public AudioContainerSound tacticsTabPlayerTabPlayerDeselected;
    public AudioContainerSound tacticsPlayerLineupStrengthIncreased;
    public AudioContainerSound tacticsPresetTacticsClickedBetter;
    public AudioContainerSound tacticsPresetTacticsClickedNotBetter;
    public AudioContainerSoundArray tacticsChangeToAttackStyle;

    [Header("Shop"), Space]
    public AudioContainerSound shopCreditsBought;

    [Header("Cash Buy"), Space]
    public AudioContainerSound cashInjectionBought;

    [Header("Cup"), Space]
    public AudioContainerSoundArray cupSwipe;

    [Header("Club"), Space]
    public AudioContainerSound clubStaffBoosterAdded;

    [Header("Inbox"), Space]
    public AudioContainerSound inboxClaimCredits;
    public AudioContainerSound inboxSendMessage;

    [Header("Animations"), Space]
    public AudioContainerSound animationBallControlled;
    public AudioContainerSound animationBallCaught;
    public AudioContainerSound animationBallPass;
    public AudioContainerSound animationBallKick;

    [Header("Minigame - Dribble"), Space]
    public AudioContainerSound miniGameStarted;
    public AudioContainerSoundArray miniGamePulseTabs;
    public AudioContainerSound miniGameDribblesEasy;
    public AudioContainerSound miniGameDibblesCloseSuccess;
    public AudioContainerSound miniGameTackled;
    public AudioContainerSound miniGameComplete;
    public AudioContainerSound miniGameSkipped;
}
