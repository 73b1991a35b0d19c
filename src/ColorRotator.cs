using System;
using System.Drawing;

namespace PifDesigner
{
  /// <summary>
  /// Hands out the colours of a fixed palette in turn, wrapping around at its end. Every new
  /// rotator starts at the first colour.
  /// </summary>
  [Serializable]
  public class ColorRotator
  {
    private static readonly Color[] _Palette = new Color[]
    {
      Color.SteelBlue, Color.Orange, Color.MediumSeaGreen, Color.IndianRed,
      Color.MediumPurple, Color.Goldenrod, Color.LightSkyBlue, Color.Pink
    };
    private int _Index;

    public Color NextColor
    {
      get
      {
        Color retval = _Palette[_Index];
        _Index = (_Index + 1) % _Palette.Length;
        return retval;
      }
    }
  }
}
