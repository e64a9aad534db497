/*
 * Holds pixels in a flat row-major array together with its size, with indexed access and
 * quarter-turn rotations. The 90 and 270 degree turns build a new array with width and height
 * swapped, while 180 reverses the array in place.
 */
using UnityEngine;

public struct PixelData
{
    public Color[] Pixels;
    public int Width;
    public int Height;

    public bool IsValid => Width > 0 && Height > 0 && Pixels.Length >= Width * Height;

    public Color this[int x, int y]
    {
        // The index is y * Width + x: on a 4-wide image, (1, 2) is element 9.
        get => Pixels[y * Width + x];
        set => Pixels[y * Width + x] = value;
    }

    public Color GetPixel(int x, int y) => this[x, y];
    public void SetPixel(int x, int y, Color color) => this[x, y] = color;

    /// <summary>
    /// Indexes as if the pixels were stored column by column, at x * Height + y.
    /// </summary>
    public Color GetPixelTransposed(int x, int y) => Pixels[x * Height + y];
    public void SetPixelTransposed(int x, int y, Color color) => Pixels[x * Height + y] = color;


    public void Rotate(int rotation)
    {
        rotation = rotation.Mod(4);
        switch (rotation)
        {
            case 0:
                //none
                break;
            case 1:
                // Assigning this replaces the whole value of the variable the method was called
                // on.
                this = Rotate90();
                break;
            case 2:
                Rotate180();
                break;
            case 3:
                this = Rotate270();
                break;
        }
    }
    public void Rotate180()
    {
        // Reversing the first Width*Height entries maps (x, y) to (Width-1-x, Height-1-y).
        System.Array.Reverse(Pixels, 0, Width * Height);
    }
    public PixelData Rotate90()
    {
        PixelData result;
        result.Pixels = new Color[Width * Height];
        result.Width = Height;
        result.Height = Width;
        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Height; j++)
            {
                // For a 2x1 image A B, the result is 1x2 with B at y 0 and A at y 1; Rotate270
                // puts A at y 0 instead.
                result[j, result.Height - i - 1] = this[i, j];
            }
        }
        return result;
    }
    public PixelData Rotate270()
    {
        PixelData result;
        result.Pixels = new Color[Width * Height];
        result.Width = Height;
        result.Height = Width;
        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Height; j++)
            {
                result[result.Width - j - 1, i] = this[i, j];
            }
        }
        return result;
    }
    static void Rotate180(ref Color c0, ref Color c1, ref Color c2, ref Color c3)
    {
        var tmp = c0;
        c0 = c2;
        c2 = tmp;
        tmp = c1;
        c1 = c3;
        c3 = tmp;
    }


    /// <summary>
    /// These arrays are shared by every copy, so writing pixels into them changes all users.
    /// </summary>
    public static readonly PixelData Empty = new PixelData() { Pixels = new Color[0], Width = 0, Height = 0 };
    public static readonly PixelData WhitePixel = new PixelData() { Pixels = new Color[] { Color.white }, Height = 1, Width = 1 };
    public static readonly PixelData BlackPixel = new PixelData() { Pixels = new Color[] { Color.black }, Height = 1, Width = 1 };
}
