/*
 * Covers the main menu's first-run setup and migration of old saves, the options actions, the
 * profile figures and AnimationStop's sounds. Each test begins from the empty PlayerPrefs and
 * English language set by Play, loads a scene with Load, then reads labels by object name or
 * PlayerPrefs directly.
 */
using System.Globalization;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TheMenuTakesTheDeviceLanguageAndUpdatesAnOldSave()
    {
        var culture = CultureInfo.CurrentCulture;
        // With no language saved, the menu picks its language from the current culture, so Spanish
        // is expected here.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            // An old text status is turned into a numeric rank and its key removed; "Detective
            // estrella" maps to Ace_Detective.
            PlayerPrefs.SetString("agent_status", "Detective estrella");
            Load<MainMenu>("main_menu");
            Assert.Equal("Spanish", SaveDataEngine.GetLanguage());
            Assert.Equal("AGENTES DEL MUNDO", Text("txt_subtitle"));
        }
        finally
        {
            // The culture is restored before the asserts so a failure cannot leak Spanish into
            // later tests.
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal((int)AgentRanks.Ace_Detective, SaveDataEngine.GetAgentRank());
        Assert.False(PlayerPrefs.HasKey("agent_status"));
        // A first run also records the app version and turns sounds on.
        Assert.Equal(StaticCommon.APP_VERSION, PlayerPrefs.GetString("app_version"));
        Assert.Equal(1, PlayerPrefs.GetInt("sounds"));
    }

    [Fact]
    public void ASavedLanguageAndSoundStayAndAnUnknownOldRankIsOnlyDropped()
    {
        SaveDataEngine.SetLanguage("Portuguese");
        PlayerPrefs.SetInt("sounds", 0);
        SaveDataEngine.SetAgentRank(3);
        // "Chief" is not mapped, so the saved rank 3 stays and the old key is still deleted.
        PlayerPrefs.SetString("agent_status", "Chief");
        Load<MainMenu>("main_menu");
        Assert.Equal("AGENTES DO MUNDO", Text("txt_subtitle"));
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
        Assert.Equal(3, SaveDataEngine.GetAgentRank());
        Assert.False(PlayerPrefs.HasKey("agent_status"));
    }

    [Fact]
    public void OptionsToggleSoundDeleteTheProfileOnTheSecondPressAndRestoreTheTutorial()
    {
        SaveDataEngine.SetAgentName("Bond");
        SaveDataEngine.SetTotalCases(3);
        PlayerPrefs.SetInt("tutorial_done", 1);
        var options = Load<Options>("options");
        Assert.Equal("SOUND ON", Text("txt_sounds"));
        options.EnableDisableSounds();
        Assert.Equal("SOUND OFF", Text("txt_sounds"));
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));

        // The first press only asks for confirmation; the name survives until the second press
        // clears it and the case count.
        options.DeleteAgentProfile();
        Assert.Equal("ARE YOU SURE?", Text("txt_delete_agent"));
        Assert.Equal("Bond", SaveDataEngine.GetAgentName());
        options.DeleteAgentProfile();
        Assert.False(PlayerPrefs.HasKey("agent_name"));
        Assert.Equal(0, SaveDataEngine.GetTotalCases());
        Assert.False(Interactable("btn_delete_agent"));

        options.RestoreTutorial();
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial_done"));
        Assert.False(Interactable("btn_restore_tutorial"));
    }

    [Fact]
    public void TheEasterEggShowsOnlyInChinese()
    {
        var options = Load<Options>("options");
        options.ShowEasterEgg();
        Assert.False(options.easterEgg.gameObject.activeSelf);
        // Three presses from English reach Chinese, the only language in which the easter egg
        // appears.
        options.ChangeLanguage();
        options.ChangeLanguage();
        options.ChangeLanguage();
        options.ShowEasterEgg();
        Assert.True(options.easterEgg.gameObject.activeSelf);
    }

    [Fact]
    public void TheProfileReportsTheFiguresAndWholeHoursPerCase()
    {
        var profile = Load<Profile>("profile");
        // With no cases the average shows 0 instead of dividing by zero.
        Assert.Equal("0 h per case", profile.txtAverageTime.text);

        SaveDataEngine.SetAgentName("Bond");
        SaveDataEngine.SetAgentRank(2);
        SaveDataEngine.SetTotalCases(4);
        SaveDataEngine.SetSolvedCases(3);
        // 10 hours over 4 cases is 2.5, shown as "2 h per case" because only whole hours are kept;
        // rank 2 displays as "Rookie".
        SaveDataEngine.SetTotalTime(10);
        SaveDataEngine.SetGoldMedals(2);
        profile = Load<Profile>("profile");
        Assert.Equal(new[] { "Bond", "Rookie", "4", "3", "10 h", "2 h per case", "2" },
            new[] { profile.txtName, profile.txtRank, profile.txtTotalCases, profile.txtSolvedCases, profile.txtTotalTime, profile.txtAverageTime, profile.txtGoldMedals }
                .Select(t => t.text));
    }

    [Fact]
    public void AnimationSoundsPlayOnlyWithSoundOnAndStopHidesTheObject()
    {
        var animation = new GameObject("plane").AddComponent<AnimationStop>();
        var sources = animation.GetComponents<AudioSource>();
        // The sounds key is absent after DeleteAll, so nothing plays until it is set to 1.
        animation.PlaySound();
        Assert.False(sources[0].isPlaying);

        PlayerPrefs.SetInt("sounds", 1);
        animation.PlaySound();
        animation.PlayFinalSound();
        // PlaySound uses the first AudioSource and PlayFinalSound the second.
        Assert.True(sources[0].isPlaying && sources[1].isPlaying);
        animation.StopSound();
        Assert.False(sources[0].isPlaying);
        animation.Stop();
        Assert.False(animation.gameObject.activeSelf);
    }
}
