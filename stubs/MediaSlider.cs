// Stand-in for the third-party MediaSlider control (a media position slider).
// This is a stand-in built on TrackBar: it adds the ValueChanged delegate event and a Value that clamps.
using System;
using System.Windows.Forms;

namespace MediaSlider
{
	public class MediaSlider : TrackBar
	{
		public delegate void ValueChangedDelegate(object sender, EventArgs e);

		public new event ValueChangedDelegate ValueChanged;

		public MediaSlider()
		{
			TickStyle = TickStyle.None;
			// Mono's TrackBar raises its ValueChanged without calling OnValueChanged,
			// so the new event is raised from a handler on the base event (works on .NET too).
			base.ValueChanged += OnBaseValueChanged;
		}

		public new int Value
		{
			get { return base.Value; }
			set
			{
				int v = value;
				if (v < Minimum)
					v = Minimum;
				if (v > Maximum)
					v = Maximum;
				base.Value = v;
			}
		}

		private void OnBaseValueChanged(object sender, EventArgs e)
		{
			ValueChangedDelegate handler = ValueChanged;
			if (handler != null)
				handler(this, e);
		}
	}
}
