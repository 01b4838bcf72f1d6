/*
 * Writes the current call stack to standard error, starting with a dashed separator and then one
 * line per frame giving the method name, its source line number and its file name. Each method
 * starts at frame 1, so its own frame is left out. From prints only the immediate caller, Show
 * stops after a given count, ShowAll prints every frame, and ShowMine prints only frames that
 * carry a line number. The overloads that take an int remove that many leading characters from
 * each file name. Method names are padded to the shared static maxSize so that columns line up
 * across calls.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Util.Debugging {
	public sealed class PrintStackTrace {
		
		public PrintStackTrace() {
		}
		
		/// <summary>
		/// Shared column width for method names, starting at 22 and never lowered. From, Show and
		/// ShowAll() widen it only for frames that have a file name, while ShowMine widens it for
		/// any frame it prints, so later output is padded to the widest name seen so far in the
		/// process.
		/// </summary>
		private static int maxSize = 22;

		public static void From() {
			Console.Error.WriteLine("--------------------------------------------------------------------");
			string methodName;

			StackTrace trace = new StackTrace(true);
			// Frame 0 is From itself, so frame 1 is the method that called it.
			StackFrame frame = trace.GetFrame(1);
			methodName  = frame.GetMethod().Name;
			// A 30-character name from a frame with a file name raises the width from 22 to 30 for
			// this line and for all later ones; a frame without a file name is printed at its own
			// length and leaves the width unchanged.
			if  (maxSize < methodName.Length) {
				if (!string.IsNullOrEmpty(frame.GetFileName())) {
					maxSize = methodName.Length;
				}
			}

			Console.Error.WriteLine("'{0:6}' '{1}' '{2}'", 
				methodName.PadRight(maxSize),
				frame.GetFileLineNumber(),
				frame.GetFileName());
		}

		/// <param name="cnt"></param>
		public static void Show( int cnt ) {
			Console.Error.WriteLine("--------------------------------------------------------------------");
			string methodName;

			StackTrace trace = new StackTrace(true);
			for (int n = 1; n < trace.FrameCount; n += 1) {
				StackFrame frame = trace.GetFrame(n);

				methodName = frame.GetMethod().Name;
				if  (maxSize < methodName.Length) {
					if (!string.IsNullOrEmpty(frame.GetFileName())) {
						maxSize = methodName.Length;
					}
				}

				Console.Error.WriteLine("'{0:6}' '{1}' '{2}'", 
					methodName.PadRight(maxSize),
					frame.GetFileLineNumber(),
					frame.GetFileName());

				// With cnt = 3, frames 1, 2 and 3 are printed and the method returns; a cnt of 0
				// or less never equals n, so every frame is printed.
				if (n == cnt) {
					return; 
				}

			}
		}

		public static void ShowAll() {
			Console.Error.WriteLine("--------------------------------------------------------------------");
			string methodName;

			StackTrace trace = new StackTrace(true);
			// An exception raised while walking or printing frames is reported by its message
			// instead of propagating; lines already written stay on the output.
			try {
				for (int n = 1; n < trace.FrameCount; n += 1) {  // starting at 1 removes the call to PrintStackTrace.
					StackFrame frame = trace.GetFrame(n);

					methodName = frame.GetMethod().Name;
					if  (maxSize < methodName.Length) {
						if (!string.IsNullOrEmpty(frame.GetFileName())) {
							maxSize = methodName.Length;
						}
					}

					Console.Error.WriteLine("'{0:6}' '{1}' '{2}'", 
						methodName.PadRight(maxSize),
						frame.GetFileLineNumber(),
						frame.GetFileName());
				}
			} catch(System.Exception xcp) {
				Console.Error.WriteLine(xcp.Message);
			}
		}

		/// <param name="charsToRemoveFromFileName"></param>
		public static void ShowAll(int charsToRemoveFromFileName) {
			Console.Error.WriteLine("--------------------------------------------------------------------");
			string methodName;

			StackTrace trace = new StackTrace(true);
			for (int n = 1; n < trace.FrameCount; n += 1) {  // starting at 1 removes the call to PrintStackTrace.
				StackFrame frame = trace.GetFrame(n);

				methodName = frame.GetMethod().Name;
				// Names are not padded and maxSize is not touched here. With a count of 3, a file
				// name such as C:\src\a.cs prints as src\a.cs, and a frame without a file name
				// prints an empty field.
				Console.Error.WriteLine("'{0}' '{1}' '{2}'", 
					methodName,
					frame.GetFileLineNumber(),
					frame.GetFileName() == null ? null : frame.GetFileName().Remove(0,charsToRemoveFromFileName));
			}
		}

		public static void ShowMine() {
			Console.Error.WriteLine("--------------------------------------------------------------------");
			string methodName;

			StackTrace trace = new StackTrace(true);
			for (int n = 1; n < trace.FrameCount; n += 1) {  // starting at 1 removes the call to PrintStackTrace.
				StackFrame frame = trace.GetFrame(n);
				if (frame.GetFileLineNumber() != 0) {
					methodName = frame.GetMethod().Name;
					if  (maxSize < methodName.Length) {
						maxSize = methodName.Length;
					}

					Console.Error.WriteLine("'{0:6}' '{1}' '{2}'", 
						methodName.PadRight(maxSize),
						frame.GetFileLineNumber().ToString().PadLeft(5),
						frame.GetFileName());
				}
			}
		}

		/// <param name="charsToRemoveFromFileName"></param>
		public static void ShowMine(int charsToRemoveFromFileName) {
			// Locking on the type keeps the lines of one call together when several threads call
			// this overload; the other methods take no lock.
			lock(typeof(PrintStackTrace)) {
				Console.Error.WriteLine("-----------------ShowMine----------------------------------------");
				string methodName;

				StackTrace trace = new StackTrace(true);
				for (int n = 1; n < trace.FrameCount; n += 1) {  // starting at 1 removes the call to PrintStackTrace.
					StackFrame frame = trace.GetFrame(n);
					if (frame.GetFileLineNumber() != 0) {
						methodName = frame.GetMethod().Name;
						if  (maxSize < methodName.Length) {
							maxSize = methodName.Length;
						}

						Console.Error.WriteLine("'{0:6}' '{1}' '{2}'", 
							methodName.PadRight(maxSize),
							frame.GetFileLineNumber().ToString().PadLeft(5),
							frame.GetFileName().Remove(0, charsToRemoveFromFileName));
					}
				}
			}
		}	

	}	// end-of-class

}	// end-of-namespace
