/*
 * Recolors a strikezone image built as a 3x3 grid of cells spanning pixel coordinates 0 to 512 on
 * each axis, in two modes. CopyTexture2D paints each cell whose sample pixel is pure blue with one
 * chosen color, and DrawHeatmap shades every cell red by a decimal digit packed into an int. Both
 * read the source from copiedTexture and write a fresh Texture2D into texture through paintRegion
 * and copyRegion. UpdateTexture and UpdateHeatmap must run first, because they load copiedTexture
 * from the Image's current sprite; they then swap in a sprite built from the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteRecolor : MonoBehaviour
{
    /// <summary>
    /// Output texture of the latest CopyTexture2D or DrawHeatmap call; the Update methods read it
    /// before building a new one, to tell whether the sprite they replace was made here.
    /// </summary>
    private Texture2D texture;
    /// <summary>
    /// Source pixels for every paint or copy; it is set from the Image's sprite, so it may be a
    /// texture this component produced earlier.
    /// </summary>
    private Texture2D copiedTexture;
    // copies the texture2d of the strikezone to be recolored / modiyfied as color
    public Texture2D CopyTexture2D(int colorNum)
    {
        // Point filtering and clamping keep the cell edges sharp, so colored and copied pixels
        // don't blur into each other.
        texture = new Texture2D(copiedTexture.width, copiedTexture.height);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        //Choose the color here
        Color color;

        // Values 0 to 7 select black, blue, cyan, green, yellow, orange (1, 0.4, 0), red and
        // magenta; any other value falls back to blue.
        switch (colorNum)
        {
            case 0:
                color = Color.black;
                break;
            case 1:
                color = Color.blue;
                break;
            case 2:
                color = Color.cyan;
                break;
            case 3:
                color = Color.green;
                break;
            case 4:
                color = Color.yellow;
                break;
            case 5:
                color = new Color(1f,0.4f,0f);
                break;
            case 6:
                color = Color.red;
                break;
            case 7:
                color = Color.magenta;
                break;
            default:
                color = Color.blue;
                break;
        }

        //Set the pixels

        // useful for checking which location is colored
        Color topLeftColor = copiedTexture.GetPixel(100, 100);
        // Equals needs an exact match with (0, 0, 1, 1), and (100, 100) lies inside the painted
        // interior of this cell. After one recolor, the sample therefore holds the new color, so a
        // later call recolors this cell only if that color was blue (colorNum 1 or an unknown
        // value); otherwise the cell is copied unchanged.
        if (topLeftColor.Equals(Color.blue))
        {
            paintRegion(25,161,25,161,0,171,0,171,color);
        }
        else
        {
            copyRegion(0,171,0,171);
        }

        Color topColor = copiedTexture.GetPixel(250, 100);
        if (topColor.Equals(Color.blue))
        {
            paintRegion(180,332,25,161,171,341,0,171,color);
        }
        else
        {
            copyRegion(171, 341, 0, 171);
        }

        Color topRightColor = copiedTexture.GetPixel(420, 100);
        if (topRightColor.Equals(Color.blue))
        {
            paintRegion(351,486,25,161,341,512,0,171,color);
        }
        else
        {
            copyRegion(341, 512, 0, 171);
        }

        Color leftColor = copiedTexture.GetPixel(100, 250);
        if (leftColor.Equals(Color.blue))
        {
            paintRegion(25,161,180,332,0,171,171,341,color);
        }
        else
        {
            copyRegion(0, 171, 171, 341);
        }

        Color inner = copiedTexture.GetPixel(250, 250);
        if (inner.Equals(Color.blue))
        {
            paintRegion(180,332,180,332,171,341,171,341,color);
        }
        else
        {
            copyRegion(171, 341, 171, 341);
        }

        Color rightColor = copiedTexture.GetPixel(420, 250);
        if (rightColor.Equals(Color.blue))
        {
            paintRegion(351,486,180,332,341,512,171,341,color);
        }
        else
        {
            copyRegion(341, 512, 171, 341);
        }

        Color lowerLeft = copiedTexture.GetPixel(100, 420);
        if (lowerLeft.Equals(Color.blue))
        {
            paintRegion(25,161,351,486,0,171,341,512,color);
        }
        else
        {
            copyRegion(0, 171, 341, 512);
        }

        Color bottomColor = copiedTexture.GetPixel(250, 420);
        if (bottomColor.Equals(Color.blue))
        {
            paintRegion(180,332,351,486,171,341,341,512,color);
        }
        else
        {
            copyRegion(171, 341, 341, 512);
        }

        Color lowerRight = copiedTexture.GetPixel(420, 420);
        if (lowerRight.Equals(Color.blue))
        {
            paintRegion(351,486,351,486,341,512,341,512,color);
        }
        else
        {
            copyRegion(341, 512, 341, 512);
        }

        //Apply SetPixels
        texture.Apply();

        return texture;
    }

    //Paints rectangular region
    private void paintRegion(int xLeft, int xRight, int yTop, int yBottom, int xStart, int xEnd, int yStart, int yEnd, Color color){
        // Walks the half-open cell [xStart, xEnd) by [yStart, yEnd). The interior test is strict,
        // so xLeft 25 and xRight 161 paint columns 26 to 160, and the one-pixel edges plus the
        // margin outside them are copied from the source, which keeps the cell's outline.
        for(int j = yStart; j < yEnd;j++){
            for(int i = xStart; i < xEnd; i++){
                if(i > xLeft && i < xRight && j > yTop && j < yBottom){
                    texture.SetPixel(i,j,color);
                }
                else{
                    texture.SetPixel(i,j,copiedTexture.GetPixel(i,j));
                }
            }
        }
    }
    // copies a rectangular region from an existing texture2d
    private void copyRegion(int xStart, int xEnd, int yStart, int yEnd){
        // Half-open bounds let adjacent cells such as 0 to 171 and 171 to 341 share no row or
        // column.
        for(int j = yStart; j < yEnd;j++){
            for(int i = xStart; i < xEnd; i++){
                texture.SetPixel(i,j,copiedTexture.GetPixel(i,j));
            }
        }
    }

    // recolors a strikezone based on percents contained in an int dividided into sectors
    public Texture2D DrawHeatmap(int map)
    {
        int[] values = new int[9];
        // Starting at 1 keeps the alpha division finite even when every digit is 0, and makes the
        // largest digit of 1 or more fully opaque.
        float max = 1;
        texture = new Texture2D(copiedTexture.width, copiedTexture.height);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        for (int i = 8; i >= 0; i--)
        {
            // Extracts the digit at the 10^i place. For map 120000305, values[0] is 5, values[2]
            // is 3, values[7] is 2 and values[8] is 1, and max becomes 5. A negative map gives
            // negative digits, which fail the > 0 tests below and leave those cells white.
            values[i] = ((map % (int)System.Math.Pow(10, i + 1) - map % (int)System.Math.Pow(10, i)) / (int)System.Math.Pow(10, i));
            if (values[i] > max)
            {
                max = values[i];
            }
        }

        // Written left to right, the nine digits fill the y 341 to 512 row, then the 171 to 341
        // row, then the 0 to 171 row, each from low x to high x; values[2] is the low-x cell of
        // the y 0 to 171 row.
        if (values[2] > 0)
        {// checks if quadrant has a value greater than 0
            // max is a float, so the division is not truncated: with the example map, 3 / 5 gives
            // alpha 0.6, a lighter red than the cell holding the 5.
            paintRegion(25, 161, 25, 161, 0, 171, 0, 171, new Color(1f, 0f, 0f, values[2] / max));
        }
        else
        {
            paintRegion(25, 161, 25, 161, 0, 171, 0, 171, Color.white);
        }

        if (values[1] > 0)
        {
            paintRegion(180, 332, 25, 161, 171, 341, 0, 171, new Color(1f, 0f, 0f, values[1] / max));
        }
        else
        {
            paintRegion(180, 332, 25, 161, 171, 341, 0, 171, Color.white);
        }

        if (values[0] > 0)
        {
            paintRegion(351, 486, 25, 161, 341, 512, 0, 171, new Color(1f, 0f, 0f, values[0] / max));
        }
        else
        {
            paintRegion(351, 486, 25, 161, 341, 512, 0, 171, Color.white);
        }

        if (values[5] > 0)
        {
            paintRegion(25, 161, 180, 332, 0, 171, 171, 341, new Color(1f, 0f, 0f, values[5] / max));
        }
        else
        {
            paintRegion(25, 161, 180, 332, 0, 171, 171, 341, Color.white);
        }

        if (values[4] > 0)
        {
            paintRegion(180, 332, 180, 332, 171, 341, 171, 341, new Color(1f, 0f, 0f, values[4] / max));
        }
        else
        {
            paintRegion(180, 332, 180, 332, 171, 341, 171, 341, Color.white);
        }

        if (values[3] > 0)
        {
            paintRegion(351, 486, 180, 332, 341, 512, 171, 341, new Color(1f, 0f, 0f, values[3] / max));
        }
        else
        {
            paintRegion(351, 486, 180, 332, 341, 512, 171, 341, Color.white);
        }

        if (values[8] > 0)
        {
            paintRegion(25, 161, 351, 486, 0, 171, 341, 512, new Color(1f, 0f, 0f, values[8] / max));
        }
        else
        {
            paintRegion(25, 161, 351, 486, 0, 171, 341, 512, Color.white);
        }

        if (values[7] > 0)
        {
            paintRegion(180, 332, 351, 486, 171, 341, 341, 512, new Color(1f, 0f, 0f, values[7] / max));
        }
        else
        {
            paintRegion(180, 332, 351, 486, 171, 341, 341, 512, Color.white);
        }

        if (values[6] > 0)
        {
            paintRegion(351, 486, 351, 486, 341, 512, 341, 512, new Color(1f, 0f, 0f, values[6] / max));
        }
        else
        {
            paintRegion(351, 486, 351, 486, 341, 512, 341, 512, Color.white);
        }
        // Apply SetPixels
        texture.Apply();

        return texture;
    }


    // function necessary to apply texture2d to image for display in the hitzone
    public void UpdateTexture(int color)
    {
        copiedTexture = gameObject.GetComponent<Image>().sprite.texture; // necessary to handle tiled strikezone after color change
        // Captured before CopyTexture2D overwrites the texture field; once the new texture exists,
        // the field no longer points at the previous output.
        Texture2D made = texture;
        Texture2D tex = CopyTexture2D(color);

        Image image = this.GetComponent<Image>();
        Sprite old = image.sprite;
        string name = image.sprite.name;
        // The new sprite keeps the old one's rect, and its pivot (0, 1) is the rect's top-left
        // corner in normalized coordinates.
        image.sprite = Sprite.Create(tex, image.sprite.rect, new Vector2(0, 1));
        image.sprite.name = name; // reassigns name of sprite after Create() overwrites it

        // The material's main texture is pointed at the new texture as well, so it does not keep
        // the previous one.
        image.material.mainTexture = tex;
        // The sprite and texture an earlier call made are replaced now; the scene's own are kept.
        if (copiedTexture == made)
        {
            Destroy(old);
            Destroy(made);
        }
    }

    public void UpdateHeatmap(int map)
    {
        // Same replacement sequence as UpdateTexture, with DrawHeatmap producing the pixels; the
        // check below likewise destroys the old sprite and texture only when they were created by
        // this component.
        copiedTexture = gameObject.GetComponent<Image>().sprite.texture; // necessary to handle tiled strikezone after color change
        Texture2D made = texture;
        Texture2D tex = DrawHeatmap(map);

        Image image = this.GetComponent<Image>();
        Sprite old = image.sprite;
        string name = image.sprite.name;
        image.sprite = Sprite.Create(tex, image.sprite.rect, new Vector2(0, 1));
        image.sprite.name = name;

        image.material.mainTexture = tex;
        if (copiedTexture == made)
        {
            Destroy(old);
            Destroy(made);
        }
    }
}
