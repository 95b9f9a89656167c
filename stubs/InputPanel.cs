// Stand-in for the Windows CE soft keyboard (Microsoft.WindowsCE.Forms.InputPanel), a device
// this machine does not have: it keeps only what newHiscoreForm uses, the Enabled flag and the
// event raised when it changes, and shows no keyboard.
using System;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		private bool enabled;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					if (this.EnabledChanged != null)
					{
						this.EnabledChanged(this, EventArgs.Empty);
					}
				}
			}
		}
	}
}
