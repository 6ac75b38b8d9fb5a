/*
 * Draws a map marker as an image. The constructor builds a GMarkerImgElement of the given size and
 * makes it the marker's Shape. Only Description, SetImage and Spin reach that element, as its
 * ToolTip, its image and its spin. Every other IAppearance property is kept in a backing field and
 * read back unchanged, but nothing here applies it to the element.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.UAV;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace HostShare.GMap.Markers
{
	public class GMarkerImg : GMapMarker, IAppearance
	{
		/// <summary>
		/// An image of the given size at the position.
		/// </summary>
		public GMarkerImg(PointLatLng pos, Size sz) : base(pos)
		{
			Shape = new GMarkerImgElement(this, sz);
		}

		/// <summary>
		/// Null when Shape is not a GMarkerImgElement, so the forwarding members do nothing to the
		/// element in that case.
		/// </summary>
		private GMarkerImgElement Img => Shape as GMarkerImgElement;

		private string _mDescription;

		public string Description
		{
			get => _mDescription;
			// Setting null clears the tooltip, so none is shown.
			set { _mDescription = value; if (Img != null) Img.ToolTip = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetImage(ImageSource sr)
		{
			// If the element is missing, this does nothing and raises no error.
			Img?.SetImage(sr);
		}

		private int _mSpin;

		public int Spin
		{
			get => _mSpin;
			// The field is updated even when no element receives the value.
			set { _mSpin = value; Img?.SetSpin(value); }
		}

		private Brush _mForeground;

		public Brush Foreground
		{
			get => _mForeground;
			// Stored only; the element never sees it.
			set { _mForeground = value; }
		}

		private Brush _mBackground;

		public Brush Background
		{
			get => _mBackground;
			set { _mBackground = value; }
		}

		private Brush _mHoverForeground;

		public Brush HoverForeground
		{
			get => _mHoverForeground;
			set { _mHoverForeground = value; }
		}

		private Brush _mHoverBackground;

		public Brush HoverBackground
		{
			get => _mHoverBackground;
			set { _mHoverBackground = value; }
		}

		private string _mContentText;

		public string ContentText
		{
			get => _mContentText;
			set { _mContentText = value; }
		}

		private Brush _mStroke;

		public Brush Stroke
		{
			get => _mStroke;
			set { _mStroke = value; }
		}

		private double _mStrokeThickness;

		public double StrokeThickness
		{
			get => _mStrokeThickness;
			set { _mStrokeThickness = value; }
		}

		private PenLineJoin _mStrokeLineJoin;

		public PenLineJoin StrokeLineJoin
		{
			get => _mStrokeLineJoin;
			set { _mStrokeLineJoin = value; }
		}

		private PenLineCap _mStrokeStartLineCap;

		public PenLineCap StrokeStartLineCap
		{
			get => _mStrokeStartLineCap;
			set { _mStrokeStartLineCap = value; }
		}

		private PenLineCap _mStrokeEndLineCap;

		public PenLineCap StrokeEndLineCap
		{
			get => _mStrokeEndLineCap;
			set { _mStrokeEndLineCap = value; }
		}
	}
}
