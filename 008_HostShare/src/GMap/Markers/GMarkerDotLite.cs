/*
 * Meets IAppearance while keeping no state at all. Every getter returns null or its type's
 * default, and every setter drops its value, so a value written and then read back always comes
 * back as null or default. Each accessor is marked NoInlining, so the JIT keeps it as a real call.
 * Code that uses this type to store or apply a look gets nothing from it.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.UAV;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace HostShare.GMap.Markers
{
	public class GMarkerDotLite : GMapMarker, IAppearance
	{
		public Brush Foreground
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Always null, whatever was assigned before.
				return null;
			}
			// The value is dropped; no field backs this property.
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

		public double TextFontSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// default(double) is 0, so any size worked out from this reads 0.
				return default(double);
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
				// default(PenLineJoin) is the enum's zero value, Miter.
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
				// default(PenLineCap) is the enum's zero value, Flat; StrokeEndLineCap below
				// returns the same.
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
