using System;
using Util.Command;

namespace Util.Progress
{
	//--------------------
	// ProgressEventHandler 
	//--------------------
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
