/*
 * Holds a background made of two colours and a fill mode, and paints it into a rectangle. Callers
 * set these through the constructors or properties, copy them with Clone, and then call Draw,
 * which picks the brush for the current mode on each call.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace PifDesigner
{
	[Serializable()]
	[ReadOnly(false), Browsable(true), Category("Model")]
	public class ModelBackground: ICloneable
	{
		public enum BackGroundType {SolidBackground, LinearGradient, RadialGradient, RoundedRectangleGradient};

		public ModelBackground(Color oStart, Color oEnd, BackGroundType oType)
		{
			_oStartColor=oStart;
			_oEndColor=oEnd;
			_oType=oType;
		}

		/// <summary>
		/// The end colour keeps its default value here, which the solid mode never reads.
		/// </summary>
		public ModelBackground()
		{
			_oType=BackGroundType.SolidBackground;
			_oStartColor=Color.White;
		}
		/// <summary>
		/// Used only by Clone; Color is a struct, so the copy holds its own values.
		/// </summary>
		private ModelBackground(ModelBackground other)
		{
			_oEndColor=other._oEndColor;
			_oStartColor=other._oStartColor;
			_oType=other._oType;
		}

		#region Members
		private Color _oEndColor;
		private Color _oStartColor;
		private BackGroundType _oType;
		#endregion

		#region Properties
		public Color StartColor
		{
			get
			{
				return _oStartColor; 
			}
			set
			{
				_oStartColor=value;
			}
		}
		public Color EndColor
		{
			get
			{
				return _oEndColor;
			}
			set
			{
				_oEndColor=value;
			}
		}
		public BackGroundType Type
		{
			get
			{
				return _oType;
			}
			set
			{
				_oType=value;
			}
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new ModelBackground(this);
		}


		#endregion
		public void Draw(Graphics g, RectangleF oRect)
		{
			// A mode value outside the four cases draws nothing.
			switch(Type)
			{
				case BackGroundType.LinearGradient:
				{
					// The gradient runs along the diagonal, with the start colour at the top-left
					// corner and the end colour at the bottom-right.
					LinearGradientBrush oBrush=new LinearGradientBrush(oRect.Location, new PointF(oRect.Right, oRect.Bottom), _oStartColor, _oEndColor);
					g.FillRectangle(oBrush, oRect);
					oBrush.Dispose();
				}
					break;
				case BackGroundType.RadialGradient:
				{
					GraphicsPath oPath=new GraphicsPath();
					oPath.AddEllipse(oRect);
					PathGradientBrush oGrBrush=new PathGradientBrush(oPath);
					// In path gradients the end colour sits at the centre and the start colour at
					// the outline.
					oGrBrush.CenterColor=_oEndColor;
					oGrBrush.SurroundColors=new Color[]{_oStartColor};
					g.FillRectangle(oGrBrush, oRect);
					oGrBrush.Dispose();
					oPath.Dispose();
				}
					break;
				case BackGroundType.SolidBackground:
				{
					// Graphics.Clear fills the whole drawing surface, not only oRect.
					g.Clear(_oStartColor);
				}
					break;
				case BackGroundType.RoundedRectangleGradient:
					{
						GraphicsPath oPath=new GraphicsPath();
						// The helper builds the outline into oPath; the colours then follow the
						// radial case.
						Utility.GenerateRoundedRectangle(oPath, oRect);
						PathGradientBrush oGrBrush=new PathGradientBrush(oPath);
						oGrBrush.CenterColor=_oEndColor;
						oGrBrush.SurroundColors=new Color[]{_oStartColor};
						g.FillRectangle(oGrBrush, oRect);
						oGrBrush.Dispose();
						oPath.Dispose();
					}
					break;
			}
		}
	}
}
