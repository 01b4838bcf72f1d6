using System;

namespace Util.Progress
{
	//--------------------
	// ProgressEventHandler 
	//--------------------
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
