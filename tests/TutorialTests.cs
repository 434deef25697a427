/*
 * Plays the tutorial through TutorialScene.Do as input lines would, checking texts, which objects
 * are shown, how cards unlock and the final scene load. Each test builds a new scene. tutTexts is
 * read from the controller by reflection, so expectations follow whatever texts it holds.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    private readonly TutorialScene scene;
    private readonly string[] tutTexts;

    public TutorialTests()
    {
        // The loaded index is static and the walk-through sets it to 0, so it is reset before each
        // scene is built.
        SceneManager.loadedSceneIndex = -1;
        scene = new TutorialScene();
        tutTexts = (string[])typeof(TutorialController).GetField("tutTexts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.controller);
    }

    private void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            scene.Do(command);
        }
    }

    private string Text(string name)
    {
        return scene.objects[name].GetComponent<Text>().text;
    }

    private bool Shown(string name)
    {
        return scene.objects[name].activeInHierarchy;
    }

    private bool Unlocked(int card)
    {
        // Unlocked needs both a drag handler and an exactly white colour; the scene creates these
        // cards grey and without one.
        return scene.tutCards[card].GetComponent<DraggableTut>() != null && scene.tutCards[card].GetComponent<Image>().color.Equals(Color.white);
    }

    [Fact]
    public void WalkThroughEndsInTheMenu()
    {
        Do("innButton");
        Assert.Equal(tutTexts[0], Text("tutText1"));
        Assert.Equal("Score: 0 - 0\nStrikes: 0\nOuts: 0", Text("status"));
        // From text 0, three Next clicks reach text 3, where Next is no longer shown.
        Do("tutNextButton1", "tutNextButton1", "tutNextButton1");
        Assert.Equal(tutTexts[3], Text("tutText1"));
        Assert.False(Shown("tutNextButton1"));

        Do("drag card plPanel", "button");
        Assert.Equal("Hit!", Text("result"));
        Assert.Equal(tutTexts[4], Text("tutText2"));
        Do("tutNextButton2", "tutNextButton2", "button2");
        Assert.Equal(tutTexts[7], Text("tutText1"));
        Assert.True(Shown("hitzone1"));
        Assert.True(Unlocked(0));
        // Dropping card1, card2 and card3 unlocks card2, card3 and card4 in turn; dropping card4
        // leaves card5 locked.
        for (int card = 0; card < 4; card++)
        {
            Assert.False(Unlocked(card + 1));
            Do("drag card" + (card + 1) + " hitzone1");
            Assert.Equal(card < 3, Unlocked(card + 1));
        }
        Assert.Equal(4, scene.objects["hitzone1"].transform.childCount);

        Do("hitcontinue");
        Assert.Equal("Double", Text("hittext"));
        Assert.Equal("bases2", scene.objects["field"].GetComponent<Image>().sprite.name);
        Assert.Equal(tutTexts[8], Text("tutText2"));
        // Six Next clicks go from text 8 to text 14, and one more loads scene 0.
        for (int step = 8; step < 14; step++)
        {
            Do("tutNextButton2");
        }
        Assert.Equal(tutTexts[14], Text("tutText2"));
        Assert.Equal(-1, SceneManager.loadedSceneIndex);
        Do("tutNextButton2");
        Assert.Equal(0, SceneManager.loadedSceneIndex);
    }

    [Fact]
    public void StepsWaitForTheirCardsAndStopAtSectionStarts()
    {
        Do("innButton", "tutNextButton1", "tutPrevButton1");
        Assert.Equal(tutTexts[0], Text("tutText1"));
        Assert.False(Shown("tutPrevButton1"));

        // Confirm with no card in the play panel changes nothing.
        Do("tutNextButton1", "tutNextButton1", "tutNextButton1", "button");
        Assert.False(Shown("result"));
        Assert.False(Shown("tutPanel2"));

        Do("drag card plPanel", "button", "tutNextButton2", "tutPrevButton2");
        Assert.Equal(tutTexts[4], Text("tutText2"));
        Assert.False(Shown("tutPrevButton2"));

        // Released over nothing or its own hand, a card goes back to the hand and unlocks nothing;
        // a locked card does not move.
        Do("tutNextButton2", "tutNextButton2", "button2", "drag card1 none", "drag card1 hand", "drag card2 hitzone1");
        // 'none' names no object, so card1 is released over nothing. Both that release and the one
        // over hand leave card1 in the hand.
        Assert.Same(scene.objects["hand"].transform, scene.tutCards[0].transform.parent);
        Assert.False(Unlocked(1));
        Assert.Same(scene.objects["hand"].transform, scene.tutCards[1].transform.parent);

        // Confirm with fewer than four cards in the hit zone changes nothing.
        Do("drag card1 hitzone1", "drag card2 hitzone1", "drag card3 hitzone1", "hitcontinue");
        Assert.False(Shown("hittext"));
        Assert.Equal(tutTexts[7], Text("tutText1"));

        // From text 10, two Back clicks return to text 8, the text shown after hitcontinue, and
        // Back is hidden there.
        Do("drag card4 hitzone1", "hitcontinue", "tutNextButton2", "tutNextButton2", "tutPrevButton2", "tutPrevButton2");
        Assert.Equal(tutTexts[8], Text("tutText2"));
        Assert.False(Shown("tutPrevButton2"));
    }
}
