/*
 * Displays the word or word pair to draw, plays the ribbon's intro, success and skipped
 * animations, and judges the robot's guesses against the current words. Awake subscribes to the
 * skip and robot-guess events, and OnDestroy removes them. Animation events drive the flow: the
 * game-start and draw-again events open guessing, HandleRobotSays closes it on a correct guess,
 * and AnimEventChangeWords moves to the next pair from DrawingDataParse.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
using Core.Audio;
using UI;
using Core.Localisation;
using Assests.SDKManager.Scripts.Services.Extentions;
using Assests.SDKManager.Scripts.Services.HapticFeedback;

public class Ribbon : MonoBehaviour
{
    const string ANIM_RIBBONIIN = "RibbonIIn";
    const string ANIM_RIBBONSUCCESS = "RibbonSuccess";
    const string ANIM_RIBBONSKIPPED = "RibbonSkipped";
    const string ANIM_RIBBONLOOP = "RibbonLoop";
    const string ANIM_RIBBONINSINGLE = "RibbonInSingle";
    const string ANIM_RIBBONSUCCESSSINGLE = "RibbonSuccessSingle";
    const string ANIM_RIBBONSKIPPEDSINGLE = "RibbonSkippedSingle";
    const string ANIM_DEFAULT = "Default";
    const string ANIM_RIBBONLOOPSINGLE = "RibbonLoopSingle";
    const string ANIM_RIBBONTUTORIALSUCCESSSINGLE = "RibbonTutorialSuccessSingle";
    const string ANIM_RIBBONSUCCESSTUTORIAL = "RibbonSuccessTutorial";
    const string ANIM_TUTORIALRIBBONIN = "TutorialRibbonIn";
    const string ANIM_TUTORIALRIBBONINSINGLE = "TutorialRibbonInSingle";

    public UIAnimator m_uiAnimator;
    public Text m_word1Text;
    public Text m_word2Text;

    public Text m_word1BigText;
    public Text m_word2BigText;

    /// <summary>
    /// Index of the current pair in DrawingDataParse; only AnimEventChangeWords advances it.
    /// </summary>
    private int m_wordCount = 0;

    private DrawingDataParse.WordPair m_currentWordPair;

	private DrawingGuess m_machineThinksGuess;

    /// <summary>
    /// Opened by AnimEventGameStart or AnimEventCanDrawAgain and closed by a correct guess.
    /// HandleRobotSays ignores guesses while it is false.
    /// </summary>
    private bool m_canRecieveGuesses = false;

    private bool m_singleWord = false;
    private bool m_tutorial = false;

    public void Awake()
    {
        GameEvents.TriggerSkipWord += HandleTriggerSkipWord;
        GameEvents.RobotSays += HandleRobotSays;
    }

    public void OnDestroy()
    {
        GameEvents.TriggerSkipWord -= HandleTriggerSkipWord;
        GameEvents.RobotSays -= HandleRobotSays;
    }

    /// <summary>
    /// m_singleWord is OR'ed with the setting, so a single-word choice made by SetTutorial before
    /// Start survives. The intro animation depends on both m_singleWord and m_tutorial.
    /// </summary>
    void Start ()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        m_singleWord = m_singleWord || gameSettings.gameplay.singleWordOption;
        GrabNextWords();
        if(m_singleWord)
            m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_TUTORIALRIBBONINSINGLE : ANIM_RIBBONINSINGLE);
        else
            m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_TUTORIALRIBBONIN : ANIM_RIBBONIIN);
    }

    public void SetTutorial(bool singleWord)
    {
        m_singleWord = singleWord;
        m_tutorial = true;
    }

    /// <summary>
    /// Reopens guessing and reloads the pair at the current index without advancing it. It then
    /// plays the two-word tutorial intro whatever m_singleWord holds.
    /// </summary>
    public void PlayTutorial2()
    {
        AnimEventCanDrawAgain();
        GrabNextWords();

        m_uiAnimator.PlayAnimation(ANIM_TUTORIALRIBBONIN);
    }

    /// <summary>
    /// Plays the skipped animation for the current mode. Guessing stays open and the index is not
    /// changed here.
    /// </summary>
    private void HandleTriggerSkipWord()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        if(m_singleWord)
        {
            m_uiAnimator.PlayAnimation(ANIM_RIBBONSKIPPEDSINGLE);
        }
        else
        {
            m_uiAnimator.PlayAnimation(ANIM_RIBBONSKIPPED);
        }

    }

    public void AnimEventChangeWords()
    {
        m_wordCount++;
        GrabNextWords();

        GameEvents.SendClearRibbon();
    }

    public void DoTimerSound()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.COUNT_DOWN);
    }

    public void DoDrawSound()
    {
    }

    public void WordsInSound()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.WORDS_IN);
    }

    
    public void WordToBoardSound()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.WORDS_TO_BOARD);
    }

  

    /// <summary>
    /// Both texts are filled even in single-word mode. Each loaded word's TIMES_WORD_USED_ counter,
    /// keyed by word ID, rises by one, and the second word counts only in two-word mode. Reloading
    /// the same index, as PlayTutorial2 does, counts the words again.
    /// </summary>
    private void GrabNextWords()
    {
        DrawingDataParse.WordPair wordPair = DrawingDataParse.Instance.GetWordPair(m_wordCount);

        WordAccessor wordAccessor1 = WordsManager.Instance.GetWordAccessor(wordPair.word1);
        WordAccessor wordAccessor2 = WordsManager.Instance.GetWordAccessor(wordPair.word2);

        m_word1Text.text = TextManager.Get(wordAccessor1.m_localisationKey);
        m_word2Text.text = TextManager.Get(wordAccessor2.m_localisationKey);

        m_word1BigText.text = m_word1Text.text;
        m_word2BigText.text = m_word2Text.text;

        m_currentWordPair = wordPair;

        int timesWordUsed = SaveDataManager.GetInt("TIMES_WORD_USED_", wordAccessor1.m_wordID, 0);
        SaveDataManager.SetInt("TIMES_WORD_USED_", wordAccessor1.m_wordID, timesWordUsed + 1);

        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        if (!m_singleWord)
        {
            timesWordUsed = SaveDataManager.GetInt("TIMES_WORD_USED_", wordAccessor2.m_wordID, 0);
            SaveDataManager.SetInt("TIMES_WORD_USED_", wordAccessor2.m_wordID, timesWordUsed + 1);
        }

    }

    public void AnimEventGameStart()
    {
        m_canRecieveGuesses = true;
        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<HapticFeedbackManager>.Instance.ImpactLightHapticFeedback();

        GameEvents.SendGameStarted();
    }

    public void AnimEventCanDrawAgain()
    {
        m_canRecieveGuesses = true;
        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<HapticFeedbackManager>.Instance.ImpactLightHapticFeedback();

        GameEvents.SendNextWordStartedStarted();
    }

    /// <summary>
    /// Matching ignores case through ToLower, and in two-word mode either word counts as correct. A
    /// correct guess closes guessing before the success animation, so guesses are dropped until
    /// guessing reopens; a wrong guess only sends the incorrect event. A null guess throws on
    /// ToLower.
    /// </summary>
    private void HandleRobotSays(string guess)
    {
        if (m_canRecieveGuesses)
        {
            DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

            if (m_singleWord)
            {
                if (guess.ToLower() == m_currentWordPair.word1.ToLower())
                {
                    m_canRecieveGuesses = false;
                    m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_RIBBONTUTORIALSUCCESSSINGLE : ANIM_RIBBONSUCCESSSINGLE);
                    GameEvents.SendCorrectGuessEvent();
                }
                else
                {
                    GameEvents.SendIncorrectGuessEvent();
                }
            }
            else
            {
                if(guess.ToLower() == m_currentWordPair.word1.ToLower() || guess.ToLower() == m_currentWordPair.word2.ToLower())
                {
                    m_canRecieveGuesses = false;
                    m_uiAnimator.PlayAnimation(m_tutorial ? ANIM_RIBBONSUCCESSTUTORIAL : ANIM_RIBBONSUCCESS);
                    GameEvents.SendCorrectGuessEvent();
                }
                else
                {
                    GameEvents.SendIncorrectGuessEvent();
                }
            }


        }
    }
		
    /// <summary>
    /// Uses the same comparison as HandleRobotSays but sends no events, plays no animation and
    /// ignores whether guessing is open.
    /// </summary>
    public bool IsCorrectGuess(string guess)
    {

        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        if (m_singleWord)
        {
            if (guess.ToLower() == m_currentWordPair.word1.ToLower())
            {
                return true;
            }
        }
        else
        {
            if (guess.ToLower() == m_currentWordPair.word1.ToLower() || guess.ToLower() == m_currentWordPair.word2.ToLower())
            {
                return true;
            }
        }

        return false;

    }
}
