/*
 * Draws a map marker as a dot. The constructor builds a GMarkerDotElement of the given size and
 * makes it the marker's Shape. Each appearance setter stores its value in a backing field and then
 * passes it to that element, so the getter returns the last value set. The hover brushes are only
 * stored and never reach the element. Line join and caps are written straight onto the element's
 * Ell.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace HostShare.GMap.Markers
{
	public class GMarkerDot : GMapMarker, IAppearance
	{
		/// <summary>
		/// A dot of the given size at the position; its look follows the properties below.
		/// </summary>
		public GMarkerDot(PointLatLng pos, Size sz) : base(pos)
		{
			// No backing field is sent to the new element here, so the dot's look changes only
			// when a property is set later.
			Shape = new GMarkerDotElement(this, sz);
		}

		/// <summary>
		/// The "as" cast gives null when Shape is not a GMarkerDotElement. In that case every
		/// setter skips the element and only keeps the field.
		/// </summary>
		private GMarkerDotElement Dot => Shape as GMarkerDotElement;

		private Brush _mForeground;

		public Brush Foreground
		{
			get => _mForeground;
			set { _mForeground = value; Dot?.SetForeground(value); }
		}

		private Brush _mBackground;

		public Brush Background
		{
			get => _mBackground;
			set { _mBackground = value; Dot?.SetBackground(value); }
		}

		private Brush _mHoverForeground;

		public Brush HoverForeground
		{
			get => _mHoverForeground;
			// Nothing here forwards this to the element; other code can only read it back through
			// the getter.
			set { _mHoverForeground = value; }
		}

		private Brush _mHoverBackground;

		public Brush HoverBackground
		{
			get => _mHoverBackground;
			set { _mHoverBackground = value; }
		}

		private Brush _mStroke;

		public Brush Stroke
		{
			get => _mStroke;
			set { _mStroke = value; Dot?.SetStroke(value); }
		}

		private string _mContentText;

		public string ContentText
		{
			get => _mContentText;
			set { _mContentText = value; Dot?.SetText(value); }
		}

		private double _mTextFontSize;

		public double TextFontSize
		{
			get => _mTextFontSize;
			set { _mTextFontSize = value; Dot?.SetTextFontSize(value); }
		}

		private double _mStrokeThickness;

		public double StrokeThickness
		{
			get => _mStrokeThickness;
			set { _mStrokeThickness = value; Dot?.SetStrokeThickness(value); }
		}

		private PenLineJoin _mStrokeLineJoin;

		public PenLineJoin StrokeLineJoin
		{
			get => _mStrokeLineJoin;
			// The null check is written out because this assigns a member of Ell instead of
			// calling a Set method.
			set { _mStrokeLineJoin = value; if (Dot != null) Dot.Ell.StrokeLineJoin = value; }
		}

		private PenLineCap _mStrokeStartLineCap;

		public PenLineCap StrokeStartLineCap
		{
			get => _mStrokeStartLineCap;
			set { _mStrokeStartLineCap = value; if (Dot != null) Dot.Ell.StrokeStartLineCap = value; }
		}

		private PenLineCap _mStrokeEndLineCap;

		public PenLineCap StrokeEndLineCap
		{
			get => _mStrokeEndLineCap;
			set { _mStrokeEndLineCap = value; if (Dot != null) Dot.Ell.StrokeEndLineCap = value; }
		}
	}
}
