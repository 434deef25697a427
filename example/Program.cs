// Plays the Unity host's part for the tutorial scene: builds the scene as the engine would load it,
// sends Awake, Start and OnGUI, and turns each line of standard input into a click or a drag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the scene, whose constructor already sends Awake and Start, prints what a player first
// sees, then hands each input line to Do.
TutorialScene scene = new TutorialScene();
scene.Show();
string line;
// The loaded-scene check runs before ReadLine, so once a command loads a scene no further line is
// read; the stub's LoadScene only records the index, and this check is what ends the run. End of
// input ends it too.
while (SceneManager.loadedSceneIndex < 0 && (line = Console.ReadLine()) != null)
{
    scene.Do(line);
}

public class TutorialScene
{
    /// <summary>
    /// Lower bound of each of the three columns and rows of the 512-pixel strike zone, the same
    /// bounds SetStrikeZone uses: 0-170, 171-340 and 341-511.
    /// </summary>
    private static readonly int[] cellStarts = { 0, 171, 341 };

    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public readonly TutorialController controller;
    public readonly SpriteRecolor strikeZone;
    public readonly GameObject[] tutCards = new GameObject[6];
    private readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    public TutorialScene()
    {
        controller = new GameObject("tutorial").AddComponent<TutorialController>();
        // Each non-public GameObject field of TutorialController gets a new object named after the
        // field. Every name looked up in objects below (panels, hand, plPanel, field and so on)
        // therefore has to be such a field, or the indexer throws KeyNotFoundException.
        foreach (FieldInfo field in typeof(TutorialController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(controller, Create(field.Name, null));
            }
        }
        // Texts and Back/Next buttons go under their panel, so hiding a panel hides them too
        // through activeInHierarchy.
        foreach (string name in new[] { "tutText", "tutNextButton", "tutPrevButton" })
        {
            objects[name + "1"].transform.SetParent(objects["tutPanel1"].transform);
            objects[name + "2"].transform.SetParent(objects["tutPanel2"].transform);
        }
        objects["innButton"].transform.SetParent(objects["innPanel"].transform);
        // These objects start hidden, and so does anything parented under them; buttons not listed
        // here, such as innButton and button, can be clicked from the first command.
        foreach (string name in "tutPanel1 tutPanel2 tutPrevButton1 tutPrevButton2 panel result button2 hittext hitzone1 hitzone2 hitcontinue next field".Split(' '))
        {
            objects[name].SetActive(false);
        }

        // The buttons' labels and OnClick wiring.
        var wiring = new (string button, string label, Action onClick)[]
        {
            ("innButton", "Play", controller.closeInnPanel),
            ("tutNextButton1", "Next", controller.nextStep),
            ("tutNextButton2", "Next", controller.nextStep),
            ("next", "Next", controller.nextStep),
            ("tutPrevButton1", "Back", controller.backStep),
            ("tutPrevButton2", "Back", controller.backStep),
            ("button", "Confirm", controller.UpdateGame),
            ("button2", "Continue", controller.OnHit),
            ("hitcontinue", "Confirm", controller.runBases),
        };
        foreach (var (button, label, onClick) in wiring)
        {
            objects[button].GetComponent<Text>().text = label;
            buttons[button] = onClick;
        }

        Sprite[] baseImages = new Sprite[8];
        for (int i = 0; i < baseImages.Length; i++)
        {
            // Missing art: a blank placeholder, named after the runners on base it stands for.
            baseImages[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0));
            baseImages[i].name = "bases" + i;
        }
        Set("baseImages", baseImages);

        // The batting card can be dragged from the start; the tutorial cards are locked until unlocked.
        Transform hand = objects["hand"].transform;
        // Only this card gets a DraggableTut at build time. Its tutController is the controller's
        // own object, where OnEndDrag looks up the TutorialController to report a drop.
        Create("card", hand).AddComponent<DraggableTut>().tutController = controller.gameObject;
        for (int i = 0; i < tutCards.Length; i++)
        {
            tutCards[i] = Create("card" + (i + 1), hand);
            // card1 to card6 start grey and without a drag handler, so Drag refuses them;
            // TutorialTests counts a card as unlocked once it has a DraggableTut and a white
            // colour.
            tutCards[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }
        Set("tutCards", tutCards);

        strikeZone = Create("strikezone", null).AddComponent<SpriteRecolor>();
        SetStrikeZone("000000000");

        // Every Awake runs before any Start, as in Unity; ScriptTests shows Awake setting
        // TutorialScript.control, which Do and Show rely on.
        Send(new GameObject("playerData").AddComponent<TutorialScript>(), "Awake");
        Send(controller, "Start");
    }

    // Unity sends Awake, Start and OnGUI to a component by name.
    public static void Send(Component component, string message)
    {
        // Private methods are found too. The method must take no parameters, and a missing one
        // makes GetMethod return null, so the call throws.
        component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(component, null);
    }

    private void Set(string field, object value)
    {
        typeof(TutorialController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, value);
    }

    /// <summary>
    /// Besides the Transform the GameObject constructor adds, every scene object gets an Image and
    /// a Text, so GetComponent for either never gives null for them; a repeated name replaces the
    /// earlier dictionary entry.
    /// </summary>
    private GameObject Create(string name, Transform parent)
    {
        GameObject created = new GameObject(name);
        created.AddComponent<Image>();
        created.AddComponent<Text>();
        created.transform.SetParent(parent);
        objects[name] = created;
        return created;
    }

