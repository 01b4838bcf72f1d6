using System;

namespace Util.Command
{
	/// <summary>
	/// Progress of a running job: how far it is (Value out of Maximum, -1 when unknown) and what it
	/// is doing now. Util.Progress.ProgressEventHandler carries it.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		private int _maximum;
		private int _value;
		private string _statusDescription;
		private string _overallDescription;

		public ProgressEventArgs(int maximum, int value, string statusDescription)
			: this(maximum, value, statusDescription, null)
		{
		}

		public ProgressEventArgs(int maximum, int value, string statusDescription, string overallDescription)
		{
			_maximum = maximum;
			_value = value;
			_statusDescription = statusDescription;
			_overallDescription = overallDescription;
		}

		public int Maximum
		{
			get { return _maximum; }
		}

		public int Value
		{
			get { return _value; }
		}

		/// <summary>
		/// What is being done at this step.
		/// </summary>
		public string StatusDescription
		{
			get { return _statusDescription; }
		}

		/// <summary>
		/// What the whole job is doing, or null.
		/// </summary>
		public string OverallDescription
		{
			get { return _overallDescription; }
		}
	}
}
