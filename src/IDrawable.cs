using System;
using System.Collections.Generic;
using System.Drawing;

namespace PifDesigner
{
  /// <summary>
  /// A shape of the layout: its bounds, fill, cell infos and selection state, with hit testing,
  /// corner handles for resizing and drawing in model coordinates.
  /// </summary>
  public interface IDrawable : ICloneable
  {
    List<CC3DInfo> ListOfInfo { get; set; }
    bool IsSelected { get; set; }
    bool IsVisible { get; set; }
    RectangleF Bounds { get; set; }
    PointF Location { get; set; }
    Color Fill { get; set; }

    bool IsOfType(string type);
    bool Contains(PointF point);
    bool IntersectsWith(RectangleF region);
    Corner Where(PointF point);
    void Transform(PointF delta, ref Corner corner, bool keepRatio);
    void DoneModifying(Corner corner, bool normalize);
    void MoveTo(PointF location);
    void Select();
    void Deselect();
    void NormalizeBounds(float left, float right, float top, float bottom, float multiplier);
    void AdjustBounds(float width, float height, float multiplier);
    void Draw(Graphics g);
  }
}
