/*
 * Tests SpriteRecolor and TutorialScript on their own, without TutorialScene. Recolouring and
 * heatmaps are checked pixel by pixel on a hand-built 512 by 512 zone. The player data is checked
 * for a single instance, a save and load round trip through fresh folders, and its OnGUI lines.
 * The tests run one at a time because they share static state.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (TutorialScript.control, the loaded scene, the data path).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    private static readonly Color orange = new Color(1f, 0.4f, 0f);

    // A strike zone whose texture is green, with the sample pixels of the given cells blue.
    private static SpriteRecolor StrikeZone(params int[] blueCells)
    {
        Texture2D texture = new Texture2D(512, 512);
        for (int y = 0; y < 512; y++)
        {
            for (int x = 0; x < 512; x++)
            {
                texture.SetPixel(x, y, Color.green);
            }
        }
        // Each sample falls in the first, second or third column or row; cell % 3 picks x and cell
        // / 3 picks y, so cell 4 marks (250, 250) and cell 8 marks (420, 420).
        int[] samples = { 100, 250, 420 };
        foreach (int cell in blueCells)
        {
            texture.SetPixel(samples[cell % 3], samples[cell / 3], Color.blue);
        }
        GameObject zone = new GameObject("strikezone");
        zone.AddComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, 512, 512), new Vector2(0, 1));
        zone.GetComponent<Image>().sprite.name = "zone";
        return zone.AddComponent<SpriteRecolor>();
    }

    [Fact]
    public void RecolourPaintsBlueCellsInsideTheirBorder()
    {
        SpriteRecolor recolor = StrikeZone(0, 4);
        Image image = recolor.GetComponent<Image>();
        Sprite source = image.sprite;
        Rect rect = image.sprite.rect;
        recolor.UpdateTexture(5);

        Texture2D texture = image.sprite.texture;
        // Cell 0 is blue at (100, 100). On its row, pixels 26 and 160 must be repainted while 25
        // and 161 stay green; cell 1, not blue, stays green.
        Assert.Equal(orange, texture.GetPixel(26, 26));
        Assert.Equal(orange, texture.GetPixel(160, 160));
        Assert.Equal(orange, texture.GetPixel(250, 250));
        Assert.Equal(Color.green, texture.GetPixel(25, 100));
        Assert.Equal(Color.green, texture.GetPixel(161, 100));
        Assert.Equal(Color.green, texture.GetPixel(250, 100));
        Assert.Equal("zone", image.sprite.name);
        Assert.Equal(rect, image.sprite.rect);
        Assert.Same(texture, image.material.mainTexture);

        // A later call destroys the sprite and texture that this one made; the scene's own stay.
        Sprite made = image.sprite;
        recolor.UpdateTexture(5);
        // Destroyed objects compare equal to null through the stub's == operator.
        Assert.True(made == null && texture == null);
        Assert.False(source == null || source.texture == null);

        recolor = StrikeZone(8);
        recolor.UpdateTexture(9);
        // With 9, (440, 440), inside cell 8 but away from its sample pixel, is expected blue.
        Assert.Equal(Color.blue, recolor.GetComponent<Image>().sprite.texture.GetPixel(440, 440));
    }

    [Fact]
    public void HeatmapShadesCellsByDigit()
    {
        SpriteRecolor recolor = StrikeZone();
        Image image = recolor.GetComponent<Image>();
        // The assertions below pin cells by their centres; (5, 5), a border pixel, keeps the
        // source's green.
        recolor.UpdateHeatmap(100000036);

        Texture2D texture = image.sprite.texture;
        Assert.Equal(new Color(1f, 0f, 0f, 1f), texture.GetPixel(426, 85));
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), texture.GetPixel(256, 85));
        Assert.Equal(new Color(1f, 0f, 0f, 1f / 6f), texture.GetPixel(85, 426));
        Assert.Equal(Color.white, texture.GetPixel(85, 85));
        Assert.Equal(Color.green, texture.GetPixel(5, 5));

        recolor.UpdateHeatmap(0);
        // Each call destroys the texture the previous call made; with 0, every centre is white.
        Assert.True(texture == null);
        texture = image.sprite.texture;
        foreach (int y in new[] { 85, 256, 426 })
        {
            foreach (int x in new[] { 85, 256, 426 })
            {
                Assert.Equal(Color.white, texture.GetPixel(x, y));
            }
        }
    }

    [Fact]
    public void PlayerDataIsOneInstanceAndSurvivesSaveAndLoad()
    {
        // Cleared so the first Awake here becomes the instance, whatever ran before.
        TutorialScript.control = null;
        TutorialScript first = new GameObject("control").AddComponent<TutorialScript>();
        TutorialScript second = new GameObject("control").AddComponent<TutorialScript>();
        TutorialScene.Send(first, "Awake");
        TutorialScene.Send(second, "Awake");
        Assert.Same(first, TutorialScript.control);
        Assert.True(second.gameObject == null);
        Assert.False(first.gameObject == null);

        // A fresh random folder under the temp path, so saving never touches the real data folder.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        first.health = 7f;
        first.experience = 12.5f;
        first.Save();
        TutorialScript fresh = new GameObject("control").AddComponent<TutorialScript>();
        fresh.Load();
        Assert.Equal(7f, fresh.health);
        Assert.Equal(12.5f, fresh.experience);

        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Loading from a second, empty folder keeps the values already held.
        first.Load();
        Assert.Equal(7f, first.health);

        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        TutorialScene.Send(first, "OnGUI");
        // Carriage returns are removed so the comparison holds with Windows line ends.
        Assert.Equal("Health: 7\nExperience: 12.5\n", output.ToString().Replace("\r", ""));
    }
}
