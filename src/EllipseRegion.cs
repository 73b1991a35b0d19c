using System;
using System.Drawing.Drawing2D;

namespace PifDesigner
{
  /// <summary>
  /// An elliptical cell region: a RectRegion whose outline is the ellipse inside its bounds.
  /// </summary>
  [Serializable]
  public class EllipseRegion : RectRegion
  {
    protected override void AddOutline(GraphicsPath path)
    {
      path.AddEllipse(Bounds);
    }
  }
}
