/*
 * Runs the scripted tutorial as a state machine keyed on tutStep, which indexes the 15 entries of
 * tutTexts. Buttons and DraggableTut cards call nextStep, backStep, UpdateGame, OnHit, runBases
 * and dropCard, and each gameplay callback acts only at its matching step, toggling panels,
 * showing results and unlocking cards. The hit is scripted as a double: runBases puts one runner
 * on second and updateBaseImage shows that state. Stepping forward past the last text loads scene
 * 0.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class TutorialController : MonoBehaviour
{

    [SerializeField]
    private GameObject panel, plPanel, hand, move, button, button2, field, next,
                       result, hittext, status, hitzone1, hitzone2, hitcontinue;
    [SerializeField]
    private Sprite[] baseImages;
    [SerializeField]
    private GameObject innPanel, innButton, innMarker, tutText1, tutText2, tutPanel1, tutPanel2, 
                       tutNextButton1, tutPrevButton1, tutNextButton2, tutPrevButton2;
    [SerializeField]
    private GameObject[] tutCards; 
    /// <summary>
    /// numDropped starts at -1 so that the first dropCard call produces index 0.
    /// </summary>
    private int numDropped = -1, playerScore, aiScore, strikes, outs, inning = 1, max_innings = 9, tutStep;
    /// <summary>
    /// One char per base, in the order first, second, third; '1' marks a runner and '0' an empty
    /// base.
    /// </summary>
    private char[] bases = {'0', '0', '0'};
    private string[] tutTexts = {"In this game each player's deck consists of 14 cards and for each at bat you will draw a new hand of 7 cards as shown below.",
                            "Each turn, you and your opponent each play a card, with the fielding team's card representing the strike and the batting team's card representing a swing.",
                            "Each card depicts the strikezone with the colored or shaded area representing the area targeted by the swing or pitch.",
                            "You're up to bat. Let's try to swing for the fences. Drag the leftmost card in your hand (below) to the playzone (left) and hit 'Confirm' to lock in your selection.",
                            "Congrats, you managed to hit the pitch. This is because there is overlap between the area targeted by the pitch and the swing.",
                            "If there was no overlap then it would count as a strike and you would continue swinging with the same hand until you got a hit or three strikes.",
                            "Next we need to see how far the ball will go. Hit the 'Continue' button and we will go over how bases are earned.",
                            "Now in this second phase each player will play a set of four cards. Let's do this now by dragging the leftmost card in your hand to the zone at the top of the screen four times, then hit 'Confirm'.",
                            "Now that each player has revealed their four cards we resolve each vertical pair from left to right using the same system of overlap.",
                            "If the first (leftmost) pair of cards results in a 'strike' then the result would be an out, representing a pop fly or a ground out.",
                            "Here the first two pairs are both 'hits' and the third is a 'strike', so this counts as a double (two bases run) even though the fourth pair is a 'hit'.",
                            "If the third pair was a 'hit' instead we would have successfully knocked it out of the park with a home run.",
                            "Lastly let's take a quick look at the right side. The baseball diamond indicates where runners are on base with a yellow circle.",
                            "In the top right we can see the current score (player - opponent), and the current number of strikes and outs. The inning is the top of ('^') the first.",
                            "That covers all of the mechanics of Baseball W.A.R., hit next to return to the menu and try a full game."};

    // Start is called before the first frame update
    void Start()
    {
        updateScore();
    }

    // Updates the current score for the player to see
    private void updateScore()
    {
        status.GetComponent<Text>().text = "Score: " + playerScore + " - " + aiScore + "\nStrikes: " + strikes + "\nOuts: " + outs;
    }

    public void UpdateGame()
    {
        // Runs only while step 3 (the drag-and-confirm instruction) is active and a card sits in
        // plPanel; it shows a Hit result, switches to the second text panel and advances to step
        // 4.
        if(plPanel.transform.childCount > 0 && tutStep == 3)
        {
            panel.SetActive(true);
            button.SetActive(false);
            result.SetActive(true);
            result.GetComponent<Text>().text = "Hit!";
            button2.SetActive(true);
            tutPanel1.SetActive(false);
            tutPanel2.SetActive(true);
            nextStep();
            
        }
    }

    // Gives hit screen output
    public void OnHit()
    {
        // Acts only at step 6. It swaps the at-bat view for the hit zone, advances to step 7,
        // hides the back button on that panel and makes tutCards[0] draggable, setting its
        // controller and a white tint.
        if(tutStep == 6)
        {
            plPanel.SetActive(false);
            panel.SetActive(false);
            button2.SetActive(false);
            result.SetActive(false);
            hitzone1.SetActive(true);
            hitcontinue.SetActive(true);
            tutPanel1.SetActive(true);
            tutPanel2.SetActive(false);
            nextStep();
            tutPrevButton1.SetActive(false);
            tutCards[0].AddComponent<DraggableTut>();
            tutCards[0].GetComponent<DraggableTut>().tutController = this.gameObject;
            tutCards[0].GetComponent<Image>().color = Color.white;
        }
    }
    //called from dragged card onenddrag handler to check if its over a field drop zone
    public void runBases()
    {
        // Four children in hitzone1 means all four cards have been placed; the result is then
        // shown and the tutorial advances to step 8.
        if (hitzone1.transform.childCount == 4)
        {
            hitzone2.SetActive(true);
            hittext.SetActive(true);
            int run = 2;
               
            advanceRunners(run);
            updateBaseImage();
            next.SetActive(true);
            tutPanel2.SetActive(true);
            tutPanel1.SetActive(false);
            nextStep();
            tutPrevButton2.SetActive(false);
            tutNextButton2.SetActive(true);
            hitcontinue.SetActive(false);
        }
    }

    private void advanceRunners(int run)
    {
        // Whatever run holds, this leaves only second base occupied and the label reading Double,
        // matching the tutorial text for this step.
        bases[0] = '0';
        bases[1] = '1';
        bases[2] = '0'; 
        hittext.GetComponent<Text>().text = "Double";
    }

    public void closeInnPanel()
    {
        // While inning is within max_innings, it reopens the tutorial and reshows the text for the
        // current tutStep; past that, it returns to scene 0.
        if (inning <= max_innings)
        {
            innPanel.SetActive(false);
            tutPanel1.SetActive(true);
            field.SetActive(true);
            tutText1.GetComponent<Text>().text = tutTexts[tutStep];
        }
        else
        {
            SceneManager.LoadScene(0); // once max innings reached return to menu
        }
    }

    private void updateBaseImage()
    {
        // The three bases form a bitmask with weights 1, 2 and 4, so baseImages needs 8 sprites;
        // {'0', '1', '0'} selects index 2.
        int first = 1 * (int)Char.GetNumericValue(bases[0]);
        int second = 2 * (int)Char.GetNumericValue(bases[1]);
        int third = 4 * (int)Char.GetNumericValue(bases[2]);

        field.GetComponent<Image>().sprite = baseImages[first + second + third];
    }

    public void nextStep()
    {
        // Below 14 it advances; at 14, the last text, another press loads scene 0.
        if(tutStep < 14)
        {
            if(tutStep == 8)
            {
                tutNextButton1.SetActive(false);
                tutPrevButton1.SetActive(false);
            }
            else
            {
                tutPrevButton1.SetActive(true);
                tutPrevButton2.SetActive(true);
            }
            tutStep += 1;
            // Steps 0 to 3 and step 7 show their text in the first panel and all other steps in
            // the second, matching which panel the gameplay callbacks enable.
            if (tutStep < 4 || tutStep == 7)
            {
                tutText1.GetComponent<Text>().text = tutTexts[tutStep];
            }
            else
            {
                tutText2.GetComponent<Text>().text = tutTexts[tutStep];
            }
            // At steps 3 and 6 the Next button is hidden, so the player must drag a card or press
            // Continue, which move on through UpdateGame and OnHit instead.
            if (tutStep == 3)
            {
                tutNextButton1.SetActive(false);
            }
            if (tutStep == 4)
            {
                tutPrevButton2.SetActive(false);
            }
            if(tutStep == 6)
            {
                tutNextButton2.SetActive(false);
            }
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    public void backStep()
    {
        // Text is routed by tutStep < 4 alone, so stepping back to 7 writes to the second panel's
        // text.
        tutStep -= 1;
        if (tutStep < 4)
        {
            tutText1.GetComponent<Text>().text = tutTexts[tutStep];
        }
        else
        {
            tutText2.GetComponent<Text>().text = tutTexts[tutStep];
        }
        tutNextButton1.SetActive(true);
        tutNextButton2.SetActive(true);
        // Steps 0, 4 and 8 start sections, so the back buttons are hidden there and backStep can't
        // leave a section.
        if(tutStep == 0 || tutStep == 4 || tutStep == 8)
        {
            tutPrevButton1.SetActive(false);
            tutPrevButton2.SetActive(false);
        }
    }

    public void dropCard()
    {
        // The counter grows on every call. With tutStep past 6, a call that brings it to 1, 2 or 3
        // unlocks the card at that index, while index 0 is unlocked by OnHit.
        numDropped += 1;
        if(tutStep > 6 && numDropped < 4)
        {
            tutCards[numDropped].AddComponent<DraggableTut>();
            tutCards[numDropped].GetComponent<Image>().color = Color.white;
            tutCards[numDropped].GetComponent<DraggableTut>().tutController = this.gameObject;
        }
    }
}
