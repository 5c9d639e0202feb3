/*
 * Builds arrest warrants in the warrant scene over the default case: choosing trait values in the
 * selector, keeping those choices across reloads, and issuing an order only when exactly one
 * suspect matches. Each test calls NewCase and loads the game scene first, so Core holds the case
 * before the warrant scene reads it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WarrantTests : Play
{
    /// <summary>
    /// The selector's children, in display order, are its choices.
    /// </summary>
    static GameObject[] Items(Warrant warrant) =>
        Enumerable.Range(0, warrant.selectorGroup.transform.childCount).Select(i => warrant.selectorGroup.transform.GetChild(i).gameObject).ToArray();

    [Fact]
    public void TheSelectorListsTheTraitValuesAndTheChoiceIsKept()
    {
        NewCase();
        Load<Core>("game");
        var warrant = Load<Warrant>("warrant");
        warrant.OpenSelector("hair");
        Assert.Equal("HAIR", warrant.textSelectorTitle.text);
        // A blank first entry comes before the trait values.
        Assert.Equal(new[] { "", "Black", "Blonde", "Brown", "Red" }, Items(warrant).Select(i => i.GetComponent<Text>().text));

        // Item 4 is Red.
        Items(warrant)[4].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Red", warrant.textSelectedHair.text);
        Assert.False(warrant.panelSelector.activeSelf);
        warrant.OpenSelector("hair");
        // Only the chosen item shows its check mark.
        Assert.Equal(new[] { false, false, false, false, true }, Items(warrant).Select(i => i.transform.Find("Image Checked").gameObject.activeSelf));

        // Back stores the choice in the static finalHair, which carries it into the next load of
        // the scene.
        warrant.Back();
        Engine.RunUntilIdle();
        Assert.Equal("Red", Warrant.finalHair);
        Assert.Equal("Red", Load<Warrant>("warrant").textSelectedHair.text);
    }

    /// <summary>
    /// Female, red hair and green eyes match one suspect using three fields; without eyes the order
    /// is incomplete, and male with black hair matches nobody. The message starts with the
    /// localized text followed by the suspect's name, or nothing.
    /// </summary>
    [Theory]
    [InlineData("Female", "Red", "Green", "warrant_success_p1", "Carmen Ortega", 3)]
    [InlineData("Female", "Red", "", "warrant_incomplete", "", 0)]
    [InlineData("Male", "Black", "", "warrant_no_result", "", 0)]
    public void AnOrderNeedsExactlyOneSuspect(string gender, string hair, string eyes, string message, string order, int fieldsUsed)
    {
        NewCase();
        Load<Core>("game");
        var warrant = Load<Warrant>("warrant");
        warrant.textSelectedGender.text = gender;
        warrant.textSelectedHair.text = hair;
        warrant.textSelectedEyes.text = eyes;
        warrant.GenerateOrder();
        Engine.RunUntilIdle();
        Assert.Equal("game", Scene);
        Assert.StartsWith(Language.GetString(message) + order, Text("txt_message"));
        Assert.Equal(order, Core.order_for);
        Assert.Equal(fieldsUsed, Core.warrantOptionsUsed);
    }

    [Fact]
    public void AnIssuedOrderIsNotReplacedAndLocksTheReward()
    {
        NewCase();
        Load<Core>("game");
        // Once an order exists, the reward clue button is locked and a new order neither replaces
        // it nor leaves the warrant scene.
        Core.order_for = "Carmen Ortega";
        var warrant = Load<Warrant>("warrant");
        Assert.False(Interactable("btn_reward_clue"));
        warrant.textSelectedGender.text = "Male";
        warrant.GenerateOrder();
        Engine.RunUntilIdle();
        Assert.Equal("warrant", Scene);
        Assert.Equal("Carmen Ortega", Core.order_for);
    }
}
