/*
 * Checks two button flows through the Play helpers: Escape in the main menu raises a quit prompt
 * whose yes quits, and the warrant's reward reveals one of the suspect's traits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests : Play
{
    [Fact]
    public void EscapeInTheMainMenuAsksAndYesQuits()
    {
        Load<MainMenu>("main_menu");
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();

        // The prompt is a prefab copy, hence the (Clone) suffix. GameObject.Find here makes an
        // object when none exists, so a missing prompt fails the title check instead of throwing.
        var box = GameObject.Find("messageBox(Clone)").GetComponent<MessageBox>();
        Assert.Equal("QUIT", box.transform.Find("txt_title").GetComponent<Text>().text);
        Assert.False(Engine.QuitRequested);
        box.ButtonYes();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheRewardRevealsOneTraitAndLocksIt()
    {
        var suspect = NewCase().suspect;
        var warrant = Load<Warrant>("warrant");

        warrant.GetReward();
        // The reward button stays locked while the reveal runs and is unlocked once it has
        // finished.
        Assert.False(GameObject.Find("btn_reward_clue").GetComponent<Button>().interactable);
        Engine.RunUntilIdle();

        // Each entry pairs a trait's shown text, its button and the suspect's true value.
        var traits = new[] { (warrant.textSelectedGender, warrant.buttonGender, suspect.genre), (warrant.textSelectedHair, warrant.buttonHair, suspect.hair),
            (warrant.textSelectedEyes, warrant.buttonEyes, suspect.eye_color), (warrant.textSelectedWriter, warrant.buttonWriter, suspect.favorite_writer),
            (warrant.textSelectedPainter, warrant.buttonPainter, suspect.favorite_painter) };
        var revealed = traits.Where(t => t.Item1.text != string.Empty).ToList();
        Assert.Single(revealed);
        Assert.Equal(revealed[0].Item3, revealed[0].Item1.text);
        Assert.False(revealed[0].Item2.GetComponent<Button>().interactable);
        // Only the revealed trait's button is locked; the other four stay usable.
        Assert.Equal(4, traits.Count(t => t.Item2.GetComponent<Button>().interactable));
        Assert.True(GameObject.Find("btn_reward_clue").GetComponent<Button>().interactable);
    }
}
