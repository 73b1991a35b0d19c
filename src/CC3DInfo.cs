using System;

namespace PifDesigner
{
  /// <summary>
  /// The cell id and cell type a shape is tagged with.
  /// </summary>
  [Serializable]
  public class CC3DInfo
  {
    public CC3DInfo(string cellId, string cellType)
    {
      CellId = cellId;
      CellType = cellType;
    }
    public string CellId { get; set; }
    public string CellType { get; set; }
  }
}
