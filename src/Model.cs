/*
 * Holds a serializable layout of drawables, each carrying cell info records, and answers queries
 * over them: next numeric cell id, distinct cell types, bounds and hit tests. It also mirrors,
 * normalizes and resizes the layout, and colors each drawable by cell type through a color map fed
 * by a rotator. Selection lives only in each drawable's IsSelected flag, and Selected and
 * SelectedBounds recompute from those flags on every read. Selection methods set the flags first
 * and then raise SelectionChanged once. ModelChanged is raised only through OnModelChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PifDesigner
{
  [Serializable]
  public class Model : ICloneable, IEnumerable<IDrawable>
  {
    #region Properties and event
    private Dictionary<string, Color> _ColorMap;
    /// <summary>
    /// Parses every CellId of every info record as an integer and returns one more than the
    /// largest; ids that don't parse are ignored, so an empty model gives 1, and ids 3 and 7 give
    /// 8.
    /// </summary>
    public int NextId
    {
      get
      {
        int max = 0;
        int val;
        foreach (IDrawable d in Drawables)
        {
          foreach (CC3DInfo i in d.ListOfInfo)
          {
            if (int.TryParse(i.CellId, out val))
            {
              max = Math.Max(val, max);
            }
          }
        }
        return ++max;
      }
    }
    /// <summary>
    /// Builds a new list of distinct non-empty cell types in first-seen order on each read, so
    /// editing the result leaves the model unchanged.
    /// </summary>
    public List<string> CellTypes
    {
      get
      {
        List<string> retval = new List<string>();
        foreach (IDrawable d in Drawables)
        {
          foreach (CC3DInfo i in d.ListOfInfo)
          {
            if (!string.IsNullOrEmpty(i.CellType) && !retval.Contains(i.CellType))
            {
              retval.Add(i.CellType);
            }
          }
        }
        return retval;
      }
    }
    public Dictionary<string, Color> ColorMap
    {
      get
      {
        return _ColorMap;
      }
      set
      {
        _ColorMap = value;
      }
    }
    public List<IDrawable> Drawables { get; set; }
    public ModelBackground Background { get; set; }

    /// <summary>
    /// Defaults to 6000 by 6000.
    /// </summary>
    private SizeF _oModelDimensions = new SizeF(6000, 6000);

    public SizeF ModelDimensions
    {
      get
      {
        return _oModelDimensions;
      }
      set
      {
        _oModelDimensions = value;
      }
    }
    /// <summary>
    /// Recomputed from the drawables on every read, so it follows any change made through a
    /// drawable's Bounds setter.
    /// </summary>
    public RectangleF Bounds
    {
      get
      {
        return Utility.GetBounds(Drawables);
      }
    }
    
    private ColorRotator _Rotator;

    public ColorRotator Rotator
    {
      get
      {
        return _Rotator;
      }
      set
      {
        _Rotator = value;
      }
    }

    /// <summary>
    /// A fresh snapshot built from the IsSelected flags, so adding to or clearing this list does
    /// not change the selection.
    /// </summary>
    public List<IDrawable> Selected
    {
      get
      {
        return Drawables.Where(item => item.IsSelected).ToList();
      }
    }

    public RectangleF SelectedBounds
    {
      get
      {
        return Utility.GetBounds(Selected);
      }
    }
    #endregion
    public Model()
    {
      _Rotator = new ColorRotator();
      _ColorMap = new Dictionary<string, Color>();
      Drawables = new List<IDrawable>();
      Background = new ModelBackground();
    }
    /// <summary>
    /// Copies the background and each drawable through their Clone methods, so transforming the
    /// copy leaves this model's drawables untouched.
    /// </summary>
    public Model(Model copy)
    {
      Background = (ModelBackground)copy.Background.Clone();
      Drawables = new List<IDrawable>();
      foreach (IDrawable d in copy.Drawables)
      {
        Drawables.Add((IDrawable)d.Clone());
      }
    }

    public object Clone()
    {
      return new Model(this);
    }

    public IEnumerator<IDrawable> GetEnumerator()
    {
      return Drawables.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Drawables.GetEnumerator();
    }
    /// <summary>
    /// Works in three passes: shift the layout so its bounds start at the origin, mirror each Y
    /// within the new bounds, then shift back by the original X and Y.
    /// </summary>
    public void FlipHorizontally()
    {
      // Captured before any shift so the third pass can add back the original X and Y.
      RectangleF bounds = Bounds;
      foreach (IDrawable d in Drawables)
      {
        RectangleF dBounds = d.Bounds;
        dBounds.Y -= bounds.Y;
        dBounds.X -= bounds.X;
        d.Bounds = dBounds;
      }
      // Read again after the first pass, so it describes the shifted layout the mirroring works
      // within.
      RectangleF shiftedBounds = Bounds;
      foreach (IDrawable d in Drawables)
      {
        RectangleF drect = d.Bounds;
        // Mirrors each shape about the layout bounds: its bottom edge lands where its top edge is
        // mirrored. For example, with bounds Y 0 and height 100, a shape at Y 20 with height 10
        // moves to Y 70.
        drect.Y = shiftedBounds.Height + shiftedBounds.Y - drect.Y - drect.Height;
        d.Bounds = drect;
      }
      // Adds back the original X and Y taken off in the first pass.
      foreach (IDrawable d in Drawables)
      {
        RectangleF db = d.Bounds;
        db.Y += bounds.Y;
        db.X += bounds.X;
        d.Bounds = db;
      }
    }
    /// <summary>
    /// Replaces both the map and the rotator, then gives each type from CellTypes the next rotator
    /// color in order.
    /// </summary>
    private void BuildColorMap()
    {
      _ColorMap = new Dictionary<string, Color>();
      _Rotator = new ColorRotator();
      foreach (string s in CellTypes)
      {
        _ColorMap[s] = _Rotator.NextColor;
      }
    }
    /// <summary>
    /// Colors each drawable by the cell type of its first info record only, adding the next rotator
    /// color for any type not yet in the map.
    /// </summary>
    public void AssignFromColorMap()
    {
      foreach (IDrawable d in Drawables)
      {
        if (!_ColorMap.ContainsKey(d.ListOfInfo[0].CellType))
        {
          _ColorMap[d.ListOfInfo[0].CellType] = _Rotator.NextColor;
        }
        d.Fill = _ColorMap[d.ListOfInfo[0].CellType];
      }
    }
    /// <summary>
    /// BuildColorMap must run first so AssignFromColorMap works from the rebuilt map and rotator.
    /// </summary>
    public void InitialzeColors()
    {
      BuildColorMap();
      AssignFromColorMap();
    }
    public List<IDrawable> FindByType(string type)
    {
      List<IDrawable> items = new List<IDrawable>();
      foreach (IDrawable d in Drawables)
      {
        if (d.IsOfType(type))
        {
          items.Add(d);
        }
      }
      return items;
    }

    public void DeselectItems()
    {
      DeselectItems(Selected);
    }

    /// <summary>
    /// Hidden drawables are skipped, and a null Drawables list gives an empty result.
    /// </summary>
    public List<IDrawable> FindItems(RectangleF region)
    {
      List<IDrawable> items = new List<IDrawable>();

      if (Drawables == null)
      {
        return items;
      }
      items.AddRange(Drawables.Where(d => d.IsVisible && d.IntersectsWith(region)));
      return items;

    }
    public List<IDrawable> FindItems(PointF location)
    {
      List<IDrawable> items = new List<IDrawable>();

      if (Drawables == null)
      {
        return items;
      }
      items.AddRange(Drawables.Where(d => d.IsVisible && d.Contains(location)));
      return items;

    }

    public void Clear(bool fireEvent)
    {
      for (int i = 0; i < Drawables.Count; i++)
      {
        Drawables[i] = null;
      }
      Drawables.Clear();
      Selected.Clear();
      // Callers can clear without notifying listeners by passing false.
      if (fireEvent)
      {
        OnModelChanged(EventArgs.Empty);
      }
    }
    /// <summary>
    /// Raises ModelChanged with this model as both sender and payload, and only when a handler is
    /// attached.
    /// </summary>
    public virtual void OnModelChanged(EventArgs e)
    {
      if (ModelChanged != null)
      {
        ModelChanged(this, this);
      }
    }
    /// <summary>
    /// Leaves the new drawable as the only selected item; SelectionChanged fires twice, once from
    /// the deselect and once from the select.
    /// </summary>
    public void AddToModel(IDrawable d)
    {
      DeselectItems();
      Drawables.Add(d);
      SelectItem(d);
    }
    private void OnSelectionChanged()
    {
      if (SelectionChanged != null)
      {
        SelectionChanged(this, Selected);
      }
    }
    /// <summary>
    /// Removals are collected first and applied after the scan, because removing from Drawables
    /// while enumerating it would throw; a drawable goes if any of its info records has the type.
    /// </summary>
    public void RemoveCellType(string name)
    {

      List<IDrawable> removedItems = new List<IDrawable>();
      foreach (IDrawable d in Drawables)
      {
        foreach (CC3DInfo i in d.ListOfInfo)
        {
          if (i.CellType == name)
          {
            removedItems.Add(d);
            // One match is enough, so the drawable's other records are not checked.
            break;
          }
        }
      }
      foreach (IDrawable d in removedItems)
      {
        Drawables.Remove(d);
      }
    }

    public void RenameCellTypes(string old, string newName)
    {
      foreach (IDrawable d in Drawables)
      {
        foreach (CC3DInfo i in d.ListOfInfo)
        {
          if (i.CellType == old)
          {
            i.CellType = newName;
          }
        }
      }
    }
    public void Normalize()
    {
      Normalize(1);
    }
    /// <summary>
    /// Shrinks the layout bounds by 10 on each side, divides the edges by multiplier and hands them
    /// to each drawable; for bounds X 0, width 100 and multiplier 2, left is 10/2 = 5 and right is
    /// 5 + 80/2 = 45.
    /// </summary>
    public void Normalize(float multiplier)
    {
      RectangleF currentRect = Bounds;

      currentRect.Inflate(-10, -10);
      float normLeft, normRight, normTop, normBottom;
      normLeft = currentRect.X / multiplier;
      normRight = currentRect.X / multiplier + currentRect.Width / multiplier;
      normTop = currentRect.Y / multiplier;
      normBottom = currentRect.Y / multiplier + currentRect.Height / multiplier;
      foreach (IDrawable d in Drawables)
      {
        d.NormalizeBounds(normLeft, normRight, normTop, normBottom, multiplier);
      }
    }
    /// <summary>
    /// Moves the layout to the origin, normalizes it, passes 80% of the new size to each drawable's
    /// AdjustBounds, then offsets everything by 10% of the new width and height.
    /// </summary>
    public void Resize(float newWidth, float newHeight, float multiplier)
    {
      RectangleF currentRect = Bounds;
      foreach (IDrawable d in Drawables)
      {
        RectangleF drect = d.Bounds;
        drect.Y -= currentRect.Y;
        drect.X -= currentRect.X;
        d.Bounds = drect;
      }
      Normalize(multiplier);
      foreach (IDrawable d in Drawables)
      {
        d.AdjustBounds(newWidth * .8f, newHeight * .8f, multiplier);
      }
      // For a new width of 500, drawables are given 400 and shifted right by 50.
      float left = .1f * newWidth;
      float top = .1f * newHeight;

      foreach (IDrawable d in Drawables)
      {
        RectangleF b = d.Bounds;
        b.Y += top;
        b.X += left;
        d.Bounds = b;
      }
    }
    #region Selection routines
    public void SelectItem(IDrawable d)
    {
      d.IsSelected = true;
      OnSelectionChanged();
    }

    public void DeselectItem(IDrawable d)
    {
      d.IsSelected = false;
      OnSelectionChanged();
    }

    public void DeselectItems(IEnumerable<IDrawable> list)
    {
      foreach (IDrawable d in list)
      {
        d.IsSelected = false;
      }
      OnSelectionChanged();
    }

    public void SelectAllItems()
    {
      SelectItems(Drawables);
    }

    /// <summary>
    /// Flips each flag separately, so items in the list that were selected become deselected; one
    /// SelectionChanged covers the whole batch.
    /// </summary>
    public void ToggleSelection(IEnumerable<IDrawable> list)
    {
      foreach (IDrawable d in list)
      {
        d.IsSelected = !d.IsSelected;
      }
      OnSelectionChanged();
    }
    public void SelectItems(IEnumerable<IDrawable> list)
    {
      foreach (IDrawable d in list)
      {
        d.IsSelected = true;
      }
      OnSelectionChanged();
    }

    public void DeleteSelected()
    {
      // Taken once as a separate list so removing from Drawables inside the loop does not disturb
      // the enumeration.
      List<IDrawable> selected = Selected;
      foreach (IDrawable d in selected)
      {
        Drawables.Remove(d);
      }
      OnSelectionChanged();
    }
    #endregion
    /// <summary>
    /// Handlers receive the sender and a fresh snapshot of the drawables still selected.
    /// </summary>
    public event Action<object, List<IDrawable>> SelectionChanged;
    public event Action<object, Model> ModelChanged;
  }
}
