using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.UAV;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace HostShare.GMap.Markers
{
	/// <summary>
	/// This is an image marker that adds Description, Spin and SetImage to the appearance members
	/// it shares with the dot markers.
	/// </summary>
	public class GMarkerImg : GMapMarker, IAppearance
	{
		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// The image arrives as a WPF ImageSource, so any bitmap or drawing image can be passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetImage(ImageSource sr)
		{
		}

		public int Spin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(int);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public Brush Foreground
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public Brush Background
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public Brush HoverForeground
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public Brush HoverBackground
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public string ContentText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public Brush Stroke
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public double StrokeThickness
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(double);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public PenLineJoin StrokeLineJoin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(PenLineJoin);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public PenLineCap StrokeStartLineCap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(PenLineCap);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public PenLineCap StrokeEndLineCap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(PenLineCap);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}
	}
}
