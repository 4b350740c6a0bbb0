/*
 * Logging target that prints formatted entries to the Unity console, choosing the console call by
 * level.
 */
using XLog;
using XLog.Formatters;
using UnityEngine;
using XLog.Unity;

namespace XLog.Unity
{
	/// <summary>
	/// A console target for Unity.  All logs routed here are written to the Unity
	/// console.
	/// </summary>
	public class UnityConsoleTarget : Target
	{
		public UnityConsoleTarget() : base(null)
		{
		}

		public override void Write(Entry entry, IFormatter formatter)
		{
			// Debug, Trace and Info go to Debug.Log, Warning to LogWarning, and Error and Fatal to
			// LogError; any other level prints nothing.
			switch (entry.Level)
			{
				case LogLevel.Debug:
					Debug.Log(formatter.Format(entry));
					break;
				case LogLevel.Trace:
					Debug.Log(formatter.Format(entry));
					break;
				case LogLevel.Info:
					Debug.Log(formatter.Format(entry));
					break;
				case LogLevel.Warning:
					Debug.LogWarning(formatter.Format(entry));
					break;
				case LogLevel.Error:
					Debug.LogError(formatter.Format(entry));
					break;
				case LogLevel.Fatal:
					Debug.LogError(formatter.Format(entry));
					break;
			}
		}

		/// <summary>
		/// Raw content bypasses the formatter and prints as a plain log.
		/// </summary>
		public override void Write(string content)
		{
			Debug.Log(content);
		}
	}
}
