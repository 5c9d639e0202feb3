/*
 * Checks the options scene's language cycle and that each translation file covers every English
 * key.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests : Play
{
    [Fact]
    public void ChangeLanguageCyclesTheOptionsSceneThroughAllFour()
    {
        var options = Load<Options>("options");
        // The constructor in Play starts in English, so the presses go Spanish, Portuguese,
        // Chinese, then back to English after four.
        foreach (var (language, label) in new[] { ("Spanish", "IDIOMA: ESPAÑOL"), ("Portuguese", "IDIOMA: PORTUGUÊS"), ("Chinese", "语言: 中文"), ("English", "LANGUAGE: ENGLISH") })
        {
            options.ChangeLanguage();
            Assert.Equal(language, SaveDataEngine.GetLanguage());
            Assert.Equal(label, Text("txt_language"));
        }
    }

    [Fact]
    public void EveryLanguageHoldsEveryKeyOfEnglish()
    {
        var keys = Resources.Load<TextAsset>("Languages/English").text.Split('\n')
            .Where(line => line.Contains('=') && !line.StartsWith("#")).Select(line => line.Split('=')[0]).ToList();
        foreach (var language in new[] { "Spanish", "Portuguese", "Chinese" })
        {
            Language.SetLanguage(language);
            Assert.Equal(language, Language.currentLanguage);
            // GetString handing back the key itself counts as a missing translation.
            Assert.DoesNotContain(keys, key => Language.GetString(key) == key);
        }
    }
}
