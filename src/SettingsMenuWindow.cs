/*
 * Settings window that locks the mansion and lowers the music cutoff while open, and restores both
 * on close. On start it shows the star tally, wires the sound toggle to the audio manager and
 * saved state, and counts taps on a trigger button to toggle a dev-mode window. Other public
 * methods handle a confirmed game reset, credits and opening social pages.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class SettingsMenuWindow : MenuWindow<SettingsMenuWindow>
{
  public const int DevModeTriggerTapCount = 10;

  public ToggleButtonSprite SoundToggle;

  public Text StarCompletionText;
  public GameObject StarDisplay;

  public Button DevModeTriggerButton;

  private IntReactiveProperty tapCountForDevMode = new IntReactiveProperty(0);

  public override void Open()
  {
    base.Open();

    MansionGameplayMenuWindow.Hide();

    Mansion.Lock();

    AudioManager.Instance.MasterMixerSetFloat("MusicCutoff", AudioManager.MixerMusicLowestCutOff);
  }

  public override void Close()
  {
    base.Close();

    Mansion.Unlock();

    AudioManager.Instance.MasterMixerSetFloat("MusicCutoff", AudioManager.MixerMusicHighestCutOff);
  }

  public void ResetGame()
  {
    GenericChoicePopupMenuWindow.Show(
      "Are you sure you want to delete all saved progress and start a new game?",
      (option) =>
      {
        if (option == 0)
        {
          // Option 0 is the first label, Yes. The base close skips this class's override, so the
          // mansion is not unlocked here; only the music cutoff is restored before the game
          // resets.
          base.Close();
          AudioManager.Instance.MasterMixerSetFloat("MusicCutoff", AudioManager.MixerMusicHighestCutOff);
          Game.Instance.Reset();
        }
      },
      new[] { "Yes", "No" }
    );
  }

  public void ShowCredits()
  {
    MenuWindow<CreditsMenuWindow>.Show();
  }

  public void OpenSocialPage(string name)
  {
    switch (name)
    {
      case "facebook":
        Application.OpenURL("https://www.facebook.com/examplegamepage/");
        break;
      case "instagram":
        Application.OpenURL("https://www.instagram.com/examplegamepage/");
        break;
    }
  }

  void Start()
  {
    int starsEarned = Mansion.Instance.EarnedStars;
    int totalStars = Mansion.Instance.TotalStars;

    if (starsEarned > 0)
    {
      StarCompletionText.text = string.Format("{0}<size=48>/{1}</size>", starsEarned, totalStars);
      // With 12 of 40 stars the text reads 12/40 with a smaller total, tinted 30% of the way from
      // white to the palette yellow.
      StarCompletionText.color = Color.Lerp(Color.white, GameColors.Yellow, starsEarned / (float)totalStars);
    }
    else
      StarDisplay.SetActive(false);

    SoundToggle.Initialize(SaveManager.GameState.AudioToggledOn, (value) =>
    {
      AudioManager.Instance.AudioToggleAction(value);
      SaveManager.GameState.AudioToggledOn = value;
    });

    // Each change of the tap counter is checked; reaching ten taps toggles the dev-mode window and
    // resets the count.
    tapCountForDevMode.Subscribe((x) =>
    {
      if (x >= DevModeTriggerTapCount)
      {
        if (MenuWindow<DevModeMenuWindow>.Visible)
          MenuWindow<DevModeMenuWindow>.Hide();
        else
          MenuWindow<DevModeMenuWindow>.Show();

        tapCountForDevMode.Value = 0;
      }
    }).AddTo(this);

    // Fires once the counter has stayed unchanged for half a second, so a pause between taps
    // starts the count over.
    tapCountForDevMode.Throttle(TimeSpan.FromSeconds(0.5f)).Subscribe((_) =>
    {
      tapCountForDevMode.Value = 0;
    }).AddTo(this);

    DevModeTriggerButton.onClick.AddListener(() =>
    {
      tapCountForDevMode.Value = tapCountForDevMode.Value + 1;
    });
  }
}