    public void Do(string line)
    {
        // Only spaces split words, and runs of them give no empty words. An empty line gives the
        // empty first word, which matches no case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            // Button names are tried first and only when they stand alone; followed by more words,
            // a button name is an unknown command.
            case string button when buttons.ContainsKey(button) && words.Length == 1:
                if (objects[button].activeInHierarchy)
                {
                    buttons[button]();
                }
                else
                {
                    Console.WriteLine(button + " is not shown and can't be clicked");
                }
                break;
            case "save" when words.Length == 1:
                TutorialScript.control.Save();
                break;
            case "load" when words.Length == 1:
                TutorialScript.control.Load();
                break;
            case "health" when words.Length == 2 && float.TryParse(words[1], out float health):
                TutorialScript.control.health = health;
                break;
            case "experience" when words.Length == 2 && float.TryParse(words[1], out float experience):
                TutorialScript.control.experience = experience;
                break;
            case "drag" when words.Length == 3:
                Drag(words[1], words[2]);
                break;
            // Example: 'recolor 100010000 5' rebuilds the zone with cells 0 and 4 blue, calls
            // UpdateTexture(5) and prints the samples. Only the string's length is checked; any
            // character other than 1 leaves a cell white.
            case "recolor" when words.Length == 3 && words[1].Length == 9 && int.TryParse(words[2], out int color):
                SetStrikeZone(words[1]);
                strikeZone.UpdateTexture(color);
                ShowStrikeZone();
                break;
            case "heatmap" when words.Length == 2 && int.TryParse(words[1], out int map):
                strikeZone.UpdateHeatmap(map);
                ShowStrikeZone();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        Show();
    }

    // The pointer takes the card through its drag handler to the zone and lets go there.
    private void Drag(string cardName, string zoneName)
    {
        objects.TryGetValue(cardName, out GameObject card);
        objects.TryGetValue(zoneName, out GameObject zone);
        if (card == null || !card.activeInHierarchy || card.GetComponent<IBeginDragHandler>() == null)
        {
            Console.WriteLine(cardName + " can't be dragged");
            return;
        }
        PointerEventData pointer = new PointerEventData();
        // Beginning the drag first stops the card from blocking the pointer, so 'drag card1 card1'
        // finds no zone and the card goes back to its hand.
        card.GetComponent<IBeginDragHandler>().OnBeginDrag(pointer);
        // Only a shown object that blocks the pointer can be under it.
        if (zone != null && zone.activeInHierarchy && zone.GetComponent<Image>().raycastTarget)
        {
            pointer.pointerEnter = zone;
        }
        // pointer.position stays at (0, 0), so OnDrag moves the card there. The card also needs
        // drag and end-drag handlers, or GetComponent gives null and this throws.
        card.GetComponent<IDragHandler>().OnDrag(pointer);
        card.GetComponent<IEndDragHandler>().OnEndDrag(pointer);
    }

    // A new white strike zone whose cells with a 1 digit, row by row from y 0, are blue.
    private void SetStrikeZone(string cells)
    {
        Texture2D texture = new Texture2D(512, 512);
        for (int y = 0; y < 512; y++)
        {
            for (int x = 0; x < 512; x++)
            {
                // Worked example: x 200 and y 400 give row offset 6 (y at least 341) plus column 1
                // (x from 171 to 340). That is cell 7, so cells[7] colours the pixel; the string
                // needs at least nine characters.
                int cell = (y < 171 ? 0 : y < 341 ? 3 : 6) + (x < 171 ? 0 : x < 341 ? 1 : 2);
                texture.SetPixel(x, y, cells[cell] == '1' ? Color.blue : Color.white);
            }
        }
        Image image = strikeZone.GetComponent<Image>();
        image.sprite = Sprite.Create(texture, new Rect(0, 0, 512, 512), new Vector2(0, 1));
        image.sprite.name = "strikezone";
    }

    private void ShowStrikeZone()
    {
        Sprite sprite = strikeZone.GetComponent<Image>().sprite;
        string Pixel(int x, int y)
        {
            Color c = sprite.texture.GetPixel(x, y);
            return $"{c.r:0.##},{c.g:0.##},{c.b:0.##},{c.a:0.##}";
        }
        Console.WriteLine(sprite.name + ", each cell's centre / border as r,g,b,a:");
        foreach (int y in cellStarts)
        {
            // Rows print from y 0 upward. On both axes, the centres are 85, 256 and 426 and the
            // border samples are 5, 176 and 346.
            Console.WriteLine(string.Join("   ", cellStarts.Select(x => Pixel(x + 85, y + 85) + " / " + Pixel(x + 5, y + 5))));
        }
    }

    // What a player sees: the texts of the shown objects, the field, the cards in each zone and the
    // GUI labels; or the scene that was loaded.
    public void Show()
    {
        if (SceneManager.loadedSceneIndex >= 0)
        {
            Console.WriteLine("scene " + SceneManager.loadedSceneIndex + " loaded");
            return;
        }
        // Objects with empty text are skipped, so a shown button appears through its label.
        foreach (GameObject shown in objects.Values.Where(o => o.activeInHierarchy && o.GetComponent<Text>().text != ""))
        {
            Console.WriteLine(shown.name + ": " + shown.GetComponent<Text>().text);
        }
        Sprite field = objects["field"].GetComponent<Image>().sprite;
        Console.WriteLine("field: " + (field == null ? "no sprite" : field.name));
        Console.WriteLine(string.Join(", ", new[] { "hand", "plPanel", "hitzone1" }.Select(zone => zone + " " + objects[zone].transform.childCount + " cards")));
        // GUI.Label in the stub writes each label as a line; a null control makes this throw.
        Send(TutorialScript.control, "OnGUI");
        Console.WriteLine();
    }
}
