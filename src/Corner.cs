/*
 * Declares four rectangle corner values plus None and ControlPoint as one enum.
 */
namespace PifDesigner
{
  public enum Corner
  {
    TopLeft, TopRight, BottomLeft, BottomRight, None, ControlPoint
  }
}
