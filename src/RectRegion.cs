using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace PifDesigner
{
  /// <summary>
  /// A rectangular cell region. The outline is the only part EllipseRegion changes; bounds,
  /// handles, resizing and normalizing are shared.
  /// </summary>
  [Serializable]
  public class RectRegion : IDrawable
  {
    // Side of the square handle drawn at each corner of a selected shape, in model units.
    private const float HandleSize = 6;
    private static readonly Corner[] _Corners = { Corner.TopLeft, Corner.TopRight, Corner.BottomLeft, Corner.BottomRight };

    private RectangleF _Bounds;
    private RectangleF _NormalizedBounds;

    public List<CC3DInfo> ListOfInfo { get; set; }
    public bool IsSelected { get; set; }
    public bool IsVisible { get; set; }
    public Color Fill { get; set; }
    public RectangleF Bounds
    {
      get
      {
        return _Bounds;
      }
      set
      {
        _Bounds = value;
      }
    }
    public PointF Location
    {
      get
      {
        return _Bounds.Location;
      }
      set
      {
        MoveTo(value);
      }
    }

    public object Clone()
    {
      RectRegion copy = (RectRegion)MemberwiseClone();
      copy.ListOfInfo = ListOfInfo.Select(i => new CC3DInfo(i.CellId, i.CellType)).ToList();
      return copy;
    }

    /// <summary>
    /// Adds the shape's outline to the path; drawing and hit testing both use it.
    /// </summary>
    protected virtual void AddOutline(GraphicsPath path)
    {
      path.AddRectangle(_Bounds);
    }

    public void Draw(Graphics g)
    {
      using (GraphicsPath path = new GraphicsPath())
      using (SolidBrush brush = new SolidBrush(Fill))
      {
        AddOutline(path);
        g.FillPath(brush, path);
        g.DrawPath(Pens.Black, path);
      }
      if (IsSelected)
      {
        foreach (Corner c in _Corners)
        {
          RectangleF handle = GetHandle(c);
          g.FillRectangle(Brushes.White, handle);
          g.DrawRectangle(Pens.Black, handle.X, handle.Y, handle.Width, handle.Height);
        }
      }
    }

    public bool IsOfType(string type)
    {
      return ListOfInfo.Any(i => i.CellType == type);
    }

    public bool Contains(PointF point)
    {
      using (GraphicsPath path = new GraphicsPath())
      {
        AddOutline(path);
        return path.IsVisible(point);
      }
    }

    public bool IntersectsWith(RectangleF region)
    {
      return _Bounds.IntersectsWith(region);
    }

    private RectangleF GetHandle(Corner corner)
    {
      float x = corner == Corner.TopLeft || corner == Corner.BottomLeft ? _Bounds.Left : _Bounds.Right;
      float y = corner == Corner.TopLeft || corner == Corner.TopRight ? _Bounds.Top : _Bounds.Bottom;
      return new RectangleF(x - HandleSize / 2, y - HandleSize / 2, HandleSize, HandleSize);
    }

    public Corner Where(PointF point)
    {
      foreach (Corner c in _Corners)
      {
        if (GetHandle(c).Contains(point))
        {
          return c;
        }
      }
      return Corner.None;
    }

    /// <summary>
    /// Moves the given corner by delta while the opposite corner stays. With keepRatio the height
    /// follows the new width at the old width:height ratio. A corner dragged across the opposite
    /// edge becomes the corner on that side, so it stays the one under the mouse.
    /// </summary>
    public void Transform(PointF delta, ref Corner corner, bool keepRatio)
    {
      bool isLeft = corner == Corner.TopLeft || corner == Corner.BottomLeft;
      bool isTop = corner == Corner.TopLeft || corner == Corner.TopRight;
      float left = _Bounds.Left, top = _Bounds.Top, right = _Bounds.Right, bottom = _Bounds.Bottom;
      if (isLeft)
      {
        left += delta.X;
      }
      else
      {
        right += delta.X;
      }
      if (keepRatio && _Bounds.Width != 0)
      {
        float height = (right - left) * _Bounds.Height / _Bounds.Width;
        if (isTop)
        {
          top = bottom - height;
        }
        else
        {
          bottom = top + height;
        }
      }
      else if (isTop)
      {
        top += delta.Y;
      }
      else
      {
        bottom += delta.Y;
      }
      if (left > right)
      {
        isLeft = !isLeft;
      }
      if (top > bottom)
      {
        isTop = !isTop;
      }
      _Bounds = Positive(left, top, right, bottom);
      corner = isTop ? (isLeft ? Corner.TopLeft : Corner.TopRight) : (isLeft ? Corner.BottomLeft : Corner.BottomRight);
    }

    /// <summary>
    /// Ends a move or resize; with normalize the bounds keep a positive width and height.
    /// </summary>
    public void DoneModifying(Corner corner, bool normalize)
    {
      if (normalize)
      {
        _Bounds = Positive(_Bounds.Left, _Bounds.Top, _Bounds.Right, _Bounds.Bottom);
      }
    }

    private static RectangleF Positive(float left, float top, float right, float bottom)
    {
      return RectangleF.FromLTRB(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
    }

    public void MoveTo(PointF location)
    {
      _Bounds.Location = location;
    }

    public void Select()
    {
      IsSelected = true;
    }

    public void Deselect()
    {
      IsSelected = false;
    }

    /// <summary>
    /// Keeps the bounds, divided by the multiplier, as fractions of the box from left to right and
    /// top to bottom, for AdjustBounds to scale.
    /// </summary>
    public void NormalizeBounds(float left, float right, float top, float bottom, float multiplier)
    {
      float width = right - left;
      float height = bottom - top;
      _NormalizedBounds = new RectangleF((_Bounds.X / multiplier - left) / width, (_Bounds.Y / multiplier - top) / height,
        _Bounds.Width / multiplier / width, _Bounds.Height / multiplier / height);
    }

    /// <summary>
    /// Sets the bounds to the fractions NormalizeBounds kept, scaled to width and height.
    /// </summary>
    public void AdjustBounds(float width, float height, float multiplier)
    {
      _Bounds = new RectangleF(_NormalizedBounds.X * width, _NormalizedBounds.Y * height,
        _NormalizedBounds.Width * width, _NormalizedBounds.Height * height);
    }
  }
}
